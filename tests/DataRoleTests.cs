using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DataWorkerRole;
using DataWorkerRole.ExternalData;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using StockRightMaintain.Entities;
using Xunit;

namespace StockRight.Tests
{
    // The tables the roles write (the maintenance tool creates them in a deployment), read back as plain rows.
    public class RoleTables
    {
        // The 13 symbols the roles fetch, as the client lists them (sorted).
        public static readonly List<string> Symbols = GARVILIX.Infrastructure.Helper.ExchangeSymbol.Symbols;

        public readonly CloudTableClient Client = CloudStorageAccount.Parse(CloudConfigurationManager.GetSetting("StorageConnectionString")).CreateCloudTableClient();

        // One run of the history insert, shared by the tests that read what it stored.
        public readonly Lazy<bool> History = new Lazy<bool>(() => { new ManageStorage().InsertStockRecordTable(); return true; });

        // The other inserts, each run once and read by the role's tests and the client's readers (ClientReaderTests).
        public readonly Lazy<bool> Companies = new Lazy<bool>(() => { new ManageStorage().InsertCompanyTable(); return true; });
        public readonly Lazy<bool> Details = new Lazy<bool>(() => { new ManageStorage().InsertCompanyDetailsTable(); return true; });

        // Month m back from now closes at m, so quarter q (0 = last) averages months 3q..3q+2 to 3q+1.
        public readonly Lazy<bool> Quarters;

        // Two ORCL quotes of the quote role (ProcessSBMessageWR), copied into the day records.
        public readonly Lazy<bool> DayRecords = new Lazy<bool>(() =>
        {
            var quoteRole = new ProcessSBMessageWR.ManageStorage();
            quoteRole.InsertPriceChangeData(new Dictionary<string, string> { ["Symbol"] = "ORCL", ["Time"] = "9:05am", ["CurrentValue"] = "37.52", ["Change"] = "-0.38", ["Date"] = "1/6/2014", ["PrevValue"] = "37.90", ["Volumn"] = "4100" }, 1);
            quoteRole.InsertPriceChangeData(new Dictionary<string, string> { ["Symbol"] = "ORCL", ["Time"] = "9:06am", ["CurrentValue"] = "37.60", ["Change"] = "-0.30", ["Date"] = "1/6/2014", ["PrevValue"] = "37.90", ["Volumn"] = "5200" }, 2);
            new ManageStorage().InsertDayRecordTable();
            return true;
        });

        public RoleTables()
        {
            foreach (string name in new[] { "DetailsStockRecord", "CompanyStockRecord", "StockHistoryRecord", "QuarterPrice", "PriceChangeRecord", "DayPriceChangeRecord" })
                Client.GetTableReference(name).CreateIfNotExists();
            Quarters = new Lazy<bool>(() =>
            {
                CloudTable history = Client.GetTableReference("StockHistoryRecord");
                foreach (string symbol in Symbols)
                {
                    var batch = new TableBatchOperation();
                    for (int m = 0; m < 24; m++)
                    {
                        DateTime date = DateTime.Now.AddMonths(-m).AddDays(-1);
                        batch.InsertOrReplace(new StockHistoryRecordEntity(symbol, "q" + m, date.Year.ToString()) { Date = date, Close = m });
                    }
                    history.ExecuteBatch(batch);
                }
                new ManageStorage().InsertQuarterData();
                return true;
            });
        }

        public List<DynamicTableEntity> Rows(string table, string partition) =>
            Client.GetTableReference(table).ExecuteQuery(new TableQuery<DynamicTableEntity>().Where(
                TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, partition))).ToList();

        public DynamicTableEntity Row(string table, string partition, string row) => Rows(table, partition).Single(e => e.RowKey == row);
    }

    [CollectionDefinition("Data role")]
    public class DataRoleCollection : ICollectionFixture<RoleTables> { }

    // One cycle of the data role (DataWorkerRole) fills its tables from the quote service (stubs/yql).
    [Collection("Data role")]
    public class DataRoleTests
    {
        private static readonly string[] Years = { "2009", "2010", "2011", "2012", "2013" };
        private readonly RoleTables _tables;

        public DataRoleTests(RoleTables tables) => _tables = tables;

        [Fact]
        public void CompanyDetailsAreStoredPerExchange()
        {
            _ = _tables.Details.Value;

            Assert.Equal(8, _tables.Rows("DetailsStockRecord", "NasdaqNM").Count);
            DynamicTableEntity ibm = _tables.Row("DetailsStockRecord", "NYSE", "IBM");
            Assert.Equal("International Business Machines", ibm["Name"].StringValue);
            Assert.Equal(("184.00", "16.67", "18.76"), (ibm["Price"].StringValue, ibm["EpsEstimateCurrentYear"].StringValue, ibm["EpsEstimateNextYear"].StringValue));
        }

        [Fact]
        public void CompaniesAreStoredPerExchange()
        {
            _ = _tables.Companies.Value;

            Assert.Equal(5, _tables.Rows("CompanyStockRecord", "NYSE").Count);
            DynamicTableEntity aapl = _tables.Row("CompanyStockRecord", "NasdaqNM", "AAPL");
            Assert.Equal(("-5.01%", "2.38%"), (aapl["PercentChangeFromYearHigh"].StringValue, aapl["DivYieldPercent"].StringValue));
        }

        [Fact]
        public void HistoryIsStoredForEverySymbolAndYear()
        {
            _ = _tables.History.Value;

            foreach (string symbol in RoleTables.Symbols)
                Assert.Equal(Years, _tables.Rows("StockHistoryRecord", symbol).Select(e => e["Year"].StringValue).Where(Years.Contains).Distinct().OrderBy(y => y));
        }

        [Fact]
        public void QuarterPricesAverageTheLast24Months()
        {
            _ = _tables.Quarters.Value;

            DynamicTableEntity msft = _tables.Row("QuarterPrice", "NasdaqNM", "MSFT");
            Assert.Equal(new[] { "1", "4", "7", "10", "13", "16", "19", "22" },
                new[] { "LastQ", "SecondLastQ", "ThirdLastQ", "ForthLastQ", "FifthLastQ", "SixthLastQ", "SeventhLastQ", "EighthLastQ" }.Select(q => msft[q].StringValue));
        }

        [Fact]
        public void DayRecordsCopyTheQuotesOfTheDay()
        {
            _ = _tables.DayRecords.Value;

            DynamicTableEntity second = _tables.Row("DayPriceChangeRecord", "ORCL", "9:06am");
            Assert.Equal(("37.60", 2, "1/6/2014"), (second["Price"].StringValue, second["Counter"].Int32Value.Value, second["Date"].StringValue));
            Assert.Equal("37.52", _tables.Row("DayPriceChangeRecord", "ORCL", "9:05am")["Price"].StringValue);
        }

        // The rules those inserts rest on.

        [Fact]
        public void QuarterWithoutHistoryIsLeftOut()
        {
            _ = _tables.Quarters.Value;
            // DELL without its last three months of history: its last quarter has no rows.
            foreach (string row in new[] { "q0", "q1", "q2" })
                _tables.Client.GetTableReference("StockHistoryRecord").Execute(TableOperation.Delete(new DynamicTableEntity("DELL", row) { ETag = "*" }));

            new ManageStorage().InsertQuarterData();

            DynamicTableEntity dell = _tables.Row("QuarterPrice", "NasdaqNM", "DELL");
            Assert.Equal((false, "4"), (dell.Properties.ContainsKey("LastQ"), dell["SecondLastQ"].StringValue));
        }

        [Fact]
        public void SymbolMissingFromTheAnswerLeavesTheOthersFilled()
        {
            var companies = new List<CompanyEntity> { new CompanyEntity("NasdaqNM", "ZZZZ"), new CompanyEntity("NasdaqNM", "MSFT") };
            new YahooStockEngineCD().FetchCompany(companies);
            Assert.Equal(new[] { null, "Microsoft Corporation" }, companies.Select(c => c.Name));
        }

        [Fact]
        public async Task RejectedSymbolIsThrownNotRetried()
        {
            // The '&' cuts the query short, so the service answers 400 Bad Request, and will every time.
            var engine = new YahooStockEngineCD();
            foreach (Action fetch in new Action[] { () => engine.FetchCompanyDetails(new CompanyDetailsEntity("NYSE", "AT&T")),
                () => engine.FetchCompany(new List<CompanyEntity> { new CompanyEntity("NYSE", "AT&T") }), () => new YahooStockEngineSR().FetchYear("AT&T", "2013", 0) })
                await Assert.ThrowsAsync<HttpRequestException>(() => Task.Run(fetch).WaitAsync(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void YearLongerThanABatchIsStoredWholeWithKeysCountingOnAcrossYears()
        {
            _ = _tables.History.Value;

            // 2013 is fetched first: its 110 rows (a batch of 99, then the remaining 11) take keys 0..109,
            // the 10 rows of 2012..2009 go on from 110.
            List<DynamicTableEntity> rows = _tables.Rows("StockHistoryRecord", "AAPL").Where(e => Years.Contains(e["Year"].StringValue)).ToList();
            Assert.Equal(Enumerable.Range(0, 110), rows.Where(e => e["Year"].StringValue == "2013").Select(e => int.Parse(e.RowKey)).OrderBy(k => k));
            Assert.Equal(Enumerable.Range(110, 10), rows.Where(e => e["Year"].StringValue != "2013").Select(e => int.Parse(e.RowKey)).OrderBy(k => k));
        }

        [Fact]
        public void DayRecordsAreWrittenInCounterOrder()
        {
            // Two quotes of one time under other row keys: row-key order reads counter 2 first, counter order
            // writes it last, so its price is what the day record keeps.
            CloudTable current = _tables.Client.GetTableReference("PriceChangeRecord");
            foreach (var (key, counter, price) in new[] { ("11:11am-1", 2, "85.20"), ("11:11am-2", 1, "84.90") })
                current.Execute(TableOperation.InsertOrReplace(new DynamicTableEntity("SAP", key) { Properties = {
                    ["Symbol"] = new EntityProperty("SAP"), ["Time"] = new EntityProperty("11:11am"), ["Date"] = new EntityProperty("1/6/2014"),
                    ["CurrentValue"] = new EntityProperty(price), ["Counter"] = new EntityProperty(counter) } }));

            new ManageStorage().InsertDayRecordTable();

            DynamicTableEntity day = _tables.Row("DayPriceChangeRecord", "SAP", "11:11am");
            Assert.Equal((2, "85.20"), (day["Counter"].Int32Value.Value, day["Price"].StringValue));
        }
    }
}
