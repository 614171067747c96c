/*
 * Prompt variable kinds, numbered by order: Standard 0, FileDialog 1.
 */
namespace GalriTia.GrfX.Framework.Composition
{
    public enum PromptVariableType
    {
        Standard,

        FileDialog
    }
}
