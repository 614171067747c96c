/*
 * Code-behind for a XAML resource dictionary of settings templates; the constructor only loads the
 * markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalriTia.GrfX.Framework.IO.UserControls
{
	/// <summary>
	/// Interaction logic for OutputWriterSettingsDataTemplates.xaml
	/// </summary>
	public partial class OutputWriterSettingsDataTemplates : ResourceDictionary
	{
		public OutputWriterSettingsDataTemplates()
		{
			InitializeComponent();
		}
	}
}
