/*
 * A highlighting definition named "Expression" that has an empty main rule set, so it adds no
 * colouring of its own. The colouring comes from the transformers in this folder. Every member
 * other than Name and MainRuleSet throws NotSupportedException.
 */
using ICSharpCode.AvalonEdit.Highlighting;
using System;
using System.Collections.Generic;

namespace GalriTia.bulkWaterMark.App.Expressions
{
  public class ExpressionSyntax : IHighlightingDefinition
  {
    public HighlightingColor GetNamedColor(string name)
    {
      throw new NotSupportedException();
    }

    public HighlightingRuleSet GetNamedRuleSet(string name)
    {
      throw new NotSupportedException();
    }

    public HighlightingRuleSet MainRuleSet
    {
      get
      {
        // Each read returns a new rule set that has no rules or spans.
        return new HighlightingRuleSet();
      }
    }

    public string Name
    {
      get { return "Expression"; }
    }

    public IEnumerable<HighlightingColor> NamedHighlightingColors
    {
      get { throw new NotSupportedException(); }
    }

    public IDictionary<string, string> Properties
    {
      get { throw new NotSupportedException(); }
    }
  }
}
