/*
 * Represents one price record for a symbol as an Azure Table Storage entity that notifies WPF
 * bindings of changes. Prices and volume are doubles, the date is a DateTime, and Year and Price
 * are strings. The three-argument constructor keys each record by symbol and a caller-supplied
 * counter, and setters raise PropertyChanged only when the value actually changes.
 */
using System;
using System.ComponentModel;
using Microsoft.WindowsAzure.Storage.Table;

namespace GARVILIX.Infrastructure.Model.Summary
{
    public class StockHistoryRecordModel : TableEntity, INotifyPropertyChanged
    {
        /// <summary>
        /// Doubles start at 0 and _date at DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _date;
        private double _open, _high, _low, _close, _volume, _adjClose;
        private string _symbol, _year, _price;
        private int _counter;

        public StockHistoryRecordModel()
        {
           
        }
        /// <summary>
        /// PartitionKey is the symbol and RowKey the counter string, so records for one symbol are
        /// told apart only by counter; the Counter property is not set here and stays 0.
        /// </summary>
        public StockHistoryRecordModel(string symbol, string counter, string year)
        {
            Symbol = symbol;
            Year = year;
            //partition Key
            PartitionKey = symbol;
            //row key
            RowKey = counter;

            // An ETag of "*" makes table replace, merge and delete operations on this entity
            // unconditional, overwriting whatever version is stored.
            ETag = "*";
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void Notify(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public string Symbol
        {
            get { return _symbol; }
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    Notify("Symbol");
                }
            }
        }

        public double Close
        {
            get { return _close; }
            set
            {
                // Any nonzero difference counts as a change, so even 10.0 to 10.0000001 notifies.
                // If either value is NaN, the difference is NaN, the test is false, and the
                // assignment is skipped, so a NaN is never stored through this setter.
                if (Math.Abs(_close - value) > 0)
                {
                    _close = value;
                    Notify("Close");
                }
            }
        }

        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    Notify("Date");
                }
            }
        }

        public double Open
        {
            get { return _open; }
            set
            {
                if (Math.Abs(_open - value) > 0)
                {
                    _open = value;
                    Notify("Open");
                }
            }
        }

        public double High
        {
            get { return _high; }
            set
            {
                if (Math.Abs(_high - value) > 0)
                {
                    _high = value;
                    Notify("High");
                }
            }
        }

        public double Low
        {
            get { return _low; }
            set
            {
                if (Math.Abs(_low - value) > 0)
                {
                    _low = value;
                    Notify("Low");
                }
            }
        }

        public double Volume
        {
            get { return _volume; }
            set
            {
                if (Math.Abs(_volume - value) > 0)
                {
                    _volume = value;
                    Notify("Volume");
                }
            }
        }

        public double AdjClose
        {
            get { return _adjClose; }
            set
            {
                if (Math.Abs(_adjClose - value)>0)
                {
                    _adjClose = value;
                    Notify("AdjClose");
                }
            }
        }

        public string Year
        {
            get { return _year; }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    Notify("Year");
                }
            }
        }

        public string Price
        {
            get { return _price; }
            set
            {
                if (_price != value)
                {
                    _price = value;
                    Notify("Price");
                }
            }
        }

        /// <summary>
        /// Counter is independent of RowKey; setting it does not re-key the entity.
        /// </summary>
        public int Counter
        {
            get { return _counter; }
            set
            {
                if ( _counter != value)
                {
                    _counter = value;
                    Notify("Counter");
                }
            }
        }
    }
}
