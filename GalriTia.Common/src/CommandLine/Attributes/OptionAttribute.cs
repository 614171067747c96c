using System;

namespace GalriTia.Common.CommandLine.Attributes
{
  /// <summary>
  /// Marks a property that is filled from "--longName" or "-s". A bool property is a switch; any
  /// other property takes the argument that follows the option.
  /// </summary>
  [AttributeUsage( AttributeTargets.Property, AllowMultiple = false )]
  public class OptionAttribute : Attribute
  {
    public OptionAttribute( string longName )
    {
      LongName = longName;
      ShowInHelpText = true;
    }

    public OptionAttribute( char shortName, string longName )
      : this( longName )
    {
      ShortName = shortName;
    }

    public char? ShortName { get; private set; }

    public string LongName { get; private set; }

    /// <summary>
    /// When true, parsing fails if the option is not given.
    /// </summary>
    public bool Required { get; set; }

    /// <summary>
    /// Value the property gets when the option is not given; null leaves the property as it is.
    /// </summary>
    public object DefaultValue { get; set; }

    /// <summary>
    /// Localization id of the option's line in the help text.
    /// </summary>
    public string HelpTextLocalizationId { get; set; }

    /// <summary>
    /// False leaves the option out of the help text.
    /// </summary>
    public bool ShowInHelpText { get; set; }

    internal bool Matches( string argument )
    {
      return argument == "--" + LongName || ( ShortName != null && argument == "-" + ShortName );
    }

    /// <summary>
    /// The names as written in the help text, e.g. "-o, --open".
    /// </summary>
    internal string NamesText
    {
      get { return ShortName != null ? string.Format( "-{0}, --{1}", ShortName, LongName ) : "--" + LongName; }
    }
  }
}
