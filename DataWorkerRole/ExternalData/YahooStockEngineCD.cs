using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Xml;
using System.Xml.Linq;
using System.Threading;
using DataWorkerRole.Entities;

namespace DataWorkerRole.ExternalData
{
    /// <summary>
    /// Reads quote data from the public YQL service. Every request is repeated until the answer has
    /// a non-empty results element, so a symbol the service never answers for keeps the call
    /// waiting forever. A request the service rejects, or an answer that cannot be read, is thrown.
    /// </summary>
    public class YahooStockEngineCD
    {
        // to fetch 48 values of stock details using yql query
        private const string _cdUrl =
       "http://query.yahooapis.com/v1/public/yql?q=select%20*%20from%20yahoo.finance.quotes%20where%20symbol%20in%20({0})&env=store%3A%2F%2Fdatatables.org%2Falltableswithkeys";

        // to fetch the last price of a given company
        private const string _priceUrl =
        "http://query.yahooapis.com/v1/public/yql?q=select%20*%20from%20csv%20where%20url%3D'http%3A%2F%2Fdownload.finance.yahoo.com%2Fd%2Fquotes.csv%3Fs%3D{0}%26f%3Dsl1d1t1c1ohgv" +
        "%26e%3D.csv'%20and%20columns%3D'symbol%2Cprice%2Cdate%2Ctime%2Cchange%2Ccol1%2Chigh%2Clow%2Ccol2'&diagnostics=true";

        /* Takes up detailed specifications of a company with a given stock exchange and retutns updated values of the company*/
        public CompanyDetailsEntity FetchCompanyDetails(CompanyDetailsEntity cde)
        {
            // Using the company symbol and url, query the yahoo yql engine
            string url = String.Format(_cdUrl, "%22" + cde.Symbol + "%22");
            // The symbol is put into the URL unquoted, because the CSV source takes it as a bare
            // query parameter.
            string priceUrl = String.Format(_priceUrl, cde.Symbol);

            XDocument doc;
            XDocument priceDoc;

            // Trying because we do not know at what point company details are available
            while (true)
            {
                // The pause paces the repeated requests. Only a network failure (no answer) leads
                // to another try; a rejected request or a parse failure is thrown.
                Thread.Sleep(100);
                try
                {
                    doc = LoadDocument(url);
                    if (doc.Root.Element("results").Nodes().Count() > 0)
                        break;
                }
                catch (HttpRequestException e) when (e.StatusCode == null)
                {
                    // ignored
                }
            }

            // Trying because we do not know at what point the last price is available
            while (true)
            {
                Thread.Sleep(1000);
                try
                {
                    priceDoc = LoadDocument(priceUrl);
                    // An answer can arrive with an empty results element, which counts as not
                    // ready yet and is requested again.
                    if (priceDoc.Root.Element("results").Nodes().Count() > 0)
                        break;
                }
                catch (HttpRequestException e) when (e.StatusCode == null)
                {
                    // ignored
                }
            }

            // Parsing happens only after both documents have been loaded, so the price from the
            // second request is written over the entity after the details.
            ParseCompanyDetails(cde, doc);

            // Obtain the last value as it is not available in previous time of search. update it 

            cde.Price = priceDoc.Root.Element("results").Elements("row").First().Element("price").Value;

            // Return new values
            return cde;
        }


        // actual task where we pull all 48 values from the xml document
        private void ParseCompanyDetails(CompanyDetailsEntity cde, XDocument doc)
        {
            // These checks can never fail after FetchCompanyDetails has waited for results, but
            // they keep the method safe for other callers.
            if (doc.Root == null) return;
            XElement results = doc.Root.Element("results");
            if (results == null) return;

            // since we are fetching one company at time, take first object of the document as only one company is being queried
            XElement quote = results.Elements("quote").First(w => w.Attribute("symbol").Value == cde.Symbol);

            // Elements of the xml document are parsed to populate an object of type CompanyDetailsEntity
            // CompanyDetailsEntity object of type cde is updated in place

            cde.Name = quote.Element("Name").Value;
            cde.Change = quote.Element("Change").Value;
            cde.ChangePercent = quote.Element("ChangeinPercent").Value;

            cde.DailyLow = quote.Element("DaysLow").Value;
            cde.DailyHigh = quote.Element("DaysHigh").Value;
            cde.YearlyLow = quote.Element("YearLow").Value;
            cde.YearlyHigh = quote.Element("YearHigh").Value;

            cde.Ask = quote.Element("Ask").Value;
            cde.Bid = quote.Element("Bid").Value;

            cde.FiftydayMovingAverage = quote.Element("FiftydayMovingAverage").Value;
            cde.BookValue = quote.Element("BookValue").Value;
            cde.DividendShare = quote.Element("DividendShare").Value;

            cde.ChangeFromYearLow = quote.Element("ChangeFromYearLow").Value;
            cde.ChangeFromYearHigh = quote.Element("ChangeFromYearHigh").Value;
            cde.TwoHunderedDayMovingAverage = quote.Element("TwoHundreddayMovingAverage").Value;
            cde.ChangeFromTwoHundredDayMovingAverage = quote.Element("ChangeFromTwoHundreddayMovingAverage").Value;

            cde.Open = quote.Element("Open").Value;
            cde.PriceSales = quote.Element("PriceSales").Value;
            cde.PriceBook = quote.Element("PriceBook").Value;
            cde.ExDividendDate = quote.Element("ExDividendDate").Value;
            cde.DividendPayDate = quote.Element("DividendPayDate").Value;
            cde.EpsEstimateCurrentYear = quote.Element("EPSEstimateCurrentYear").Value;
            cde.EpsEstimateNextYear = quote.Element("EPSEstimateNextYear").Value;
            cde.ShortRatio = quote.Element("ShortRatio").Value;
            cde.OneYearPriceTarget = quote.Element("OneyrTargetPrice").Value;
            cde.Volume = quote.Element("Volume").Value;
            cde.StockExchange = quote.Element("StockExchange").Value;
            // This value is the local date of the worker, not a value taken from the service.
            cde.LastUpdated = DateTime.Now.ToShortDateString();
            cde.PreviousClose = quote.Element("PreviousClose").Value;
            cde.LastTradePrice = quote.Element("LastTradePriceOnly").Value;
            cde.LastTradedTime = quote.Element("LastTradeTime").Value;
            cde.LastTradedDate = quote.Element("LastTradeDate").Value;
            cde.AverageDailyVolume = quote.Element("AverageDailyVolume").Value;
        }



        /* Get a given list of companies along with their stock exchange and return enities with well defined values for a set of specifications*/
        public void FetchCompany(List<CompanyEntity> quotes)
        {

            // Symbols are quoted as %22 and joined with an encoded comma, so the request reads
            // like in("AAPL","MSFT"). For example, two symbols become %22AAPL%22%2C%22MSFT%22.
            string url = string.Join("%2C",
                quotes.Select(w => "%22" + w.Symbol + "%22").ToArray());        // convert the symbols into yql readable format to retvice symbols in bulk

            XDocument doc;
            
            // Invoke the Yahoo Finance Query Language service here
            while(true)
            {
                try
                {
                    // This loop has no pause, so failed requests are sent again straight away.
                    doc = LoadDocument(string.Format(_cdUrl, url));
                    if (doc.Root.Element("results").Nodes().Count() > 0)
                        break;
                }

                catch (HttpRequestException e) when (e.StatusCode == null)
                {
                    // ignored
                }
            }

            ParseCompany(quotes, doc);
        }

        // post yql query, we obtain an xml file with all information attached
        private void ParseCompany(IEnumerable<CompanyEntity> quotes, XDocument doc)
        {
            if (doc.Root == null) return;
            XElement results = doc.Root.Element("results");     // since all results are connected under a XElement result
            if (results == null) return;

            foreach (CompanyEntity quote in quotes)
            {
                // A requested symbol missing from the answer is left unfilled (Name stays null),
                // and the next companies are still filled.
                XElement quoteElement = results.Elements("quote").FirstOrDefault(w => w.Attribute("symbol").Value == quote.Symbol); // pick up objects only for matching symbol which specially
                                                                                                                    // should be 1
                if (quoteElement == null) continue;
                
                // collect information from xml file and populate the  entities -> quote
                quote.Name = quoteElement.Element("Name").Value;
                quote.MarketCap = quoteElement.Element("MarketCapitalization").Value;
                quote.PERatio = quoteElement.Element("PERatio").Value;

                quote.DivYieldPercent = quoteElement.Element("DividendYield").Value;
                // The 52-week change field is taken from the same element as
                // PercentChangeFromYearLow.
                quote.FiftyTwowPriceChangePercent = quoteElement.Element("PercentChangeFromYearLow").Value;
                // The element name here must match the answer exactly, or Element returns null and
                // reading Value throws.
                quote.PercentChangeFromYearHigh = quoteElement.Element("PercebtChangeFromYearHigh").Value;
                quote.PercentChangeFromYearLow = quoteElement.Element("PercentChangeFromYearLow").Value;
                quote.PercentChangeFromFiftyDayMovingAverage = quoteElement.Element("PercentChangeFromFiftydayMovingAverage").Value;
                quote.StockExchange = quoteElement.Element("StockExchange").Value;
                quote.PercentChangeFromTwoHundredDayMovingAverage = quoteElement.Element("PercentChangeFromTwoHundreddayMovingAverage").Value;
                quote.PegRatio = quoteElement.Element("PEGRatio").Value;
            }
        }

        // loads the xml answer of the query without processing any document type definition
        private static XDocument LoadDocument(string url)
        {
            // Document type definitions are ignored, so a DOCTYPE in the answer neither stops the
            // load nor fetches anything external.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
            using (XmlReader reader = XmlReader.Create(url, settings))
            {
                return XDocument.Load(reader);
            }
        }
    }
}
