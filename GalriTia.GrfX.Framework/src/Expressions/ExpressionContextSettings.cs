/*
 * Base for a context's persisted settings. Profile is the parent object when that parent is a
 * Profile, and null otherwise. SetContext links the owning ExpressionContext for use by
 * subclasses.
 */
using System.Xml.Serialization;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.GrfX.Framework.Expressions
{
  [XmlTypeAttribute("ExpressionContextSettings")]
  public abstract class ExpressionContextSettings : PropertyObject
  {
    public Profile Profile
    {
      get { return Parent as Profile; }
    }

    protected ExpressionContext Context { get; private set; }

    internal void SetContext(ExpressionContext context)
    {
      Context = context;
    }
  }
}
