using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Xml;
using System.Xml.Linq;
using System.Threading;

namespace ProcessSBMessageWR
{
    public class YahooCurrentStockData
    {
        /// <summary>
        /// The symbol is substituted at {0}; columns come back as symbol, price, date, time,
        /// change, col1, high, low, col2.
        /// </summary>
        private const string _baseUrl = "http://query.yahooapis.com/v1/public/yql?q=select%20*%20from%20csv%20where%20url%3D'http%3A%2F%2Fdownload.finance.yahoo.com%2Fd%2Fquotes.csv%3Fs%3D{0}%26f%3Dsl1d1t1c1ohgv%26e%3D.csv'%20and%20columns%3D'symbol%2Cprice%2Cdate%2Ctime%2Cchange%2Ccol1%2Chigh%2Clow%2Ccol2'&diagnostics=true";
        private static readonly object LockObj = new object();

        public static Dictionary<string, string> Fetch(string symbol)
        {
            // Only one fetch runs at a time across all callers.
            lock (LockObj)
            {
                // Construct request URL from parameters
                string yahooUrl = string.Format(_baseUrl, symbol);

                // Need loop here as occasionally empty doc was returned
                while (true)
                {
                    // All those Thread.Sleep() apparently keep Yahoo from blocking us
                    Thread.Sleep(1000);

                    // An empty result or a network failure (no answer) is retried, so a symbol
                    // that never returns data blocks forever; a rejected request, bad XML or a
                    // missing element is thrown.
                    try
                    {
                        XDocument xdoc;
                        // Rejects DTDs in the downloaded XML.
                        var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };
                        using (var reader = XmlReader.Create(yahooUrl, settings))
                            xdoc = XDocument.Load(reader);

                        if (xdoc.Root.Element("results").Nodes().Count() > 0)
                            return Parse(xdoc, symbol);
                    }
                    catch (HttpRequestException e) when (e.StatusCode == null)
                    {
                        // Ignore
                    }
                }
            }
        }

        /// <summary>
        /// Only the first row is read. Empty fields become "0.0"; a missing element throws, which
        /// Fetch passes on.
        /// </summary>
        private static Dictionary<string, string> Parse(XDocument doc, string symbol)
        {
            // break down the returned XML document
            var results = doc.Root.Element("results");
            var row = results.Elements("row").First();
            Dictionary<string, string> quoteData = new Dictionary<string, string>();
            quoteData.Add("Symbol", symbol);
            quoteData.Add("CurrentValue", row.Element("price").Value == string.Empty ? "0.0" : row.Element("price").Value);
            quoteData.Add("Date", row.Element("date").Value);
            quoteData.Add("Time", row.Element("time").Value);
            quoteData.Add("Change", row.Element("change").Value == string.Empty ? "0.0" : row.Element("change").Value);
            quoteData.Add("PrevValue", row.Element("col1").Value == string.Empty ? "0.0" : row.Element("col1").Value);
            // Must run after CurrentValue and PrevValue are added, since it reads them back.
            quoteData.Add("ChangePercent", CalculatePercent(quoteData["CurrentValue"], quoteData["PrevValue"]));
            quoteData.Add("Volumn", row.Element("col2").Value == string.Empty ? "0.0" : row.Element("col2").Value);

            return quoteData;
        }

        /// <summary>
        /// Returns the percentage as an invariant-culture string, or "0.0" on empty or unparsable
        /// input.
        /// </summary>
        private static string CalculatePercent(string currentVal, string prevVal)
        {
            if (string.IsNullOrEmpty(currentVal) || string.IsNullOrEmpty(prevVal))
                return "0.0";
            double curr, prev;
            if (double.TryParse(currentVal, out curr) && double.TryParse(prevVal, out prev))
            {
                // prev 100, curr 110 gives 10. prev of 0 yields infinity or NaN, not an error.
                var changeP = ((curr - prev)/prev) * 100;
                return changeP.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return "0.0";
        }

    }
}
