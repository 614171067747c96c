/*
 * Carries the composition object whose preview changed together with its new bitmap; both are set
 * once by the internal constructor and are read-only for handlers.
 */
using GalriTia.GrfX.Framework.Composition.Interfaces;
using System;
using System.Drawing;

namespace GalriTia.GrfX.Framework.UserControls
{
	public class SelectedCompositionObjectPreviewChangedEventArgs : EventArgs
	{
		public IProfileEditorCompositionObject CompositionObject
		{
			get;
			private set;
		}

		public Bitmap Image
		{
			get;
			private set;
		}

		internal SelectedCompositionObjectPreviewChangedEventArgs(IProfileEditorCompositionObject compositionObject, Bitmap image)
		{
			CompositionObject = compositionObject;
			Image = image;
		}
	}
}
