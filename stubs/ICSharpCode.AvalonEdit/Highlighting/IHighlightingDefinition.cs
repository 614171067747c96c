// Stand-in for AvalonEdit's IHighlightingDefinition, HighlightingRuleSet and HighlightingColor
// (ICSharpCode.AvalonEdit.Highlighting): the shape of a syntax definition that the expressions editor implements.
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }

        HighlightingRuleSet MainRuleSet { get; }

        HighlightingRuleSet GetNamedRuleSet(string name);

        HighlightingColor GetNamedColor(string name);

        IEnumerable<HighlightingColor> NamedHighlightingColors { get; }

        IDictionary<string, string> Properties { get; }
    }

    /// <summary>A named set of highlighting rules; the expressions editor only ever makes an empty one.</summary>
    public class HighlightingRuleSet
    {
        public string Name { get; set; }
    }

    /// <summary>A named colour of a highlighting definition.</summary>
    public class HighlightingColor
    {
        public string Name { get; set; }
    }
}
