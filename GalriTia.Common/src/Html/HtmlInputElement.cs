using System;

namespace GalriTia.Common.Html
{
	/// <summary>
	/// An input element: its checked state and its click.
	/// </summary>
	public class HtmlInputElement : HtmlElement
	{
		#region Fields

		private EventHandler _click;

		#endregion

		#region Construction

		internal HtmlInputElement(object element)
			: base(element)
		{
		}

		#endregion

		#region Properties

		public bool IsChecked
		{
			get { return Element.@checked; }
			set { Element.@checked = value; }
		}

		#endregion

		#region Events

		public event EventHandler Click
		{
			add
			{
				if (_click == null)
					Element.onclick = new HtmlEventCallback(OnClick);
				_click += value;
			}
			remove
			{
				_click -= value;
				// DBNull is passed as VT_NULL, which clears the handler.
				if (_click == null)
					Element.onclick = DBNull.Value;
			}
		}

		#endregion

		#region Methods

		private void OnClick()
		{
			EventHandler handler = _click;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion
	}
}
