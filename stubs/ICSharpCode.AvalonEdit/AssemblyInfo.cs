// Stand-in for AvalonEdit (ICSharpCode.AvalonEdit): maps the XAML namespace the expressions editor view uses.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]
