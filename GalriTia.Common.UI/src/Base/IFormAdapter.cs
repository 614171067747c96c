using System.Drawing;
using System;

namespace GalriTia.Common.UI.Base
{
    /// <summary>
    /// A form's handle, bounds, size limits and mouse capture, behind one contract.
    /// </summary>
    interface IFormAdapter
	{
		IntPtr Handle { get; }
		Rectangle Bounds { get; set; }
		Size MaximumSize { get; set; }
		Size MinimumSize { get; set; }
		bool Capture { get; set; }

		void Activate();
		Point PointToScreen(Point point);
	}
}
