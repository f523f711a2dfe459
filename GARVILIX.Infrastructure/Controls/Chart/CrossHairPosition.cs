using System.Windows.Controls;

namespace GARVILIX.Infrastructure.Controls.Chart
{
    /// <summary>
    /// Crosshair value label on an axis: a text block whose Text the chart sets on mouse move.
    /// </summary>
    public class CrossHairPosition : TextBlock
    {
    }
}
