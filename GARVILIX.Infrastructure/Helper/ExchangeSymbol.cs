/*
 * Maps a ticker to an exchange name: GetExchange returns "NasdaqNM" only for exact, case-sensitive
 * matches in the Nasdaq list. Every other input, including lowercase "aapl" or null, gets "NYSE".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARVILIX.Infrastructure.Helper
{
    public class ExchangeSymbol
    {
        private static List<string> nasdaqSymbols = new List<string>() { "AAPL", "MSFT", "INTC", "YHOO", "ORCL", "GOOG", "ADBE", "DELL" };
        private static List<string> nyseSymbols = new List<string>() { "IBM", "HPQ", "SNE", "RHT", "SAP" };

        public static string GetExchange(string symbol)
        {
            if (nasdaqSymbols.Contains(symbol))
                return "NasdaqNM";
            else
                return "NYSE";
        }

        /// <summary>
        /// Holds all thirteen tickers from both lists, in alphabetical order.
        /// </summary>
        public static List<string> Symbols = new List<string>() { "AAPL", "ADBE", "DELL", "GOOG", "HPQ", "IBM", "INTC", "MSFT", "ORCL", "RHT", "SAP", "SNE", "YHOO" };
    }
}
