/*
 * Drives hover readouts over a DevExpress chart. Each mouse move picks one path from IsStockChart
 * and IsAreaChart. Stock charts get an OHLC popup built from a hit test. Other charts that are not
 * area charts get per-series value labels from SeriesUICollection. Area charts get a clipped
 * crosshair with axis labels that reads GSAreaChartSeries. The label and crosshair paths convert
 * the cursor to diagram coordinates through GDiagram, look up the series value at that argument
 * with SRChartSeriesValue, and convert the value back to control coordinates to place their
 * elements. The public properties swap the diagram, axes, title, ranges and series that these
 * paths read.
 */
namespace GARVILIX.Infrastructure.Controls.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using DevExpress.Xpf.Charts;
    using DevExpress.Xpf.Editors;
    using GARVILIX.Infrastructure.Helper;

    public partial class SRChart : UserControl
    {
        #region Constants
        /// <summary>
        /// Gap in pixels that ValueX_SizeChanged uses to move the X value label down, so the label
        /// sits just below the plot's bottom edge where PlaceBarValuesOnAxis anchors it.
        /// </summary>
        private const float _toolTipOffset = 5f;
        #endregion

        #region Events

        #region MouseMove
        /// <summary>
        /// Stock mode takes priority: when IsStockChart and IsAreaChart are both true, only the
        /// popup runs. The flags are plain fields read on each move, so a change to them applies at
        /// the next mouse move.
        /// </summary>
        private void GSChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsStockChart)
                PopupShow(sender, e);
            else if (!IsAreaChart)
                CalculateMouseMovementWithoutCrossHair(e);
            else
                CalculateMouseMovementWithCrossHair(e);
        }
        #endregion

        #region SizeChange
        /// <summary>
        /// Centres the X value label on the vertical line and moves it down by _toolTipOffset. For
        /// example, a 61 px wide label gets X = -Math.Round(30.5) = -30, because Math.Round rounds
        /// halves to even, and Y = 5. This runs on every size change, so the label re-centres
        /// whenever its text width changes. If the transform is not a TranslateTransform, the label
        /// is left untouched.
        /// </summary>
        private void ValueX_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var renderTransform = valueXPIBar.RenderTransform as TranslateTransform;
            if (renderTransform != null)
            {
                renderTransform.X = -Math.Round(e.NewSize.Width / 2);
                renderTransform.Y = _toolTipOffset;
            }
        }

        /// <summary>
        /// Centres the Y value label on the horizontal line. For example, an 18 px tall label gets
        /// Y = -9. X stays 0, so the label starts at the plot's left edge, inside the clip.
        /// </summary>
        private void ValueY_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var renderTransform = valueYPIBar.RenderTransform as TranslateTransform;
            if (renderTransform != null)
            {
                renderTransform.X = 0;
                renderTransform.Y = -Math.Round(e.NewSize.Height / 2);
            }
        }
        #endregion

        #region Others Event

        /// <summary>
        /// Replaces whatever cursor the chart would show over its elements with the arrow.
        /// </summary>
        private void GSChart_QueryChartCursor(object sender, QueryChartCursorEventArgs e)
        {
            e.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Only the stock popup closes here; crosshair lines, axis labels and per-series markers
        /// keep their last state until the next move.
        /// </summary>
        private void GSChartControl_MouseLeave(object sender, MouseEventArgs e)
        {
            pointTooltip.IsOpen = false;
        }
        #endregion
        #endregion

        #region Methods
        #region CalculateMouseMovement

        /// <summary>
        /// This flag must match the X axis scale when the area path is used. The clip helpers cast
        /// the axis range bounds to DateTime when it is true and to double when it is false, and a
        /// mismatch throws InvalidCastException.
        /// </summary>
        private bool _isDateTimeChart;
        public bool IsDateTimeChart
        {
            get { return _isDateTimeChart; }
            set { _isDateTimeChart = value; }
        }
        private bool _isAreaChart;
        /// <summary>
        /// Selects the crosshair path when IsStockChart is false; when both are false, the
        /// per-series label path runs.
        /// </summary>
        public bool IsAreaChart
        {
            get { return _isAreaChart; }
            set { _isAreaChart = value; }
        }

        private bool _isStockChart;
        public bool IsStockChart
        {
            get { return _isStockChart; }
            set { _isStockChart = value; }
        }

        /// <summary>
        /// For each entry in SeriesUICollection, reads the value of its LineSeries at the cursor's
        /// argument. It writes the symbol and value into TxtValueShow and the argument, as a date
        /// or time, into TxtCurrentDate. It then moves TxtPoint to the cursor's X and the value's
        /// Y. An entry whose value is NaN at that argument is skipped and keeps its previous text
        /// and marker position. When the cursor lies outside the diagram, every marker collapses.
        /// Any exception is caught and its stack trace is shown in a message box.
        /// </summary>
        private void CalculateMouseMovementWithoutCrossHair(MouseEventArgs e)
        {
            try
            {
                // An empty list passes this check; the loops below then do nothing.
                if (GDiagram.Series.Count == 0 || SeriesUICollection == null)
                    return;

                Point currentPosition = e.GetPosition(GSChartControl);
                DiagramCoordinates diagramCoord = GDiagram.PointToDiagram(currentPosition);

                if (!diagramCoord.IsEmpty)
                {
                    foreach (var ui in SeriesUICollection)
                    {
                        // DayChart selects DateTime arguments; every other entry, stock or not,
                        // uses the numeric argument.
                        var yAxisValue = ui.DayChart
                                        ? SRChartSeriesValue.GetDateTimeSeriesValue(ui.LineSeries, diagramCoord.DateTimeArgument)
                                        : SRChartSeriesValue.GetNumericalSeriesValue(ui.LineSeries, diagramCoord.NumericalArgument);

                        if (double.IsNaN(yAxisValue))
                            continue;

                        // Truncates the invariant-culture text to five characters without
                        // rounding. For example, 123.456789 shows as "123.4". A value whose whole
                        // part takes more than five characters (100000 or more, -10000 or less) is
                        // shown in full.
                        if (yAxisValue.ToString(CultureInfo.InvariantCulture).Length > 5 && yAxisValue > -10000 && yAxisValue < 100000)
                        {
                            ui.TxtValueShow.Text = ui.Symbol + " " + yAxisValue.ToString(CultureInfo.InvariantCulture).Substring(0, 5);
                        }
                        else
                            ui.TxtValueShow.Text = ui.Symbol + " " + yAxisValue.ToString(CultureInfo.InvariantCulture);

                        ControlCoordinates currControlCoord;
                        // The two numeric branches convert the same argument to the same point and
                        // differ only in how the time label is formatted.
                        if (ui.DayChart)
                        {
                            ui.TxtCurrentDate.Text = diagramCoord.DateTimeArgument.ToShortDateString();
                            currControlCoord = GDiagram.DiagramToPoint(diagramCoord.DateTimeArgument, yAxisValue);
                        }
                        else if (ui.IsStockChart)
                        {
                            ui.TxtCurrentDate.Text = SRChartAxisLabelFormat.GetStockTimeLabel(diagramCoord.NumericalArgument);
                            currControlCoord = GDiagram.DiagramToPoint(diagramCoord.NumericalArgument, yAxisValue);
                        }
                        else
                        {
                            ui.TxtCurrentDate.Text = SRChartAxisLabelFormat.GetTimeLabel(diagramCoord.NumericalArgument);
                            currControlCoord = GDiagram.DiagramToPoint(diagramCoord.NumericalArgument, yAxisValue);
                        }

                        // The marker is made visible even when no control coordinates come back;
                        // in that case it keeps its last Canvas position. Its X follows the mouse
                        // rather than the series point, while its Y snaps to the value.
                        ui.TxtPoint.Visibility = Visibility.Visible;
                        if (currControlCoord != null)
                        {
                            Canvas.SetLeft(ui.TxtPoint, currentPosition.X);
                            Canvas.SetTop(ui.TxtPoint, currControlCoord.Point.Y);
                        }
                    }
                }
                else
                {
                    foreach (var ui in SeriesUICollection)
                    {
                        ui.TxtPoint.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows both crosshair lines, clips the crosshair canvas to the plot area, then reads
        /// GSAreaChartSeries at the cursor's argument. With a value, it fills both axis labels,
        /// makes the lines and labels visible, and moves them. A NaN value leaves the labels and
        /// positions as they were. Outside the diagram, lines and labels collapse.
        /// </summary>
        private void CalculateMouseMovementWithCrossHair(MouseEventArgs e)
        {
            if (GDiagram == null || GDiagram.Series.Count == 0)
                return;

            verticalLinePIBar.Visibility = Visibility.Visible;
            horizontalLinePIBar.Visibility = Visibility.Visible;

            // The clip is rebuilt on every move from the axes' current actual ranges.
            if (IsDateTimeChart)
                BarClipDateTimeCrosshairLines();
            else
                BarClipNumberCrosshairLines();

            var currentPosition = e.GetPosition(GSChartControl);
            var diagramCoord = GDiagram.PointToDiagram(currentPosition);
            if (!diagramCoord.IsEmpty)
            {
                var yAxisValue = IsDateTimeChart
                                     ? SRChartSeriesValue.GetDateTimeSeriesValue(GSAreaChartSeries, diagramCoord.DateTimeArgument)
                                     : SRChartSeriesValue.GetNumericalSeriesValue(GSAreaChartSeries, diagramCoord.NumericalArgument);
                if (!double.IsNaN(yAxisValue))
                {
                    // The X label shows the short date for DateTime charts and the formatted time
                    // label otherwise.
                    valueXPIBar.Text = IsDateTimeChart
                                           ? diagramCoord.DateTimeArgument.ToShortDateString()
                                           : SRChartAxisLabelFormat.GetTimeLabel(diagramCoord.NumericalArgument);

                    // Uses the same five-character truncation as the series labels, without a
                    // symbol: 0.123456 shows as "0.123".
                    valueYPIBar.Text =
                        (yAxisValue.ToString(CultureInfo.InvariantCulture).Length > 5 && yAxisValue > -10000 && yAxisValue < 100000)
                            ? yAxisValue.ToString(CultureInfo.InvariantCulture).Substring(0, 5)
                            : yAxisValue.ToString(CultureInfo.InvariantCulture);

                    SetBarCrosshairVisibility(Visibility.Visible);
                    var controlCoord = IsDateTimeChart
                                           ? GDiagram.DiagramToPoint(diagramCoord.DateTimeArgument, yAxisValue)
                                           : GDiagram.DiagramToPoint(diagramCoord.NumericalArgument, yAxisValue);
                    // Without control coordinates the lines and labels stay where they were.
                    if (controlCoord == null)
                        return;

                    // The vertical line follows the mouse X, but the horizontal line and the Y
                    // label snap to the series value's Y rather than the mouse Y.
                    PlaceBarValuesOnAxis(currentPosition.X, controlCoord.Point.Y);
                    Canvas.SetLeft(verticalLinePIBar, currentPosition.X);
                    Canvas.SetTop(horizontalLinePIBar, controlCoord.Point.Y);
                }
            }
            else
            {
                SetBarCrosshairVisibility(Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Clips the crosshair canvas to the rectangle between the control points of (X minimum, Y
        /// maximum) and (X maximum, Y minimum), which are the plot's top-left and bottom-right
        /// corners. This keeps the canvas content inside the plot. Rect(Point, Point) spans both
        /// points in either order.
        /// </summary>
        private void BarClipDateTimeCrosshairLines()
        {
            ControlCoordinates topLeftCoord = GetBarTopLeftCoordinatesDT();
            ControlCoordinates bottomRightCoord = GetBarBottomRightCoordinatesDT();
            var crosshairCursorClip = new RectangleGeometry
            {
                Rect = new Rect(topLeftCoord.Point, bottomRightCoord.Point)
            };
            crosshairCursorCanvasPIBar.Clip = crosshairCursorClip;
        }

        /// <summary>
        /// Top-left corner for DateTime X axes: earliest X and highest Y. The cast requires the X
        /// range to hold DateTime values.
        /// </summary>
        private ControlCoordinates GetBarTopLeftCoordinatesDT()
        {
            return GDiagram.DiagramToPoint((DateTime)GXAxis.ActualRange.ActualMinValue,
                                            (double)GYAxis.ActualRange.ActualMaxValue);
        }

        /// <summary>
        /// Bottom-right corner for DateTime X axes: latest X and lowest Y.
        /// </summary>
        private ControlCoordinates GetBarBottomRightCoordinatesDT()
        {
            return GDiagram.DiagramToPoint((DateTime)GXAxis.ActualRange.ActualMaxValue,
                                            (double)GYAxis.ActualRange.ActualMinValue);
        }

        /// <summary>
        /// Numeric counterpart of BarClipDateTimeCrosshairLines, used when IsDateTimeChart is
        /// false.
        /// </summary>
        private void BarClipNumberCrosshairLines()
        {
            ControlCoordinates topLeftCoord = GetBarTopLeftCoordinatesN();
            ControlCoordinates bottomRightCoord = GetBarBottomRightCoordinatesN();
            var crosshairCursorClip = new RectangleGeometry
            {
                Rect = new Rect(topLeftCoord.Point, bottomRightCoord.Point)
            };
            crosshairCursorCanvasPIBar.Clip = crosshairCursorClip;
        }

        /// <summary>
        /// Top-left corner for numeric X axes; the casts require both range bounds to hold double
        /// values.
        /// </summary>
        private ControlCoordinates GetBarTopLeftCoordinatesN()
        {
            return GDiagram.DiagramToPoint((double)GXAxis.ActualRange.ActualMinValue,
                                            (double)GYAxis.ActualRange.ActualMaxValue);
        }

        private ControlCoordinates GetBarBottomRightCoordinatesN()
        {
            return GDiagram.DiagramToPoint((double)GXAxis.ActualRange.ActualMaxValue,
                                            (double)GYAxis.ActualRange.ActualMinValue);
        }

        /// <summary>
        /// Recomputes the plot corners, then anchors the X label at the cursor's X on the plot's
        /// bottom edge and the Y label at the plot's left edge at height y. The size-change
        /// handlers then shift each label by its own transform.
        /// </summary>
        private void PlaceBarValuesOnAxis(double x, double y)
        {
            ControlCoordinates topLeftCoord = IsDateTimeChart ? GetBarTopLeftCoordinatesDT() : GetBarTopLeftCoordinatesN();
            ControlCoordinates bottomRightCoord = IsDateTimeChart ? GetBarBottomRightCoordinatesDT() : GetBarBottomRightCoordinatesN();

            Canvas.SetLeft(valueXPIBar, x);
            Canvas.SetTop(valueXPIBar, bottomRightCoord.Point.Y);

            Canvas.SetLeft(valueYPIBar, topLeftCoord.Point.X);
            Canvas.SetTop(valueYPIBar, y);
        }

        /// <summary>
        /// Sets one visibility on both lines and both labels; the canvas clip is left as it is.
        /// </summary>
        private void SetBarCrosshairVisibility(Visibility newValue)
        {
            verticalLinePIBar.Visibility = newValue;
            horizontalLinePIBar.Visibility = newValue;

            valueXPIBar.Visibility = newValue;
            valueYPIBar.Visibility = newValue;
        }

        #endregion
        #region PopupShow

        /// <summary>
        /// Shows OHLC values for the series point under the cursor and closes the popup when there
        /// is none. The argument is the point's date as text in the current culture; it is shown
        /// as the short date, or as it is when it is not a date.
        /// </summary>
        private void PopupShow(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(GSChartControl);
            ChartHitInfo hitInfo = GSChartControl.CalcHitInfo(point);
            if (hitInfo != null && hitInfo.SeriesPoint != null)
            {
                string argument = hitInfo.SeriesPoint.Argument;
                // The values are rounded to two places and formatted with ".00", which has no
                // digit before the point, so 7.5 shows as "7.50" and 0.5 as ".50".
                ttContent.Text = string.Format("Date = {0}\nLow = {1:.00}\nHigh = {2:.00}\nOpen = {3:.00}\nClose = {4:.00}",
                                              DateTime.TryParse(argument, out DateTime date) ? date.ToShortDateString() : argument,
                                              Math.Round(FinancialSeries2D.GetLowValue(hitInfo.SeriesPoint), 2),
                                              Math.Round(FinancialSeries2D.GetHighValue(hitInfo.SeriesPoint), 2),
                                              Math.Round(FinancialSeries2D.GetOpenValue(hitInfo.SeriesPoint), 2),
                                              Math.Round(FinancialSeries2D.GetCloseValue(hitInfo.SeriesPoint), 2));


                // RelativePoint offsets are measured from the chart control's top-left, so the
                // popup opens 2 px right of and below the cursor. Setting them on every move makes
                // the popup follow the mouse.
                pointTooltip.Placement = PlacementMode.RelativePoint;
                pointTooltip.PlacementTarget = GSChartControl;
                pointTooltip.HorizontalOffset = point.X + 2;
                pointTooltip.VerticalOffset = point.Y + 2;
                pointTooltip.IsOpen = true;
            }
            else
            {
                pointTooltip.IsOpen = false;
            }
        }

        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// When a different list is assigned, the old list is passed by ref to
        /// ObjectDispose.DisposeOldValues before the field takes the new one; object.Equals on
        /// lists compares references. Assigning the same list does nothing.
        /// </summary>
        private List<CrossHairUICollection> _seriesUICollection;
        public List<CrossHairUICollection> SeriesUICollection
        {
            get
            {
                return _seriesUICollection;
            }
            set
            {
                if (!object.Equals(_seriesUICollection, value))
                {
                    ObjectDispose.DisposeOldValues(ref _seriesUICollection);
                    _seriesUICollection = value;
                }
            }
        }

        /// <summary>
        /// Series read by the crosshair path. Replacing it passes the old series to
        /// ObjectDispose.DisposeOldValues, as with SeriesUICollection.
        /// </summary>
        private AreaSeries2D _gsAreaChartSeries;
        public AreaSeries2D GSAreaChartSeries
        {
            get
            {
                return _gsAreaChartSeries;
            }
            set
            {
                if (!object.Equals(_gsAreaChartSeries, value))
                {
                    ObjectDispose.DisposeOldValues(ref _gsAreaChartSeries);
                    _gsAreaChartSeries = value;
                }
            }
        }
        #endregion

        #region PropertiesX
        /// <summary>
        /// These wrappers reassign the named chart elements only when the value differs, and unlike
        /// the series properties they hand nothing to ObjectDispose. The label and crosshair paths
        /// read GDiagram directly, and the crosshair path reads GXAxis and GYAxis, so a replacement
        /// applies from the next move.
        /// </summary>
        public XYDiagram2D GSChartDiagram
        {
            get { return GDiagram; }
            set
            {
                if (!object.Equals(GDiagram, value))
                {
                    GDiagram = value;
                }
            }
        }

        public AxisX2D GSChartXAxis
        {
            get { return GXAxis; }
            set
            {
                if (!object.Equals(GXAxis, value))
                {
                    GXAxis = value;
                }
            }
        }

        public AxisY2D GSChartYAxis
        {
            get { return GYAxis; }
            set
            {
                if (!object.Equals(GYAxis, value))
                {
                    GYAxis = value;
                }
            }
        }

        public Title GSChartTitle
        {
            get { return GChartTitle; }
            set
            {
                if (!object.Equals(GChartTitle, value))
                {
                    GChartTitle = value;
                }
            }
        }

        /// <summary>
        /// Wraps SMXAxisRange, while GSYAxisRange wraps GYAxisRange.
        /// </summary>
        public AxisRange GSXAxisRange
        {
            get
            {
                return SMXAxisRange;
            }
            set
            {
                if (!object.Equals(SMXAxisRange, value))
                {
                    SMXAxisRange = value;
                }
            }
        }

        public AxisRange GSYAxisRange
        {
            get
            {
                return GYAxisRange;
            }
            set
            {
                if (!object.Equals(GYAxisRange, value))
                {
                    GYAxisRange = value;
                }
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// InitializeComponent has to run first so the named elements exist. Starting with an empty
        /// list lets the label path loop over nothing until entries are added. Because IsAreaChart
        /// and IsDateTimeChart also default to false, a new chart uses the per-series label path.
        /// </summary>
        public SRChart()
        {
            InitializeComponent();
            SeriesUICollection = new List<CrossHairUICollection>();
            IsStockChart = false;
        }

        #endregion
    }
}
