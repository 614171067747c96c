namespace GalriTia.Common.Html
{
	/// <summary>
	/// A meta element (name and content).
	/// </summary>
	public class HtmlMetaElement : HtmlElement
	{
		internal HtmlMetaElement(object element)
			: base(element)
		{
		}

		public string Name
		{
			get { return Element.name; }
		}

		public string Content
		{
			get { return Element.content; }
		}
	}
}
