using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GalriTia.Common.Html
{
	/// <summary>
	/// Wraps one MSHTML DOM element, late-bound. Create returns the subclass that matches the tag.
	/// </summary>
	public class HtmlElement
	{
		#region Construction

		internal HtmlElement(object element)
		{
			Element = element;
		}

		internal static HtmlElement Create(object element)
		{
			if (element == null || element is DBNull)
				return null;

			switch (((string)((dynamic)element).tagName).ToUpperInvariant())
			{
				case "A":
					return new HtmlAnchorElement(element);
				case "INPUT":
					return new HtmlInputElement(element);
				case "META":
					return new HtmlMetaElement(element);
				default:
					return new HtmlElement(element);
			}
		}

		internal static List<HtmlElement> CreateAll(object collection)
		{
			dynamic elements = collection;
			int length = elements.length;

			var result = new List<HtmlElement>(length);
			for (int i = 0; i < length; i++)
				result.Add(Create((object)elements.item(i)));

			return result;
		}

		#endregion

		#region Properties

		internal dynamic Element { get; private set; }

		public string Id
		{
			get { return Element.id; }
		}

		public string OuterHtml
		{
			set { Element.outerHTML = value; }
		}

		public string ClassName
		{
			get { return Element.className; }
			set { Element.className = value; }
		}

		/// <summary>
		/// The attributes given in the markup (the collection also lists every unset one).
		/// </summary>
		public IEnumerable<HtmlAttribute> Attributes
		{
			get
			{
				dynamic attributes = Element.attributes;
				int length = attributes.length;

				var result = new List<HtmlAttribute>();
				for (int i = 0; i < length; i++)
				{
					dynamic attribute = attributes.item(i);
					if ((bool)attribute.specified)
						result.Add(new HtmlAttribute((string)attribute.nodeName, ToText((object)attribute.nodeValue)));
				}

				return result;
			}
		}

		#endregion

		#region Methods

		public string GetAttribute(string name)
		{
			return ToText((object)Element.getAttribute(name));
		}

		public IEnumerable<HtmlElement> GetChildrenByTagName(string tagName)
		{
			return CreateAll((object)Element.children).Where(e => string.Equals((string)e.Element.tagName, tagName, StringComparison.OrdinalIgnoreCase));
		}

		private static string ToText(object value)
		{
			return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
