namespace GalriTia.Common.Html
{
	/// <summary>
	/// Name and value of an attribute given in an element's markup.
	/// </summary>
	public class HtmlAttribute
	{
		internal HtmlAttribute(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public string Value { get; private set; }
	}
}
