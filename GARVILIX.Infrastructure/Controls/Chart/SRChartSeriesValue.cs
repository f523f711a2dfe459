/*
 * Looks up the value a chart series shows at a given argument, with one method for date-time
 * arguments and one for numeric arguments that follow the same steps. Each method scans
 * neighbouring pairs of points, which assumes the points are sorted by ascending argument. An
 * exact match returns that point's value, and an argument strictly between two points returns the
 * nearer one. Anything else, including an empty series or an argument outside the first and last
 * points, gives NaN.
 */
using System;
using DevExpress.Xpf.Charts;

namespace GARVILIX.Infrastructure.Controls.Chart
{
    public class SRChartSeriesValue
    {
        public static double GetDateTimeSeriesValue(Series series, DateTime argument)
        {
            for (int i = 0; i < series.Points.Count-1; ++i)
            {
                if (series.Points[i].DateTimeArgument == argument)
                    return series.Points[i].Value;
                
                if(series.Points[i].DateTimeArgument < argument && 
                    series.Points[i+1].DateTimeArgument > argument)
                {
                    var leftSpan = argument - series.Points[i].DateTimeArgument;
                    var rightSpan = series.Points[i+1].DateTimeArgument - argument;

                    // A tie goes to the left point. Example: with points at 10 and 20, an argument
                    // of 15 gives spans 5 and 5 and returns the value at 10, while 16 gives spans
                    // 6 and 4 and returns the value at 20.
                    return (leftSpan<=rightSpan) ? series.Points[i].Value : series.Points[i+1].Value;
                }
            }
            // The loop stops one short of the last point so that i+1 stays in range, so an exact
            // match on the last point has to be tested here.
            if (series.Points.Count > 0 &&
                series.Points[series.Points.Count - 1].DateTimeArgument == argument)
                return series.Points[series.Points.Count - 1].Value;
            return Double.NaN;
        }

        public static double GetNumericalSeriesValue(Series series, double argument)
        {
            for (int i = 0; i < series.Points.Count - 1; ++i)
            {
                if (series.Points[i].NumericalArgument == argument)
                    return series.Points[i].Value;

                if (series.Points[i].NumericalArgument < argument &&
                    series.Points[i + 1].NumericalArgument > argument)
                {
                    var leftSpan = argument - series.Points[i].NumericalArgument;
                    var rightSpan = series.Points[i + 1].NumericalArgument - argument;

                    return (leftSpan <= rightSpan) ? 
                        series.Points[i].Value : 
                        series.Points[i + 1].Value;
                }
            }
            // The numeric version needs this same last-point check because its loop also stops
            // before the final point.
            if (series.Points.Count > 0 &&
                series.Points[series.Points.Count - 1].NumericalArgument == argument)
                return series.Points[series.Points.Count - 1].Value;
            return Double.NaN;
        }
        
    }
}
