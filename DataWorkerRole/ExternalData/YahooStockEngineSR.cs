/*
 * Downloads one year of daily price rows for a stock symbol through a YQL query over a CSV source
 * and turns them into history entities. FetchYear builds the query URL and polls until a non-empty
 * answer loads. ParseYear then maps each dated row to an entity keyed by a running counter and
 * returns the list sorted by date.
 */
using System;
using System.Collections.Generic;
using DataWorkerRole.Entities;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace DataWorkerRole.ExternalData
{
    public class YahooStockEngineSR
    {
        /// <summary>
        /// Placeholder {0} takes the symbol and {1} the year. The `Date like '{1}%'` filter keeps
        /// rows whose date text starts with the year string.
        /// </summary>
        private const string _yearRecordUrl = @"http://query.yahooapis.com/v1/public/yql?q=select%20*%20from%20csv%20where%20url%3D'http%3A%2F%2Fichart.finance.yahoo.com%2Ftable.csv%3Fs%3D{0}'%20and%20columns%3D'Date%2COpen%2CHigh%2CLow%2CClose%2CVolume%2CAdjClose'%20and%20Date%20like%20'{1}%25'%20&diagnostics=true";

        public List<StockHistoryRecordEntity> FetchYear(string symbol,string year, int startKeyCount)
        {
            string url = string.Format(_yearRecordUrl, symbol, year);
            XDocument document;
            // The loop exits only once a load succeeds and the results element has child nodes.
            // An empty result or a network failure (no answer) triggers another attempt, with no
            // limit on retries; a rejected request or an unreadable answer is thrown.
            while (true)
            {
                // The pause runs before every attempt, including the first, so retries are spaced
                // at least 100 ms apart.
                Thread.Sleep(100);
                try
                {
                    document = XDocument.Load(url);
                    if (document.Root.Element("results").Nodes().Count() == 0)
                        continue;
                }
                catch (HttpRequestException e) when (e.StatusCode == null)
                {
                    continue;
                }
                break;
            }
            return ParseYear(symbol, year, startKeyCount, document);
        }

        private List<StockHistoryRecordEntity> ParseYear(string symbol,string year,int startKeyCount, XDocument doc)
        {
            var results = doc.Root.Element("results");

            var records = new List<StockHistoryRecordEntity>();


            foreach (var elem in results.Elements("row"))
            {
                // Rows with an empty date are skipped and use up no key number.
                if(!string.IsNullOrEmpty(elem.Element("Date").Value))
                {
                    // Keys are given in feed order, before sorting. With startKeyCount 10 and
                    // three rows, the keys are "10", "11" and "12", but they need not rise with
                    // date once the list is sorted.
                    records.Add(new StockHistoryRecordEntity(symbol, startKeyCount.ToString(), year)
                    {
                        Open = GetDouble(elem.Element("Open").Value),
                        High = GetDouble(elem.Element("High").Value),
                        Low = GetDouble(elem.Element("Low").Value),
                        Close = GetDouble(elem.Element("Close").Value),
                        Volume = GetDouble(elem.Element("Volume").Value),
                        AdjClose = GetDouble(elem.Element("AdjClose").Value),
                        Date = GetDateTime(elem.Element("Date").Value),
                    });
                    startKeyCount++;
                }
            }
            return records.OrderBy(e => e.Date).ToList();
        }
        /// <summary>
        /// Empty or unparseable text yields the current local time. TryParse reads the text using
        /// the current culture.
        /// </summary>
        private static DateTime GetDateTime(string input)
        {
            if (string.IsNullOrEmpty(input))
                return DateTime.Now;
            DateTime date;
            if (DateTime.TryParse(input, out date))
                return date;
            return DateTime.Now;
        }
        /// <summary>
        /// Empty or unparseable text yields 0.0, so a bad field is indistinguishable from a real
        /// zero.
        /// </summary>
        private static double GetDouble(string input)
        {
            if (string.IsNullOrEmpty(input))
                return 0.0;
            double val;
            return double.TryParse(input, out val) ? val : 0.0;
        }
    }
}
