using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalriTia.Common.Base;
using GalriTia.Common.CommandLine.Attributes;
using GalriTia.Common.Localization;

namespace GalriTia.Common.CommandLine.Text
{
  /// <summary>
  /// Callback that receives the HelpText being built when parsing errors are reported.
  /// </summary>
  public delegate void ParsingErrorsHandler( HelpText current );

  /// <summary>
  /// Help screen: the pre-options lines, then one line per option with its localized text.
  /// </summary>
  public class HelpText
  {
    private readonly List<string> _preOptionsLines = new List<string>();
    private readonly List<KeyValuePair<string, string>> _options = new List<KeyValuePair<string, string>>();

    /// <summary>
    /// Lists the [Option] properties of options, leaving out those with ShowInHelpText false. Each
    /// text is resolved by its HelpTextLocalizationId in the module of the options' assembly.
    /// </summary>
    public static HelpText AutoBuild( object options )
    {
      var helpText = new HelpText();
      var localizationHelper = Singleton<LocalizationHelper>.Instance;
      var module = localizationHelper.GetModuleNameForType( options.GetType() );

      foreach ( var property in options.GetType().GetProperties() )
      {
        var option = (OptionAttribute)Attribute.GetCustomAttribute( property, typeof( OptionAttribute ) );
        if ( option == null || !option.ShowInHelpText )
          continue;

        var text = option.HelpTextLocalizationId == null ? string.Empty : localizationHelper.ResolveLocalization( module, option.HelpTextLocalizationId );
        helpText._options.Add( new KeyValuePair<string, string>( option.NamesText, text ) );
      }
      return helpText;
    }

    public void AddPreOptionsLine( string value )
    {
      _preOptionsLines.Add( value );
    }

    public override string ToString()
    {
      var builder = new StringBuilder();
      foreach ( var line in _preOptionsLines )
        builder.AppendLine( line );
      builder.AppendLine();

      // The texts start in one column, four spaces after the longest option names.
      int width = _options.Select( o => o.Key.Length ).DefaultIfEmpty().Max() + 4;
      foreach ( var option in _options )
        builder.AppendLine( "  " + option.Key.PadRight( width ) + option.Value );
      return builder.ToString();
    }

    public static implicit operator string( HelpText helpText )
    {
      return helpText.ToString();
    }
  }
}
