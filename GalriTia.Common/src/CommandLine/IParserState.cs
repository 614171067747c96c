/*
 * Exposes the errors collected while parsing command-line arguments.
 */
using System.Collections.Generic;

namespace GalriTia.Common.CommandLine
{
  public interface IParserState
  {
    IList<ParsingError> Errors { get; }
  }
}
