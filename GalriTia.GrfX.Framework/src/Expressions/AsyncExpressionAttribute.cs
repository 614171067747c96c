/*
 * Attribute marking an expression as asynchronous, with caching enabled by default.
 */
using System;

namespace GalriTia.GrfX.Framework.Expressions
{
  public class AsyncExpressionAttribute : Attribute
  {
    public AsyncExpressionAttribute()
    {
      UseCache = true;
    }

    public bool UseCache { get; set; }
  }
}
