namespace GARVILIX.Modules.Summary.Util
{
    using System.Windows.Controls;

    using GARVILIX.Infrastructure.Controls.Chart;
    using GARVILIX.Modules.Summary.ViewModels;

    /// <summary>
    /// The summary view ui collection.
    /// </summary>
    public class SummaryViewUICollection
    {
        /// <summary>
        /// Gets or sets the cnv cross hair.
        /// </summary>
        public Canvas CnvCrossHair { get; set; }

        /// <summary>
        /// Gets or sets the sp cursor point value.
        /// </summary>
        public StackPanel SPCursorPointValue { get; set; }

        /// <summary>
        /// Gets or sets the line chart.
        /// </summary>
        public SRChart LineChart { get; set; }

        /// <summary>
        /// Gets or sets the area chart.
        /// </summary>
        public SRChart AreaChart { get; set; }

        /// <summary>
        /// Gets or sets the dt value.
        /// </summary>
        public TextBlock DtValue { get; set; }
    }
}
