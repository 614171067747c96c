/*
 * Gives a settings Type and, through EnsureSettingsForProfile, an ExpressionContextSettings for a
 * given IProfile.
 */
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.GrfX.Framework.Expressions
{
    using System;

    public interface IExpressionContextWithSettings
    {
        Type SettingsType { get; }

        ExpressionContextSettings EnsureSettingsForProfile(IProfile profile);
    }
}
