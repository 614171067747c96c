namespace GalriTia.GrfX.Framework.Expressions
{
    using System;
    using System.Linq;

    using GalriTia.GrfX.Framework.Composition;

    /// <summary>
    /// Context that owns one settings object of type TSettings per profile, stored in the profile's
    /// own settings collection.
    /// </summary>
    public abstract class ExpressionContext<TSettings> : ExpressionContext, IExpressionContextWithSettings
        where TSettings : ExpressionContextSettings, new()
    {
        #region Settings

        /// <summary>
        /// Gets the type of the settings that are associated with this context.
        /// </summary>
        /// <value>The settings type.</value>
        public Type SettingsType
        {
            get { return typeof(TSettings); }
        }

        /// <summary>
        /// Ensures that the current settings for the context will be returned.<br />
        /// If this is the first call for the provided profile, new settings will be created, otherwise the already existing
        /// settings for the context and profile will be returned.
        /// </summary>
        /// <param name="profile">The profile for which the settings should be made available.</param>
        /// <returns>An instance of the <see cref="ExpressionContextSettings" />.</returns>
        public ExpressionContextSettings EnsureSettingsForProfile(IProfile profile)
        {
            return this.OnGetSettingsForProfile(profile);
        }

        /// <summary>
        /// Called whenever the current settings should be retrieved. Setup code should always add new settings to the <see cref="IProfile.ExpressionContextSettings" /> collection
        /// / the ExpressionHandler should then associate it with the expression context.<br />
        /// Overridden in <see cref="ExpressionContext{TSettings}" />.
        /// </summary>
        /// <returns>An instance of the <see cref="ExpressionContextSettings" />.</returns>
        protected override ExpressionContextSettings OnGetSettings()
        {
            return this.OnGetSettingsForProfile(this.Profile);
        }

        /// <summary>
        /// Returns the settings for a profile, creating and registering them on first use, so
        /// repeated calls return the same instance.
        /// </summary>
        private TSettings OnGetSettingsForProfile(IProfile profile)
        {
            // Without a profile there is nowhere to store settings, so null is returned.
            if (profile == null)
            {
                return null;
            }

            // SingleOrDefault throws if the profile holds two settings of this type, so only one
            // instance per type may ever be added.
            var settings = profile.ExpressionContextSettings.OfType<TSettings>().SingleOrDefault();
            if (settings != null)
            {
                // The context is bound again on every lookup, so settings loaded with the profile
                // point to this context instance.
                settings.SetContext(this);
                return settings;
            }

            settings = new TSettings();
            settings.SetContext(this);

            // Settings are added to the profile only after they are bound to the context, so the
            // profile never holds unbound settings.
            profile.ExpressionContextSettings.Add(settings);
            return settings;
        }
        #endregion Settings
    }
}
