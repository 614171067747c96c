/*
 * Flag values that can be OR-combined; Undefined means no flag.
 */
using System;

namespace GalriTia.Common.CommandLine.Parsing
{
  [Flags]
  internal enum PresentParserState : ushort
  {
    Undefined = 0,
    Success = 1,
    Failure = 2,
    MoveOnNextElement = 4,
  }
}
