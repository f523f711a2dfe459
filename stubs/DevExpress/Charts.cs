// Stands in for DevExpress.Xpf.Charts (not served): only the types and members the client calls,
// written from those calls. Elements hold what they are given (series points, axis ranges, titles);
// nothing is drawn and no chart layout is computed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]

namespace DevExpress.Xpf.Charts
{
    public enum ScaleType { Numerical, Qualitative }
    public enum AnimationAutoStartMode { LoadingAnimation }
    public enum ResolveOverlappingMode { Default }
    public enum DateTimeFormat { Custom }
    public enum DateTimeMeasurementUnit { Day, Month }

    public delegate void QueryChartCursorEventHandler(object sender, QueryChartCursorEventArgs e);

    public class QueryChartCursorEventArgs : EventArgs
    {
        public Cursor Cursor { get; set; }
    }

    [ContentProperty("Diagram")]
    public class ChartControl : Control
    {
        private Diagram _diagram;

        public Collection<Title> Titles { get; } = new Collection<Title>();
        public Legend Legend { get; set; }

        public Diagram Diagram
        {
            get { return _diagram; }
            set { _diagram = value; if (value != null) value.Chart = this; }
        }

        public event QueryChartCursorEventHandler QueryChartCursor;

        // Nothing is drawn, so no series point is ever under the cursor.
        public ChartHitInfo CalcHitInfo(Point point)
        {
            return new ChartHitInfo();
        }

        // A transparent surface only, so the chart receives mouse events.
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var args = new QueryChartCursorEventArgs { Cursor = Cursor };
            QueryChartCursor?.Invoke(this, args);
            Cursor = args.Cursor;
        }
    }

    public class ChartHitInfo
    {
        public SeriesPoint SeriesPoint { get; }
    }

    public class Title : ContentControl
    {
        public Dock Dock { get; set; }
        public bool Visible { get; set; }
    }

    public class Legend : Control
    {
    }

    public abstract class Diagram : Control
    {
        internal ChartControl Chart;
        public Collection<Series> Series { get; } = new Collection<Series>();
    }

    public class SimpleDiagram2D : Diagram
    {
    }

    public class ControlCoordinates
    {
        public Point Point { get; internal set; }
    }

    public class DiagramCoordinates
    {
        public bool IsEmpty { get; internal set; }
        public double NumericalArgument { get; internal set; }
        public DateTime DateTimeArgument { get; internal set; }
    }

    public class XYDiagram2D : Diagram
    {
        private AxisX2D _axisX;
        private AxisY2D _axisY;

        public AxisX2D AxisX
        {
            get { return _axisX; }
            set { _axisX = value; if (value != null) value.Diagram = this; }
        }

        public AxisY2D AxisY
        {
            get { return _axisY; }
            set { _axisY = value; if (value != null) value.Diagram = this; }
        }

        // Plain linear mapping between the chart's size and the axes' actual ranges (dates as ticks).
        public DiagramCoordinates PointToDiagram(Point p)
        {
            // The mapping spans the whole control, with no room for axes or titles, whereas
            // DevExpress maps the point within the diagram's plot pane.
            double width = Chart == null ? 0 : Chart.ActualWidth, height = Chart == null ? 0 : Chart.ActualHeight;
            if (p.X < 0 || p.Y < 0 || p.X > width || p.Y > height || width == 0 || height == 0)
                return new DiagramCoordinates { IsEmpty = true };
            object min = AxisX.ActualRange.ActualMinValue;
            double argument = Number(min) + p.X / width * (Number(AxisX.ActualRange.ActualMaxValue) - Number(min));
            return new DiagramCoordinates
            {
                NumericalArgument = argument,
                DateTimeArgument = min is DateTime ? new DateTime((long)argument) : default(DateTime)
            };
        }

        public ControlCoordinates DiagramToPoint(DateTime argument, double value)
        {
            return DiagramToPoint((double)argument.Ticks, value);
        }

        public ControlCoordinates DiagramToPoint(double argument, double value)
        {
            double minX = Number(AxisX.ActualRange.ActualMinValue), maxX = Number(AxisX.ActualRange.ActualMaxValue);
            double minY = Number(AxisY.ActualRange.ActualMinValue), maxY = Number(AxisY.ActualRange.ActualMaxValue);
            return new ControlCoordinates
            {
                Point = new Point((argument - minX) / (maxX - minX) * Chart.ActualWidth,
                                  (maxY - value) / (maxY - minY) * Chart.ActualHeight)
            };
        }

        private static double Number(object axisValue)
        {
            return axisValue is DateTime ? ((DateTime)axisValue).Ticks : Convert.ToDouble(axisValue);
        }
    }

    public abstract class Axis2D : Control
    {
        private AxisRange _range;
        internal XYDiagram2D Diagram;

        public AxisRange Range
        {
            get { return _range; }
            set { _range = value; if (value != null) value.Axis = this; }
        }

        public AxisRange ActualRange
        {
            get { return Range ?? (Range = new AxisRange()); }
        }

        public int MinorCount { get; set; }
        public bool GridLinesMinorVisible { get; set; }

        // The values this axis shows: arguments on X, values on Y, of every point of the diagram.
        internal IEnumerable<object> Data()
        {
            var points = Diagram == null ? Enumerable.Empty<SeriesPoint>() : Diagram.Series.SelectMany(s => s.Points);
            return this is AxisX2D ? points.Select(p => p.Arg) : points.Select(p => (object)p.Value);
        }
    }

    public class AxisX2D : Axis2D
    {
        public Collection<CustomAxisLabel> CustomLabels { get; } = new Collection<CustomAxisLabel>();
        public DateTimeMeasurementUnit DateTimeGridAlignment { get; set; }
        public DateTimeOptions DateTimeOptions { get; set; }
    }

    public class AxisY2D : Axis2D
    {
    }

    public class AxisRange
    {
        internal Axis2D Axis;

        public object MinValue { get; set; }
        public double MinValueInternal { get; set; } = double.NaN;
        public double MaxValueInternal { get; set; } = double.NaN;

        public void SetInternalMinMaxValues(double min, double max)
        {
            MinValueInternal = min;
            MaxValueInternal = max;
        }

        /// <summary>
        /// A set MinValue is never read here, and dates in the series points override
        /// SetInternalMinMaxValues; in DevExpress the actual range follows the limits set on the
        /// axis range.
        /// </summary>
        public object ActualMinValue { get { return Limit(MinValueInternal, false); } }
        public object ActualMaxValue { get { return Limit(MaxValueInternal, true); } }

        // Date data gives date limits; otherwise a set internal limit wins over the data's own.
        private object Limit(double internalLimit, bool max)
        {
            var data = Axis == null ? new List<object>() : Axis.Data().ToList();
            var dates = data.OfType<DateTime>().ToList();
            if (dates.Count > 0)
                return max ? dates.Max() : dates.Min();
            if (!double.IsNaN(internalLimit))
                return internalLimit;
            var numbers = data.OfType<double>().ToList();
            return numbers.Count == 0 ? 0d : max ? numbers.Max() : numbers.Min();
        }
    }

    public class CustomAxisLabel
    {
        public CustomAxisLabel(object value, object content)
        {
            Value = value;
            Content = content;
        }

        public object Value { get; }
        public object Content { get; }
    }

    public class DateTimeOptions
    {
        public DateTimeFormat Format { get; set; }
        public string FormatString { get; set; }
    }

    public class SeriesPoint
    {
        internal readonly object Arg;

        private SeriesPoint(object argument, double value)
        {
            Arg = argument;
            Value = value;
        }

        public SeriesPoint(string argument, double value) : this((object)argument, value) { }
        public SeriesPoint(double argument, double value) : this((object)argument, value) { }
        public SeriesPoint(DateTime argument, double value) : this((object)argument, value) { }

        public string Argument { get { return Convert.ToString(Arg); } }
        public double NumericalArgument { get { return Arg is double ? (double)Arg : double.NaN; } }
        public DateTime DateTimeArgument { get { return Arg is DateTime ? (DateTime)Arg : default(DateTime); } }
        public double Value { get; }
    }

    public class SeriesLabel
    {
        public bool Visible { get; set; }
        public int Indent { get; set; }
        public int ConnectorThickness { get; set; }
        public ResolveOverlappingMode ResolveOverlappingMode { get; set; }
    }

    public class LineStyle
    {
        public LineStyle(int thickness)
        {
            Thickness = thickness;
        }

        public int Thickness { get; }
    }

    public class Line2DSlideFromTopAnimation { }
    public class FlatBar2DModel { }
    public class SimpleCandleStick2DModel { }

    public abstract class Series
    {
        public Collection<SeriesPoint> Points { get; } = new Collection<SeriesPoint>();
        public string DisplayName { get; set; }
        public ScaleType ArgumentScaleType { get; set; }
        public SeriesLabel Label { get; set; }
        /// <summary>
        /// DataSource and ArgumentDataMember are only held: limits and coordinates here read Points
        /// alone, whereas DevExpress creates the series' points from the bound data source.
        /// </summary>
        public object DataSource { get; set; }
        public string ArgumentDataMember { get; set; }
    }

    public class LineSeries2D : Series
    {
        public bool MarkerVisible { get; set; }
        public LineStyle LineStyle { get; set; }
        public Line2DSlideFromTopAnimation SeriesAnimation { get; set; }
    }

    public class AreaSeries2D : Series
    {
        public bool MarkerVisible { get; set; }
    }

    public class BarSideBySideStackedSeries2D : Series
    {
        public AnimationAutoStartMode AnimationAutoStartMode { get; set; }
        public FlatBar2DModel Model { get; set; }
    }

    public class PieSeries2D : Series
    {
    }

    public abstract class FinancialSeries2D : Series
    {
        // A stand-in point holds one value, so low, high, open and close all read it.
        public static double GetLowValue(SeriesPoint point) { return point.Value; }
        public static double GetHighValue(SeriesPoint point) { return point.Value; }
        public static double GetOpenValue(SeriesPoint point) { return point.Value; }
        public static double GetCloseValue(SeriesPoint point) { return point.Value; }
    }

    public class CandleStickSeries2D : FinancialSeries2D
    {
        public AnimationAutoStartMode AnimationAutoStartMode { get; set; }
        public SimpleCandleStick2DModel Model { get; set; }
        public string HighValueDataMember { get; set; }
        public string LowValueDataMember { get; set; }
        public string OpenValueDataMember { get; set; }
        public string CloseValueDataMember { get; set; }
    }
}
