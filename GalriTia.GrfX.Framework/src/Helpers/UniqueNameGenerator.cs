/*
 * Builds a new name from a template plus a number one higher than the largest number already used
 * after that template in the existing names.
 */
using System.Collections.Generic;
using System.Linq;

namespace GalriTia.GrfX.Framework.Helpers
{
    internal static class UniqueNameGenerator
    {
        public static string GetUniqueName(string nameTemplate, IEnumerable<string> alreadyExistingNames)
        {
            // Spaces are stripped, so "New Layer" matches and produces "NewLayer…".
            nameTemplate = nameTemplate.Replace(" ", string.Empty);
            var referenceIndexes = alreadyExistingNames.Select(n =>
                {
                    if (string.IsNullOrEmpty(n))
                        return 0;
                    n = n.Trim();
                    // A case-insensitive match anywhere in the trimmed name, so "myLAYER2" counts
                    // for template "Layer".
                    var index = n.IndexOf(nameTemplate, System.StringComparison.OrdinalIgnoreCase);
                    if (index == -1)
                        return 0;
                    int indexValue;
                    // The text after the match must parse as an int, so "Layer3" gives 3 while
                    // "Layer" and "Layerx" give 0.
                    if (!int.TryParse(n.Substring(index + nameTemplate.Length), out indexValue))
                        return 0;
                    return indexValue;
                })
                .ToList();

            var referenceIndex = referenceIndexes.Any() ? referenceIndexes.Max() : 0;

            // For existing names Layer1 and Layer3 the result is Layer4; with no existing names it
            // is Layer1.
            return nameTemplate + (referenceIndex + 1);
        }
    }
}
