/*
 * Downloads an RSS headline feed for a stock symbol and turns each item into a NewsFeedModel.
 * FetchNews fills in the query URL and loads the XML, then Parse reads the item children of the
 * root's results element. The description text is split in two: the publisher comes from the part
 * inside the brackets and the message from the text after the first ']'. A pubDate that is missing
 * or can't be parsed falls back to the current local time.
 */
namespace GARVILIX.Modules.NewsFeed.Util
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;

    using GARVILIX.Infrastructure.Model.News;

    #endregion

    /// <summary>
    ///     class for collecting news from Yahoo for news feed.
    /// </summary>
    public class YahooNewsData
    {
        #region Constants

        /// <summary>
        /// The single {0} placeholder takes the symbol after escaping.
        /// </summary>
        private const string _newsUrl = "http://query.yahooapis.com/v1/public/yql?q=select%20*%20from%20rss%20where%20url%3D'http%3A%2F%2Ffinance.yahoo.com%2Frss%2Fheadline%3Fs%3D{0}'&diagnostics=true";

        #endregion

        #region Public Methods

        public static List<NewsFeedModel> FetchNews(string symbol)
        {
            // Escaping stops characters such as '&' or spaces in the symbol from breaking the
            // query string, and a null symbol becomes an empty string.
            string url = string.Format(_newsUrl, Uri.EscapeDataString(symbol ?? string.Empty));
            // Ignoring DTDs and clearing the resolver stops the reader from processing a DTD or
            // loading external resources that the document refers to.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XDocument doc;
            using (XmlReader reader = XmlReader.Create(url, settings))
            {
                doc = XDocument.Load(reader);
            }

            return Parse(doc, symbol);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the document has no root and a list (possibly empty) otherwise. Every
        /// item gets the requested symbol and the fixed industry "Unknown".
        /// </summary>
        private static List<NewsFeedModel> Parse(XDocument doc, string symbol)
        {
            if (doc.Root != null)
            {
                XElement results = doc.Root.Element("results");
                List<NewsFeedModel> news = new List<NewsFeedModel>();
                foreach (var item in results.Elements("item"))
                {
                    news.Add(new NewsFeedModel
                    {
                        Title = item.Element("title").Value, 
                        Message = GetDescription(item.Element("description").Value), 
                        DetailUrl = item.Element("link").Value, 
                        Date = GetDateTime(item.Element("pubDate").Value), 
                        PublisherName = GetPublisherName(item.Element("description").Value), 
                        Industry = "Unknown", 
                        Guid = item.Element("guid").Value, 
                        Symbol = symbol, 
                    });
                }

                return news;
            }

            return null;
        }

        /// <summary>
        /// TryParse uses the current culture. A null or unparseable input yields DateTime.Now, so
        /// every item still gets a date.
        /// </summary>
        private static DateTime GetDateTime(string input)
        {
            if (input == null)
            {
                return DateTime.Now;
            }

            DateTime time;
            if (DateTime.TryParse(input, out time))
            {
                return time; 
            }

            return DateTime.Now;
        }

        private static string GetDescription(string descriptionString)
        {
            // Keeps the text after the first ']', so "[at X] Body" gives " Body". With no ']',
            // IndexOf returns -1, the start becomes 0 and the whole string is returned.
            return string.IsNullOrEmpty(descriptionString) ? string.Empty : descriptionString.Substring(descriptionString.IndexOf(']') + 1, descriptionString.Length - (descriptionString.IndexOf(']') + 1));
        }

        private static string GetPublisherName(string descriptionString)
        {
            if (string.IsNullOrEmpty(descriptionString)) return string.Empty;
            // For "[at MarketWatch] text", start is 1 and end is 15, so the substring is "at
            // MarketWatch". With no '[' the start is 0, and with no ']' end is -1, which is less
            // than start, so the result is empty.
            int start = descriptionString.IndexOf('[') + 1;
            int end = descriptionString.LastIndexOf(']');
            if (end < start) return string.Empty;
            string result = descriptionString.Substring(start, end - start);
            // "at" is removed only as a whole word: "at MarketWatch" becomes "MarketWatch".
            return Regex.Replace(result, @"\bat\b\s*", string.Empty);
        }

        #endregion
    }
}
