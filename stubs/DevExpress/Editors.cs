// Stands in for DevExpress.Xpf.Editors (not served): TextEdit, used by the chart's popup, is a
// plain WPF text box (Text, IsReadOnly).
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox
    {
    }
}
