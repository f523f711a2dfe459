/*
 * Clears a chart's diagram series and its series UI collection so the chart can be filled again,
 * skipping either one that is null or already empty.
 */
namespace GARVILIX.Infrastructure.Controls.Chart
{
    public class ResetChart 
    {
        public static void ResetSeriesAndUI(SRChart gsChart)
        {
            //Remove all the old chart series
            if (gsChart.GSChartDiagram != null && gsChart.GSChartDiagram.Series.Count > 0)
                gsChart.GSChartDiagram.Series.Clear();

            if (gsChart.SeriesUICollection != null && gsChart.SeriesUICollection.Count > 0)
                gsChart.SeriesUICollection.Clear();
        }
    }
}
