/*
 * Represents one company's quote and valuation figures as an Azure Table Storage entity that also
 * tells WPF bindings when a value changes. Every figure is kept as a string, so no parsing or
 * formatting happens here. Each setter stores a new value only when it differs from the old one,
 * then raises PropertyChanged with the property's name through Notify. The two-argument
 * constructor ties the table keys to the exchange and symbol.
 */
using System.ComponentModel;
using Microsoft.WindowsAzure.Storage.Table;

namespace GARVILIX.Infrastructure.Model.Company
{
    public class CompanyModel : TableEntity, INotifyPropertyChanged
    {
        /// <summary>
        /// Current price, change and change percent start as "0.0" so a new company shows zero
        /// figures; every other field starts as null.
        /// </summary>
        private string _name, _symbol, _currentPrice = "0.0", _change = "0.0", _changePercent = "0.0"
            , _marketCap, _peRatio, _divYieldPercent, _fiftyTwowPriceChangePercent, _percentChangeFromYearHigh,
            _percentChangeFromYearLow, _pegRatio, _percentChangeFromFiftyDayMovingAverage,
            _percentChangeFromTwoHundredDayMovingAverage, _stockExchange;

        /// <summary>
        /// PartitionKey becomes the exchange and RowKey the symbol, so there is one row per symbol
        /// within an exchange, and saving another model with the same pair addresses the same row.
        /// </summary>
        public CompanyModel(string stockExchange, string symbol)
        {
            StockExchange = stockExchange;
            Symbol = symbol;
            //partition Key
            PartitionKey = StockExchange;
            //row key
            RowKey = Symbol;
        }
        /// <summary>
        /// Leaves PartitionKey and RowKey unset; table storage uses a parameterless constructor to
        /// materialize entities from query results, then fills in the keys and properties.
        /// </summary>
        public CompanyModel()
        {

        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Nothing is raised when no handler is attached; the name passed must match the property's
        /// spelling for a binding to refresh.
        /// </summary>
        protected void Notify(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public string Name
        {
            get { return _name; }
            set
            {
                // Strings are compared by value, so assigning an equal string raises no
                // notification, while going from null to a value does.
                if (_name != value)
                {
                    _name = value;
                    Notify("Name");
                }
            }
        }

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

        /// <summary>
        /// Public string properties with a getter and setter, like this one, are written as table
        /// columns by TableEntity's reflection-based serialization.
        /// </summary>
        public string MarketCap
        {
            get { return _marketCap; }
            set
            {
                if (_marketCap != value)
                {
                    _marketCap = value;
                    Notify("MarketCap");
                }
            }
        }

        public string PERatio
        {
            get { return _peRatio; }
            set
            {
                if (_peRatio != value)
                {
                    _peRatio = value;
                    Notify("PERatio");
                }
            }
        }

        public string DivYieldPercent
        {
            get { return _divYieldPercent; }
            set
            {
                if (_divYieldPercent != value)
                {
                    _divYieldPercent = value;
                    Notify("DivYieldPercent");
                }
            }
        }

        /// <summary>
        /// The notified name "FiftyTwowPriceChangePercent" matches the property name exactly;
        /// renaming one without the other silences bindings on it.
        /// </summary>
        public string FiftyTwowPriceChangePercent
        {
            get { return _fiftyTwowPriceChangePercent; }
            set
            {
                if (_fiftyTwowPriceChangePercent != value)
                {
                    _fiftyTwowPriceChangePercent = value;
                    Notify("FiftyTwowPriceChangePercent");
                }
            }
        }

        /// <summary>
        /// Reading this before any assignment returns "0.0", not null, unlike MarketCap or PERatio.
        /// </summary>
        public string CurrentPrice
        {
            get { return _currentPrice; }
            set
            {
                if (_currentPrice != value)
                {
                    _currentPrice = value;
                    Notify("CurrentPrice");
                }
            }
        }

        public string Change
        {
            get { return _change; }
            set
            {
                if (_change != value)
                {
                    _change = value;
                    Notify("Change");
                }
            }
        }

        public string ChangePercent
        {
            get { return _changePercent; }
            set
            {
                if (_changePercent != value)
                {
                    _changePercent = value;
                    Notify("ChangePercent");
                }
            }
        }

        public string PercentChangeFromYearHigh
        {
            get { return _percentChangeFromYearHigh; }
            set
            {
                if (_percentChangeFromYearHigh != value)
                {
                    _percentChangeFromYearHigh = value;
                    Notify("PercentChangeFromYearHigh");
                }
            }
        }

        public string PercentChangeFromYearLow
        {
            get { return _percentChangeFromYearLow; }
            set
            {
                if (_percentChangeFromYearLow != value)
                {
                    _percentChangeFromYearLow = value;
                    Notify("PercentChangeFromYearLow");
                }
            }
        }

        public string PegRatio
        {
            get { return _pegRatio; }
            set
            {
                if (_pegRatio != value)
                {
                    _pegRatio = value;
                    Notify("PegRatio");
                }
            }
        }

        public string PercentChangeFromFiftyDayMovingAverage
        {
            get { return _percentChangeFromFiftyDayMovingAverage; }
            set
            {
                if (_percentChangeFromFiftyDayMovingAverage != value)
                {
                    _percentChangeFromFiftyDayMovingAverage = value;
                    Notify("PercentChangeFromFiftyDayMovingAverage");
                }
            }
        }

        public string PercentChangeFromTwoHundredDayMovingAverage
        {
            get { return _percentChangeFromTwoHundredDayMovingAverage; }
            set
            {
                if (_percentChangeFromTwoHundredDayMovingAverage != value)
                {
                    _percentChangeFromTwoHundredDayMovingAverage = value;
                    Notify("PercentChangeFromTwoHundredDayMovingAverage");
                }
            }
        }

        /// <summary>
        /// Changing StockExchange or Symbol after construction does not touch PartitionKey or
        /// RowKey, so the stored row keeps its original keys.
        /// </summary>
        public string StockExchange
        {
            get { return _stockExchange; }
            set
            {
                if (_stockExchange != value)
                {
                    _stockExchange = value;
                    Notify("StockExchange");
                }
            }
        }
    }
}
