using System;
using DevExpress.Xpf.Charts;

namespace GARVILIX.Infrastructure.Controls.Chart
{
    public class SRChartAxisLabelFormat
    {
        #region Private Variables
        /// <summary>
        /// Format strings for x-axis labels: month-year, month name only, and numeric month-year.
        /// </summary>
        private const string _xAxisYearFormat = "MMM-yy";
        private const string _xAxisMonthFormat = "MMM";
        private const string _xAxisDateRangeFormat= "MM-yy";

        #endregion
        #region Public Methods
        /// <summary>
        /// Used to Get XAxisFormat string based on chart type
        /// </summary>
        /// <param name="chartType"></param>
        /// <returns></returns>
        public static string GetXAxisFormatString(XAxisFormatType chartType)
        {
            switch (chartType)
            {
                case XAxisFormatType.OneYear:
                    return _xAxisYearFormat;
                case XAxisFormatType.OneMonth:
                    return _xAxisMonthFormat;
                case XAxisFormatType.DateRange:
                    return _xAxisDateRangeFormat;
                case XAxisFormatType.OneYearShort:
                    return _xAxisMonthFormat;
                // Chart types without a mapping fall back to the numeric month-year format.
                default:                    
                    return _xAxisDateRangeFormat;
            }

        }

        /// <summary>
        /// Used to Get Time label based on passed int argument
        /// </summary>
        /// <param name="timeArg"></param>
        /// <returns></returns>
        public static string GetTimeLabel(double timeArg)
        {
            // The value is read as minutes after 08:30 today. For example, 90 gives 10:00. The
            // cast to ushort wraps values outside 0 to 65535.
            var minutes = (ushort)timeArg;
            var time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 08, 30, 00);
            if (minutes == 0)
                return time.ToShortTimeString();
            ushort iLoop = 0;
            while (iLoop < minutes)
            {
                time = time.AddMinutes(1);
                iLoop++;
            }
            return time.ToShortTimeString();
        }

        /// <summary>
        /// Used to Get Time label based on passed int argument
        /// </summary>
        /// <param name="timeArg"></param>
        /// <returns></returns>
        public static string GetStockTimeLabel(double timeArg)
        {
            // Same as GetTimeLabel, but with seconds shown, and the count is an int, so it does not
            // wrap above 65535.
            var minutes = (int)timeArg;
            var time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 08, 30, 00);
            if (minutes == 0)
                return time.ToLongTimeString();
            int iLoop = 0;
            while (iLoop < minutes)
            {
                time = time.AddMinutes(1);
                iLoop++;
            }
            return time.ToLongTimeString();
        }

        /// <summary>
        /// Used to Get custom Axis label
        /// </summary>
        /// <param name="diagram"></param>
        public static void GetDayChartCustomLabel(XYDiagram2D diagram)
        {
            var time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 08, 30, 00);

            // Labels are placed at axis points 0, 4, ..., 36, one hour apart from 08:30. That
            // gives ten labels, ending at 17:30.
            for (ushort timePoint = 0; timePoint <= 36; timePoint += 04)
            {
                diagram.AxisX.CustomLabels.Add(new CustomAxisLabel(timePoint, time.ToShortTimeString()));
                time = time.AddHours(1);
            }
        }
        public static void GetStockChartCustomLabel(XYDiagram2D diagram)
        {
            var time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 08, 30, 00);

            // Labels are placed at points 0 to 480 every 15 points, each 15 minutes apart from
            // 08:30, so one point stands for one minute. Point 480 is 16:30.
            for (ushort timePoint = 0; timePoint <= 480; timePoint += 15)
            {
                diagram.AxisX.CustomLabels.Add(new CustomAxisLabel(timePoint, time.ToShortTimeString()));
                time = time.AddMinutes(15);
            }
        }
        #endregion    
    }
}
