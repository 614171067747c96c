using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriTia.Common.Html
{
	/// <summary>
	/// Wraps the MSHTML document of a web browser control (WebBrowser.Document), reached late-bound
	/// through IDispatch, so no MSHTML interop assembly is needed.
	/// </summary>
	public class HtmlDocument : IDisposable
	{
		#region Fields

		private dynamic _document;
		private EventHandler _mouseOver;

		#endregion

		#region Construction

		private HtmlDocument(object document)
		{
			_document = document;
		}

		public static HtmlDocument CreateHtmlDocumentFromObject(object document)
		{
			return new HtmlDocument(document);
		}

		#endregion

		#region Properties

		public string Title
		{
			get { return _document.title; }
		}

		public string Url
		{
			get { return _document.url; }
		}

		public IEnumerable<HtmlMetaElement> MetaElements
		{
			get { return GetElementsByTagName("meta").OfType<HtmlMetaElement>(); }
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised with the element under the mouse pointer as sender.
		/// </summary>
		public event EventHandler MouseOver
		{
			add
			{
				if (_mouseOver == null)
					_document.onmouseover = new HtmlEventCallback(OnMouseOver);
				_mouseOver += value;
			}
			remove
			{
				_mouseOver -= value;
				// DBNull is passed as VT_NULL, which clears the handler.
				if (_mouseOver == null && _document != null)
					_document.onmouseover = DBNull.Value;
			}
		}

		#endregion

		#region Methods

		public HtmlElement GetElementById(string id)
		{
			return HtmlElement.Create((object)_document.getElementById(id));
		}

		/// <summary>
		/// A snapshot of the matching elements, so replacing their OuterHtml while enumerating does
		/// not skip any.
		/// </summary>
		public IEnumerable<HtmlElement> GetElementsByTagName(string tagName)
		{
			return HtmlElement.CreateAll((object)_document.getElementsByTagName(tagName));
		}

		private void OnMouseOver()
		{
			EventHandler handler = _mouseOver;
			if (handler != null)
				handler(HtmlElement.Create((object)_document.parentWindow.@event.srcElement), EventArgs.Empty);
		}

		public void Dispose()
		{
			if (_document == null)
				return;

			if (_mouseOver != null)
				_document.onmouseover = DBNull.Value;

			_mouseOver = null;
			_document = null;
		}

		#endregion
	}
}
