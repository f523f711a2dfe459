/*
 * Names the two chart series kinds, line and area, with fixed numeric values.
 */
namespace DORDAREN.Modules.Summary.Util
{
    public enum ChartSeriesType
    {
        LineSeries = 0,
        AreaSeries = 1
    }
}
