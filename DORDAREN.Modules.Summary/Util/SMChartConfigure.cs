/*
 * Static helpers for chart setup: one maps a price-index search type to the chart's X-axis format,
 * and the other picks a text brush from a count.
 */
using GARVILIX.Infrastructure.Controls.Chart;
using DORDAREN.Modules.Summary.ViewModels;
using System.Windows;
using System.Windows.Media;

namespace DORDAREN.Modules.Summary.Util
{
    public class SMChartConfigure
    {
        /// <summary>
        /// DateRange, OneDay, OneMonth and OneYear map to the axis format of the same name;
        /// Current, Year and any other value fall through to OneYear.
        /// </summary>
        public static XAxisFormatType SearchTypeToAxisFormatConverter(SearchType ct)
        {
            switch (ct)
            {
                case SearchType.DateRange:
                    return XAxisFormatType.DateRange;

                case SearchType.OneDay:
                    return XAxisFormatType.OneDay;

                case SearchType.OneMonth:
                    return XAxisFormatType.OneMonth;

                case SearchType.OneYear:
                    return XAxisFormatType.OneYear;

                default:
                    return XAxisFormatType.OneYear;
            }
        }

        /// <summary>
        /// Counts 0 to 6 each get a distinct colour, and anything else, including a negative count,
        /// gets AntiqueWhite; a new brush is built on every call.
        /// </summary>
        public static SolidColorBrush GetTextColor(int spChildrenCount)
        {
            switch (spChildrenCount)
            {
                case 0:
                    return new SolidColorBrush(Colors.LightSteelBlue);
                case 1:
                    return new SolidColorBrush(Colors.DarkSeaGreen);
                case 2:
                    return new SolidColorBrush(Colors.LightSalmon);
                case 3:
                    return new SolidColorBrush(Colors.DarkOrange);
                case 4:
                    return new SolidColorBrush(Colors.Gold);
                case 5:
                    return new SolidColorBrush(Colors.LimeGreen);
                case 6:
                    return new SolidColorBrush(Colors.Violet);
                default:
                    return new SolidColorBrush(Colors.AntiqueWhite);
            }
        }
    }
}
