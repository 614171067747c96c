using GalriTia.Common.Base;
using System;
using System.Windows.Markup;
using GalriTia.Common.Localization;

namespace GalriTia.Common.UI.Localization
{
    [MarkupExtensionReturnType(typeof(string))]
    public class LocalizationExtension : MarkupExtension
    {
        #region Properties

        public LocalizationExtension()
        {
            Module = String.Empty;
        }

        public string LocalizationId { get; set; }
        public string Module { get; set; }
        public bool AddEllipses { get; set; }

        #endregion // Properties

        /// <summary>
        /// Provide type converted value to the XAML view of the object
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // An empty Module, which is the default, uses the single-argument lookup. Any other
            // value scopes the lookup to that module.
            string localization = String.IsNullOrEmpty(Module) ? Singleton<LocalizationHelper>.Instance.ResolveLocalization(LocalizationId) :
                Singleton<LocalizationHelper>.Instance.ResolveLocalization(Module, LocalizationId);

            // The ellipsis is appended after resolution, so translations must not include it
            // themselves.
            if (AddEllipses)
                localization = localization + "...";
            return localization;
        }
    }
}
