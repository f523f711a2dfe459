namespace GARVILIX.Modules.Summary.Util
{
  using System.Windows.Media;

  using GARVILIX.Infrastructure.Controls.Chart;
  using DORDAREN.Modules.Summary.ViewModels;
  using GARVILIX.Modules.Summary.ViewModels;

  /// <summary>
  ///   The summary chart configure.
  /// </summary>
  public class SummaryChartConfigure
  {
    /// <summary>
    /// The search type to axis format converter.
    /// </summary>
    /// <param name="ct">
    /// The ct.
    /// </param>
    /// <returns>
    /// The <see cref="XAxisFormatType"/>.
    /// </returns>
    public static XAxisFormatType SearchTypeToAxisFormatConverter(SearchType ct)
    {
      // Maps each search type to the x-axis label format; a date range uses year and month only,
      // so a short range shows repeated labels.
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
    /// The get text color.
    /// </summary>
    /// <param name="spChildrenCount">
    /// The sp children count.
    /// </param>
    /// <returns>
    /// The <see cref="SolidColorBrush"/>.
    /// </returns>
    public static SolidColorBrush GetTextColor(int spChildrenCount)
    {
      // Picks a brush by how many series panels already exist, so each added comparison symbol
      // gets its own color; from seven on, every series shares AntiqueWhite.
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
