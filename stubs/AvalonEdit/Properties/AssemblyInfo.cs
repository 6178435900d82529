// Stand-in for AvalonEdit (not served here): maps the editor's XAML namespace, as the real
// assembly does, so that EpicsEditor.xaml resolves avalonEdit:TextEditor.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]
