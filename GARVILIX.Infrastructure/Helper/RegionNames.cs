/*
 * Region name strings shared by views and region registrations so both sides use identical keys.
 */
namespace GARVILIX.Infrastructure.Helper
{
    //helper class contains constants that are used to register and access regions
    public class RegionNames
    {
        public const string MainCompanyListRegion = "MainCompanyListRegion";
        /// <summary>
        /// The registered name here is "UpperRightRegion", not the constant's own name; a region
        /// must be declared with that string for this constant to find it.
        /// </summary>
        public const string CDetailsRegion = "UpperRightRegion";
        public const string SummaryRegion = "SummaryRegion";
        public const string NewsFeedRegion = "NewsFeedRegion";
        public const string FinancialRegion = "FinancialRegion";
        public const string PriceChangeChartRegion = "PriceChangeChartRegion";
        public const string QuarterPriceRegion = "QuarterPriceRegion";
        public const string StockChartRegion = "StockChartRegion";
        public const string BottomRightMainRegion = "BottomRightMainRegion";
    }
}
