/*
 * Builds preconfigured DevExpress WPF chart series: area, line, candlestick and side-by-side
 * stacked bar. Each static method returns a new series with its labels and animation already set,
 * and takes the remaining choices as parameters: argument scale, markers, line width, display name
 * and data member names. The methods share no state, so they can be called in any order.
 */
using DevExpress.Xpf.Charts;

namespace GARVILIX.Infrastructure.Controls.Chart
{
    public class CreateChartSeries
    {
        /// <summary>
        /// isNumeric picks a numerical argument axis for numeric arguments and a qualitative one
        /// for categories, and point labels are hidden. Unlike GetLineSeries, this method assigns
        /// displayName even when it is null or empty.
        /// </summary>
        public static AreaSeries2D GetAreaSeries(bool isNumeric, bool isMarkerVisible, string displayName)
        {
            return new AreaSeries2D
            {
                ArgumentScaleType = (isNumeric ? ScaleType.Numerical : ScaleType.Qualitative),
                MarkerVisible = isMarkerVisible,
                Label = new SeriesLabel { Visible = false },
                DisplayName = displayName
            };
        }


        public static LineSeries2D GetLineSeries(bool isNumeric, bool isMarkerVisible, int lineThickness, string displayName = null)
        {
            var lineSeries2D = new LineSeries2D
            {
                ArgumentScaleType = (isNumeric ? ScaleType.Numerical : ScaleType.Qualitative),
                MarkerVisible = isMarkerVisible,
                Label = new SeriesLabel { Visible = false },
                LineStyle = new LineStyle(lineThickness),
                SeriesAnimation = new Line2DSlideFromTopAnimation()
            };

            // Only a non-empty name is assigned, so a null or empty displayName keeps the series'
            // default DisplayName.
            if (!string.IsNullOrEmpty(displayName))
                lineSeries2D.DisplayName = displayName;

            return lineSeries2D;
        }

        /// <summary>
        /// Each string names the member of a bound data item that supplies the argument or one of
        /// the four price values. The argument axis is always qualitative.
        /// </summary>
        public static CandleStickSeries2D GetStockSeries(string displayName, string argument, string highVal, string lowVal, string openVal, string closeVal)
        {
            return new CandleStickSeries2D
            {
                Label = new SeriesLabel { Visible = false },
                ArgumentScaleType = ScaleType.Qualitative,
                DisplayName = displayName,
                AnimationAutoStartMode = AnimationAutoStartMode.LoadingAnimation,
                ArgumentDataMember = argument,
                HighValueDataMember = highVal,
                LowValueDataMember = lowVal,
                OpenValueDataMember = openVal,
                CloseValueDataMember = closeVal,
                Model = new SimpleCandleStick2DModel()
            };
        }

        public static BarSideBySideStackedSeries2D GetBarStackedSeries(string displayName)
        {
            // Of these series, only the bar series shows its labels, using an indent of 20 and a
            // connector thickness of 1.
            var barLabel = new SeriesLabel
            {
                Visible = true,
                Indent = 20,
                ConnectorThickness = 1,
                ResolveOverlappingMode = ResolveOverlappingMode.Default
            };
            return new BarSideBySideStackedSeries2D
            {
                Label = barLabel,
                Model = new FlatBar2DModel(),
                AnimationAutoStartMode = AnimationAutoStartMode.LoadingAnimation,
                DisplayName = displayName
            };
        }
    }
}
