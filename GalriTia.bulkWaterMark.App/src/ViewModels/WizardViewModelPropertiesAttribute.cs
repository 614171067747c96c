/*
 * Attribute for a wizard view model class that sets its window resize mode, size and help page
 * key; ResizeMode defaults to CanResize.
 */
using System;
using System.Windows;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class WizardViewModelPropertiesAttribute : Attribute
	{
		public WizardViewModelPropertiesAttribute()
		{
			ResizeMode = ResizeMode.CanResize;
		}

		public ResizeMode ResizeMode { get; set; }

		public double Width { get; set; }

		public double Height { get; set; }

		public string HelpPage { get; set; }
	}
}
