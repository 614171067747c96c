using System;
using System.Windows;

namespace GalriTia.Common.UI.UserControls
{
    /// <summary>
    /// The styles (templates) of ImageButton and DropDownSelectionButton, from UserControlStyles.xaml,
    /// keyed by control type. They are set by the controls themselves rather than found as theme
    /// styles, because an assembly-level ThemeInfo would name a WPF type on the assembly.
    /// </summary>
    internal static class UserControlStyles
    {
        private static ResourceDictionary _styles;

        public static Style Get(Type controlType)
        {
            if (_styles == null)
                _styles = (ResourceDictionary)Application.LoadComponent(new Uri("/GalriTia.Common.UI;component/src/UserControls/UserControlStyles.xaml", UriKind.Relative));
            return (Style)_styles[controlType];
        }
    }
}
