namespace GalriTia.Common.Html
{
	/// <summary>
	/// An a element.
	/// </summary>
	public class HtmlAnchorElement : HtmlElement
	{
		internal HtmlAnchorElement(object element)
			: base(element)
		{
		}

		public string Href
		{
			get { return Element.href; }
		}
	}
}
