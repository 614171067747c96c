using System.Windows;
using System.Windows.Controls;

namespace GalriTia.Common.UI.Behaviors {
	/// <summary>
	/// Chooses whether the first or the last item in the scope receives focus.
	/// </summary>
	public enum ItemFocusMode {
		FirstItem,
		LastItem
	}
}
