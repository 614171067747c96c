using System;

namespace GalriTia.Common.CommandLine.Attributes
{
  /// <summary>
  /// Marks the string-returning method that builds the help text. When "-s" or "--longName" is among
  /// the arguments, the parser prints that text and reports failure.
  /// </summary>
  [AttributeUsage( AttributeTargets.Method, AllowMultiple = false )]
  public class HelpOptionAttribute : OptionAttribute
  {
    public HelpOptionAttribute( char shortName, string longName )
      : base( shortName, longName )
    {
    }
  }
}
