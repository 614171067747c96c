namespace GalriTia.Common.CommandLine.Text
{
  /// <summary>
  /// Callback that receives the HelpText being built when parsing errors are reported.
  /// </summary>
  public delegate void ParsingErrorsHandler( HelpText current );
}
