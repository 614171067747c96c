using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GalriTia.Common.CommandLine.Attributes;
using GalriTia.Common.CommandLine.Parsing;

namespace GalriTia.Common.CommandLine
{
  /// <summary>
  /// Fills the [Option] and [ValueList] properties of an options object from the command line.
  /// </summary>
  public class Parser
  {
    private static readonly Parser _default = new Parser();

    public static Parser Default
    {
      get { return _default; }
    }

    /// <summary>
    /// Returns false when an argument is an unknown option, an option lacks its value or a required
    /// option is missing; nothing is printed then, so the same arguments can be tried on several
    /// option classes. When the [HelpOption] is given, its text is written to the console and the
    /// result is false as well.
    /// </summary>
    public bool ParseArguments( string[] args, object options )
    {
      var type = options.GetType();

      foreach ( var method in type.GetMethods() )
      {
        var helpOption = (HelpOptionAttribute)Attribute.GetCustomAttribute( method, typeof( HelpOptionAttribute ) );
        if ( helpOption != null && args.Any( helpOption.Matches ) )
        {
          Console.Out.Write( (string)method.Invoke( options, null ) );
          return false;
        }
      }

      var properties = type.GetProperties();
      var optionProperties = properties.Select( p => new { Property = p, Option = (OptionAttribute)Attribute.GetCustomAttribute( p, typeof( OptionAttribute ) ) } ).
        Where( p => p.Option != null ).ToList();
      var valueListProperty = properties.FirstOrDefault( p => Attribute.IsDefined( p, typeof( ValueListAttribute ) ) );

      foreach ( var optionProperty in optionProperties.Where( p => p.Option.DefaultValue != null ) )
        optionProperty.Property.SetValue( options, optionProperty.Option.DefaultValue, null );

      var givenOptions = new ArrayList();
      IList values = null;

      for ( int i = 0; i < args.Length; i++ )
      {
        if ( args[i].StartsWith( "-" ) && args[i].Length > 1 )
        {
          var optionProperty = optionProperties.FirstOrDefault( p => p.Option.Matches( args[i] ) );
          if ( optionProperty == null )
            return false;

          var state = ParseOption( args, i, optionProperty.Property, options );
          if ( ( state & PresentParserState.Failure ) != 0 )
            return false;
          if ( ( state & PresentParserState.MoveOnNextElement ) != 0 )
            i++;

          givenOptions.Add( optionProperty.Option );
        }
        else if ( valueListProperty != null )
        {
          // Arguments that belong to no option are dropped when there is no value list.
          if ( values == null )
            values = ( (ValueListAttribute)Attribute.GetCustomAttribute( valueListProperty, typeof( ValueListAttribute ) ) ).CreateList();
          values.Add( args[i] );
        }
      }

      if ( values != null )
        valueListProperty.SetValue( options, values, null );

      return optionProperties.All( p => !p.Option.Required || givenOptions.Contains( p.Option ) );
    }

    /// <summary>
    /// A bool option is a switch; any other option takes the next argument as its value.
    /// </summary>
    private PresentParserState ParseOption( string[] args, int index, PropertyInfo property, object options )
    {
      if ( property.PropertyType == typeof( bool ) )
      {
        property.SetValue( options, true, null );
        return PresentParserState.Success;
      }

      if ( index + 1 >= args.Length )
        return PresentParserState.Failure;

      property.SetValue( options, Convert.ChangeType( args[index + 1], property.PropertyType, CultureInfo.InvariantCulture ), null );
      return PresentParserState.Success | PresentParserState.MoveOnNextElement;
    }
  }
}
