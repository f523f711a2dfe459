/*
 * Defines an Azure Table row for one historical trading record of a symbol, with prices and volume
 * as doubles and the trading day as a DateTime. Rows are partitioned by symbol and keyed by a
 * caller-supplied counter string rather than by the date.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace StockRightMaintain.Entities
{
    public class StockHistoryRecordEntity : TableEntity
    {
        private string _symbol;
        private DateTime _date;
        private string _year;
        private double _open;
        private double _high;
        private double _low;
        private double _close;
        private double _volume;
        private double _adjClose;

        public StockHistoryRecordEntity()
        { }

        public StockHistoryRecordEntity(string symbol,string counter, string year)
        {
            Symbol = symbol;
            Year = year;

            PartitionKey = symbol;
            // RowKey is a string, so counters sort as text: "10" comes before "9" unless the
            // caller pads them.
            RowKey = counter;
            // An ETag of "*" makes replace, merge and delete operations skip the concurrency check
            // and overwrite whatever row is stored.
            ETag = "*";
        }

        public string Symbol { get => _symbol; set => _symbol = value; }
        public DateTime Date { get => _date; set => _date = value; }
        public string Year { get => _year; set => _year = value; }
        public double Open { get => _open; set => _open = value; }
        public double High { get => _high; set => _high = value; }
        public double Low { get => _low; set => _low = value; }
        public double Close { get => _close; set => _close = value; }
        public double Volume { get => _volume; set => _volume = value; }
        public double AdjClose { get => _adjClose; set => _adjClose = value; }
    }
}
