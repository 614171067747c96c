using System;
using System.Runtime.InteropServices;

namespace GalriTia.Common.Html
{
	/// <summary>
	/// Handler object for the DOM's on... properties (onmouseover, onclick): MSHTML calls the
	/// default member (DISPID 0) of the object through IDispatch. Public because only public classes
	/// are visible to COM.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public sealed class HtmlEventCallback
	{
		#region Fields

		private readonly Action _callback;

		#endregion

		#region Construction

		internal HtmlEventCallback(Action callback)
		{
			_callback = callback;
		}

		#endregion

		#region Methods

		[DispId(0)]
		public void Invoke()
		{
			_callback();
		}

		#endregion
	}
}
