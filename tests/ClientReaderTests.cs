/*
 * Checks the client's table readers against the rows the data and quote roles wrote. xUnit creates
 * the RoleTables fixture once for the "Data role" collection and shares it with DataRoleTests.
 * Each test first reads the Value of the Lazy inserts it depends on, so each insert runs at most
 * once, whichever test reaches it first. The test then reads through a reader class and compares
 * the result with known stored values. The chart and financial readers get date ranges as short
 * date strings in the current culture, while the summary reader takes DateTime values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORDAREN.Modules.QuarterPrice.Util;
using GARVILIX.Infrastructure.Model.Company;
using GARVILIX.Infrastructure.Model.StockRecord;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Modules.Companies.Util;
using GARVILIX.Modules.Financial.Util;
using GARVILIX.Modules.Summary.Util;
using Xunit;
using ChartReadData = DORDAREN.Modules.StockChartView.Util.ReadData;
using SummaryReadData = DORDAREN.Modules.Summary.Util.ReadData;

namespace StockRight.Tests
{
    // The client's table readers (and GARVILIX.Infrastructure's models) on what the roles wrote.
    // Not here: the news feed (NewsFeed's YahooNewsData builds NewsFeedModel, a BindableObject holding a WPF Dispatcher)
    // and the price-change chart (PriceChange's ReadPCData imports System.Windows and System.Windows.Threading).
    [Collection("Data role")]
    public class ClientReaderTests
    {
        private readonly RoleTables _tables;

        public ClientReaderTests(RoleTables tables) => _tables = tables;

        [Fact]
        public void CompanyListHasEveryCompanyWithItsDetailsPrice()
        {
            // Reading both Values runs the company and details inserts if no earlier test did; the
            // tuple only forces them, and its result is discarded.
            _ = (_tables.Companies.Value, _tables.Details.Value);
            var read = new ReadCompanyData();

            // As GARVILIX.Modules.Companies' CService: the company rows, each with the price of its details row.
            List<CompanyModel> companies = read.RetrieveCompanyTableRecords().ToList();
            // Both sides are compared in ordinal order, so the reader's row order does not matter,
            // but each of the 13 symbols must come back exactly once.
            Assert.Equal(RoleTables.Symbols, companies.Select(c => c.Symbol).OrderBy(s => s, StringComparer.Ordinal));
            CompanyModel aapl = companies.Single(c => c.Symbol == "AAPL");
            // Comparing one tuple makes a mismatch show the name, the percentage and the details
            // price together.
            Assert.Equal(("Apple Inc.", "-5.01%", "551.00"), (aapl.Name, aapl.PercentChangeFromYearHigh, read.RetrieveCompanyDetailsTableRecords(aapl.Symbol).Price));
        }

        [Fact]
        public void CompanyDetailsAreReadUnderTheSymbolsExchange()
        {
            _ = _tables.Details.Value;

            // Only the symbol is passed, and the row is stored under the NYSE partition, so the
            // reader has to find IBM's exchange itself.
            CompanyDetailsModel ibm = new ReadCompanyData().RetrieveCompanyDetailsTableRecords("IBM");
            Assert.Equal(("International Business Machines", "168.22", "184.00", "188.60"), (ibm.Name, ibm.YearlyLow, ibm.YearlyHigh, ibm.FiftydayMovingAverage));
        }

        [Fact]
        public void QuarterPieGetsAllEightQuarters()
        {
            _ = _tables.Quarters.Value;

            // With month m closing at m, quarter q averages 3q, 3q+1 and 3q+2. The last quarter
            // (0, 1, 2) gives 1 and the eighth (21, 22, 23) gives 22, so the values step by 3.
            SRQuarterDataModel msft = new ReadQPData().RetrieveLastEightQuarterPrice("MSFT");
            Assert.Equal(new[] { "1", "4", "7", "10", "13", "16", "19", "22" },
                new[] { msft.LastQ, msft.SecondLastQ, msft.ThirdLastQ, msft.ForthLastQ, msft.FifthLastQ, msft.SixthLastQ, msft.SeventhLastQ, msft.EighthLastQ });
        }

        [Fact]
        public void CandlestickGetsTheDaysPricesOf2013()
        {
            _ = _tables.History.Value;

            // In date order, although the role keyed IBM's 2013 rows newest first.
            List<StockHistoryRecordModel> days = new ChartReadData().RetrieveStockHistoryRecordsOnDateRange("IBM",
                new DateTime(2013, 8, 1).ToShortDateString(), new DateTime(2013, 11, 30).ToShortDateString()).ToList();
            // Only the 15 August and 15 November rows fall between 1 August and 30 November.
            Assert.Equal(new[] { new DateTime(2013, 8, 15), new DateTime(2013, 11, 15) }, days.Select(d => d.Date));
            // These are the open, high, low and close of the later day, 15 November.
            Assert.Equal((176.34, 177.79, 176.19, 176.90), (days[1].Open, days[1].High, days[1].Low, days[1].Close));
        }

        [Fact]
        public void CandlestickAndFinancialChartRangesSpanYears()
        {
            _ = _tables.History.Value;

            // The range crosses from 2012 into 2013, so a reader must take rows of both years to
            // return 15 November 2012 and 15 February 2013.
            string from = new DateTime(2012, 11, 1).ToShortDateString(), to = new DateTime(2013, 3, 1).ToShortDateString();
            var expected = new[] { new DateTime(2012, 11, 15), new DateTime(2013, 2, 15) };
            Assert.Equal(expected, new ChartReadData().RetrieveStockHistoryRecordsOnDateRange("IBM", from, to).Select(r => r.Date));
            // The financial reader gets the same strings and must give the same two dates in the
            // same order.
            Assert.Equal(expected, new ReadFinancialData().RetrieveStockHistoryRecordsOnDateRange("IBM", from, to).Select(r => r.Date));
        }

        [Fact]
        public void PriceIndexRangeSpansYears()
        {
            _ = _tables.History.Value;

            IEnumerable<StockHistoryRecordModel> rows = new SummaryReadData().RetrieveStockHistoryRecordsOnDateRange("IBM", new DateTime(2010, 1, 1), new DateTime(2011, 12, 31));
            // The rows are put in date order before comparing, so this checks which four closes of
            // 2010 and 2011 come back, not their order.
            Assert.Equal(new[] { 114.42, 117.49, 121.42, 144.78 }, rows.OrderBy(r => r.Date).Select(r => r.Close));
        }

        [Fact]
        public void SummaryGetsTheLiveAndTheDayPrices()
        {
            _ = _tables.DayRecords.Value;
            var read = new ReadSummaryData();

            // The 9:06am quote is the second ORCL quote the fixture stored; its 37.60 must appear
            // as CurrentValue in the live records and as Price in the day records.
            Assert.Equal("37.60", read.RetrievePriceChangedRecords("ORCL").Single(r => r.Time == "9:06am").CurrentValue);
            Assert.Equal("37.60", read.RetrieveDayPriceRecords("ORCL").Single(r => r.Time == "9:06am").Price);
        }

        [Fact]
        public void FinancialChartGetsTheYear2013()
        {
            _ = _tables.History.Value;

            IEnumerable<StockHistoryRecordModel> rows = new ReadFinancialData().RetrieveStockHistoryRecordsOnDateRange("IBM",
                new DateTime(2013, 1, 1).ToShortDateString(), new DateTime(2013, 12, 31).ToShortDateString());
            // There is no sorting here: the four 2013 dates must come back from the reader already
            // in date order.
            Assert.Equal(new[] { new DateTime(2013, 2, 15), new DateTime(2013, 5, 15), new DateTime(2013, 8, 15), new DateTime(2013, 11, 15) },
                rows.Select(r => r.Date));
        }
    }
}
