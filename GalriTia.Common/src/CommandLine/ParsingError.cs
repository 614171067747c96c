namespace GalriTia.Common.CommandLine
{
  /// <summary>
  /// An error met while parsing, as listed by <see cref="IParserState.Errors"/>. The parser itself
  /// only reports failure, so nothing creates one yet.
  /// </summary>
  public class ParsingError
  {
  }
}
