/*
 * Configures an SRChart's X axis for a time scale. The Initialize methods pick settings from the
 * XAxisFormatType and then set the area flag and the title. Date-based scales get month-aligned
 * grids with a format string from SRChartAxisLabelFormat, while the one-day and stock charts use
 * numeric axes with custom time labels. Each path sets the axis maximum through MaxValueInternal.
 */
using DevExpress.Xpf.Charts;

namespace GARVILIX.Infrastructure.Controls.Chart
{
    public class SRChartAxisConfiguration
    {
        /// <summary>
        /// Axis maxima: 13 for the year views, 2 for the month view, and 38 for the one-day view,
        /// whose labels run from 0 to 36.
        /// </summary>
        const int _yearChartInterval = 13, _monthChartInterval = 2, _dayChartInterval = 38;

        /// <summary>
        /// Only the four date-based types configure the axis. Any other type, such as OneDay,
        /// leaves the axis untouched but still sets the area flag and the title. interval is read
        /// only for DateRange.
        /// </summary>
        public static void InitializeDateTimeChartSeries(SRChart gsChart, XAxisFormatType chartType, bool isAreaChart, string chartTitle, int interval = 0)
        {
            if (chartType == XAxisFormatType.OneYear)
            {

                ConfigureDatetimeChart(gsChart, _yearChartInterval, SRChartAxisLabelFormat.GetXAxisFormatString(chartType));
            }
            else if (chartType == XAxisFormatType.OneYearShort)
            {
                ConfigureDatetimeChart(gsChart, _yearChartInterval, SRChartAxisLabelFormat.GetXAxisFormatString(chartType));              
            }
            else if (chartType == XAxisFormatType.OneMonth)
            {
                ConfigureDatetimeChart(gsChart, _monthChartInterval, SRChartAxisLabelFormat.GetXAxisFormatString(chartType));
            }
            else if (chartType== XAxisFormatType.DateRange)
            {
                ConfigureDatetimeChart(gsChart, CalculateDateRangeInterval(interval), SRChartAxisLabelFormat.GetXAxisFormatString(chartType));
            }

            gsChart.IsAreaChart = isAreaChart;
            gsChart.GSChartTitle.Content = chartTitle;
        }
        /// <summary>
        /// Acts only for OneDay; for any other type nothing changes, not even the title.
        /// </summary>
        public static void InitializeCustomDayChartSeries(SRChart gsChart, XAxisFormatType chartType, bool isAreaChart, string chartTitle)
        {
            if (chartType == XAxisFormatType.OneDay)
            {
                ConfigureCustomDayChart(gsChart, _dayChartInterval);
                gsChart.IsAreaChart = isAreaChart;
                gsChart.IsDateTimeChart = false;
                gsChart.GSChartTitle.Content = chartTitle;
            }
            
        }
        /// <summary>
        /// Labels from GetDayChartCustomLabel sit every 4 units and step one hour from 8:30, so
        /// position 0 reads 8:30 and 36 reads 17:30. The maximum of 38 leaves room past the last
        /// label.
        /// </summary>
        private static void ConfigureCustomDayChart(SRChart gsChart, int interval)
        {
            gsChart.GSChartXAxis.MinorCount = 3;
            SRChartAxisLabelFormat.GetDayChartCustomLabel(gsChart.GSChartDiagram);
            gsChart.GSChartXAxis.ActualRange.MaxValueInternal = interval;
        }

        private static void ConfigureDatetimeChart(SRChart gsChart, int interval, string dateFormat)
        {
            gsChart.GSChartXAxis.DateTimeGridAlignment = DateTimeMeasurementUnit.Month;
            gsChart.GSChartXAxis.MinorCount = 30;
            gsChart.GSChartXAxis.GridLinesMinorVisible = false;
            gsChart.IsDateTimeChart = true;
            gsChart.GSChartXAxis.DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.Custom, FormatString = dateFormat };
            gsChart.GSChartXAxis.ActualRange.MaxValueInternal = interval;
        }

        public static void ConfigureMonthChart(SRChart gsChart, int interval, string dateFormat)
        {
            gsChart.GSChartXAxis.DateTimeGridAlignment = DateTimeMeasurementUnit.Day;
            gsChart.GSChartXAxis.MinorCount = 1;
            gsChart.GSChartXAxis.GridLinesMinorVisible = false;
            gsChart.IsDateTimeChart = true;
            gsChart.GSChartXAxis.DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.Custom, FormatString = "dd" };
            gsChart.GSChartXAxis.ActualRange.MaxValueInternal = interval;
        }

        /// <summary>
        /// Turns a day count into an axis maximum. Above 30 days it is dtRange / 27 with integer
        /// division, so 270 gives 10 and 40 gives 1; 30 days or fewer give 2.
        /// </summary>
        private static int CalculateDateRangeInterval(int dtRange)
        {
            return dtRange > 30 ? (dtRange / 27) : 2;
        }

        /// <summary>
        /// Sets a numeric axis from 0 to xAxisInternalVal. GetStockChartCustomLabel adds a label
        /// every 15 units, each 15 minutes after the last from 8:30, so 480 reads 16:30.
        /// </summary>
        public static void ConfigureStockChart(int xAxisInternalVal,SRChart gsChartControl,bool isArea)
        {
            
            gsChartControl.IsAreaChart = isArea;
            gsChartControl.IsDateTimeChart = false;
            SRChartAxisLabelFormat.GetStockChartCustomLabel(gsChartControl.GSChartDiagram);
            gsChartControl.GSXAxisRange.MinValue = 0;
            gsChartControl.GSXAxisRange.MinValueInternal = 0;
            gsChartControl.GSChartTitle.Dock = System.Windows.Controls.Dock.Bottom;
            gsChartControl.GSChartTitle.FontSize = 12;
            gsChartControl.GSXAxisRange.MaxValueInternal = xAxisInternalVal;
            gsChartControl.GSChartXAxis.MinorCount = 15;
            gsChartControl.GSChartYAxis.MinorCount = 10;
            gsChartControl.GSChartYAxis.FontSize = 12;
            gsChartControl.GSChartXAxis.GridLinesMinorVisible = false;
            
        }
    }
}
