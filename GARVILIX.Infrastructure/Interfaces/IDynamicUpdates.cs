/*
 * Declares read-write properties that an updating item exposes: six strings, a foreground
 * SolidColorBrush, two Visibility values and two booleans. Callers can set any of them through the
 * interface.
 */
using System.Windows;
using System.Windows.Media;
namespace GARVILIX.Infrastructure.Interfaces
{
    public interface IDynamicUpdates
    {
        string LastUpdated { get; set; }
        SolidColorBrush FGColor { get; set; }

        Visibility UpPolyVisibility { get; set; }
        Visibility DownPolyVisibility { get; set; }

        bool SBDownBegins { get; set; }
        bool SBUpBegins { get; set; }

        string Price { get; set; }
        string Change { get; set; }
        string ChangePercent { get; set; }
        string Date { get; set; }
        string Volume { get; set; }
    }
}
