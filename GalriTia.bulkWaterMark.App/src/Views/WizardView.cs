/*
 * User control that can take focus, grabs keyboard focus once loaded, and turns on
 * ViewModelBehavior's load/unload handling for itself after initialization.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalriTia.Common.UI.Behaviors;

namespace GalriTia.bulkWaterMark.App.Views
{
	public class WizardView : UserControl
	{
		public WizardView()
		{
			Focusable = true;
			Loaded += OnLoaded;
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			ViewModelBehavior.SetLoadUnload(this, true);
		}

		private void OnLoaded(object sender, EventArgs eventArgs)
		{
			Keyboard.Focus(this);
		}
	}
}
