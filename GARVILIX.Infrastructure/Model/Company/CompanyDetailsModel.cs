/*
 * Holds one company's quote and fundamentals as a cloud table row that also reports its own
 * changes to WPF bindings. The keyed constructor fixes the row address from exchange and symbol,
 * while the parameterless one lets the table client build instances when it reads rows. Each
 * property setter compares the new text with the stored text and, only on a difference, stores it
 * and calls Notify. Notify raises the private PropertyChangedEvent, which the public
 * PropertyChanged accessors add handlers to and remove them from. Every public property here has a
 * getter and a setter, so the table entity serializer reads and writes each one as a column.
 */
using System.ComponentModel;
using Microsoft.WindowsAzure.Storage.Table;

namespace GARVILIX.Infrastructure.Model.Company
{
    /// <summary>
    /// Entity for a cloud table, keyed by exchange (partition) and symbol (row). Every value is
    /// held as a string, so a cleared or missing figure is null rather than zero.
    /// </summary>
    public class CompanyDetailsModel : TableEntity, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the properties below, all held as text; _fiftydayMovingAverage backs
        /// two of them.
        /// </summary>
        private string _name;
        private string _symbol;        
        private string _change;        
        private string _changePercent;        
        private string _price;        
        private string _dailyLow;        
        private string _dailyHigh;        
        private string _yearlyLow;        
        private string _yearlyHigh;        
        private string _ask;        
        private string _bid;
        private string _bookValue;
        private string _dividendShare;
        private string _changeFromYearLow;        
        private string _changeFromYearHigh;        
        private string _twoHundredDayMovingAverage;        
        private string _changeFromTwoHundredDayMovingAverage;        
        private string _fiftydayMovingAverage;        
        private string _open;        
        private string _priceSales;
        private string _priceBook;

        /// <summary>
        /// These fields keep the text exactly as assigned. Nothing here parses or checks it as a
        /// date or number, so comparison and display both use that raw text.
        /// </summary>
        private string _exdividendDate;
        private string _dividendPayDate;
        private string _epsEstimateCurrentYear;
        private string _epsEstimateNextYear;
        private string _shortRatio;
        private string _oneYearPriceTarget;
        private string _volume;
        private string _stockExchange;
        private string _lastUpdated;
        private string _lastTradedTime;
        private string _previousClose;
        private string _lastTradePrice;
        private string _lastTradedDate;
        private string _averageDailyVolume;

        #region Public Constructors

        /// <summary>
        /// Partition and row keys are copied from the arguments once, here. Setting StockExchange
        /// or Symbol later raises a change notification but leaves the keys unchanged.
        /// </summary>
        public CompanyDetailsModel(string stockExchange, string symbol)
        {
            // Assigning through the properties instead of the fields runs the setters. A new
            // instance has no subscribers yet, so Notify raises nothing at this point.
            StockExchange = stockExchange;
            Symbol = symbol;
            // The keys are read back from the properties just set. For example, ("EX1", "SYM")
            // puts the row in partition "EX1" under row key "SYM".
            PartitionKey = StockExchange;
            RowKey = Symbol;
        }
        /// <summary>
        /// A parameterless constructor is needed so the table client can create instances when it
        /// reads rows back. The keys stay unset until it fills them.
        /// </summary>
        public CompanyDetailsModel()
        {
                   
        }

        #endregion

        #region INotifyPropertyChanged Interface Members
        /// <summary>
        /// Private backing event behind the public PropertyChanged accessors. Notify raises this
        /// field directly.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChangedEvent;

        /// <summary>
        /// Custom accessors send every subscription to PropertyChangedEvent, and Notify raises that
        /// event. The interface event itself keeps no handler list.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Adding null leaves the list as it is, because combining a delegate with null
                // returns the original delegate.
                PropertyChangedEvent += value;
            }
            remove
            {
                // A null handler or an empty subscriber list is skipped, so removing something
                // never added does nothing.
                if (value!=null)
                {
                    if (PropertyChangedEvent!=null)
                    PropertyChangedEvent -= value;
                }
                
            } }
        #endregion

        #region Public Properties

        
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // An equal value, including null to null, raises no notification. This keeps
                // bindings from refreshing on repeated quotes.
                if (_name != value)
                {
                    _name = value;
                    Notify("Name");
                }
            }
        }

        
        public string Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                // Changing Symbol after construction does not move the entity. RowKey keeps the
                // constructor's value, so a later write still addresses the original row.
                if (_symbol != value)
                {
                    _symbol = value;
                    Notify("Symbol");
                }
            }
        }

                
        public string Change
        {
            get
            {
                return _change;
            }
            set
            {
                // The comparison is ordinal and exact, so "1.5" replacing "1.50" counts as a
                // change and notifies, even though the number is the same.
                if (_change != value)
                {
                    _change = value;
                    Notify("Change");
                }
            }
        }

                
        public string ChangePercent
        {
            get
            {
                return _changePercent;
            }
            set
            {
                // The text is stored whole. No trimming, rounding or percent handling happens
                // here, so whatever format the source sends is what bindings show.
                if (_changePercent != value)
                {
                    _changePercent = value;
                    Notify("ChangePercent");
                }
            }
        }

                
        public string Price
        {
            get
            {
                return _price;
            }
            set
            {
                // Case and whitespace count in the comparison: "12.00 " and "12.00" are different
                // values here, so untrimmed input can cause extra notifications.
                if (_price != value)
                {
                    _price = value;
                    Notify("Price");
                }
            }
        }

                
        public string DailyLow
        {
            get
            {
                return _dailyLow;
            }
            set
            {
                // DailyLow is not checked against DailyHigh. The two are stored independently, so
                // a low above the high is kept as given.
                if (_dailyLow != value)
                {
                    _dailyLow = value;
                    Notify("DailyLow");
                }
            }
        }

                
        public string DailyHigh
        {
            get
            {
                return _dailyHigh;
            }
            set
            {
                if (_dailyHigh != value)
                {
                    _dailyHigh = value;
                    Notify("DailyHigh");
                }
            }
        }

                
        public string YearlyLow
        {
            get
            {
                return _yearlyLow;
            }
            set
            {
                if (_yearlyLow != value)
                {
                    // The field is written before Notify, so a handler that reads YearlyLow during
                    // the event gets the new value. Swapping the two lines would give it the old
                    // one.
                    _yearlyLow = value;
                    Notify("YearlyLow");
                }
            }
        }

                
        public string YearlyHigh
        {
            get
            {
                return _yearlyHigh;
            }
            set
            {
                if (_yearlyHigh != value)
                {
                    _yearlyHigh = value;
                    Notify("YearlyHigh");
                }
            }
        }

                
        public string Ask
        {
            get
            {
                return _ask;
            }
            set
            {
                if (_ask != value)
                {
                    _ask = value;
                    Notify("Ask");
                }
            }
        }

                
        public string Bid
        {
            get
            {
                return _bid;
            }
            set
            {
                // Ask and Bid are independent strings. No spread is worked out or checked, and
                // setting one never notifies for the other.
                if (_bid != value)
                {
                    _bid = value;
                    Notify("Bid");
                }
            }
        }
        
                                        
        public string ChangeFromYearLow
        {
            get
            {
                return _changeFromYearLow;
            }
            set
            {
                if (_changeFromYearLow != value)
                {
                    // This value is stored as given, not computed from Price and YearlyLow, so it
                    // can disagree with them when only one of them is updated.
                    _changeFromYearLow = value;
                    Notify("ChangeFromYearLow");
                }
            }
        }
        
                                
        public string ChangeFromYearHigh
        {
            get
            {
                return _changeFromYearHigh;
            }
            set
            {
                if (_changeFromYearHigh != value)
                {
                    _changeFromYearHigh = value;
                    Notify("ChangeFromYearHigh");
                }
            }
        }
        
                        
        /// <summary>
        /// The property name is spelled this way and the notification uses the same spelling. A
        /// binding path has to match it exactly.
        /// </summary>
        public string TwoHunderedDayMovingAverage
        {
            get
            {
                return _twoHundredDayMovingAverage;
            }
            set
            {
                if (_twoHundredDayMovingAverage != value)
                {
                    _twoHundredDayMovingAverage = value;
                    // The property name is also the table column name, so renaming the property
                    // would leave values already saved under this spelling unread.
                    Notify("TwoHunderedDayMovingAverage");
                }
            }
        }
        
                                                
        public string ChangeFromTwoHundredDayMovingAverage
        {
            get
            {
                return _changeFromTwoHundredDayMovingAverage;
            }
            set
            {
                // This property and TwoHunderedDayMovingAverage spell "Hundred" differently, so
                // bindings for the two companion values use two spellings.
                if (_changeFromTwoHundredDayMovingAverage != value)
                {
                    _changeFromTwoHundredDayMovingAverage = value;
                    Notify("ChangeFromTwoHundredDayMovingAverage");
                }
            }
        }
        
                        
        /// <summary>
        /// Shares its backing field with FiftyDayMovingAverage. A change through either name
        /// notifies only under that name, so a binding to the other name is not refreshed.
        /// </summary>
        public string FiftydayMovingAverage
        {
            get
            {
                return _fiftydayMovingAverage;
            }
            set
            {
                if (_fiftydayMovingAverage != value)
                {
                    _fiftydayMovingAverage = value;
                    Notify("FiftydayMovingAverage");
                }
            }
        }

                
        public string Open
        {
            get
            {
                return _open;
            }
            set
            {
                if (_open != value)
                {
                    _open = value;
                    Notify("Open");
                }
            }
        }
        
                
        public string PriceSales
        {
            get
            {
                return _priceSales;
            }
            set
            {
                if (_priceSales!= value)
                {
                    _priceSales = value;
                    Notify("PriceSales");
                }
            }
        }

                
        public string PriceBook
        {
            get
            {
                return _priceBook;
            }
            set
            {
                if (_priceBook != value)
                {
                    _priceBook = value;
                    Notify("PriceBook");
                }
            }
        }

        public string ExDividendDate
        {
            get
            {
                return _exdividendDate;
            }
            set
            {
                if (_exdividendDate != value)
                {
                    _exdividendDate = value;
                    Notify("ExDividendDate");
                }
            }
        }
        
                
        public string DividendPayDate
        {
            get
            {
                return _dividendPayDate;
            }
            set
            {
                if (_dividendPayDate != value)
                {
                    _dividendPayDate = value;
                    Notify("DividendPayDate");
                }
            }
        }

                
        public string EpsEstimateCurrentYear
        {
            get
            {
                return _epsEstimateCurrentYear;
            }
            set
            {
                if (_epsEstimateCurrentYear != value)
                {
                    _epsEstimateCurrentYear = value;
                    Notify("EpsEstimateCurrentYear");
                }
            }
        }

                
        public string EpsEstimateNextYear
        {
            get
            {
                return _epsEstimateNextYear;
            }
            set
            {
                if (_epsEstimateNextYear != value)
                {
                    _epsEstimateNextYear = value;
                    Notify("EpsEstimateNextYear");
                }
            }
        }

                
        public string ShortRatio
        {
            get
            {
                return _shortRatio;
            }
            set
            {
                if (_shortRatio != value)
                {
                    _shortRatio = value;
                    Notify("ShortRatio");
                }
            }
        }

                
        public string OneYearPriceTarget
        {
            get
            {
                return _oneYearPriceTarget;
            }
            set
            {
                if (_oneYearPriceTarget != value)
                {
                    _oneYearPriceTarget = value;
                    Notify("OneYearPriceTarget");
                }
            }
        }

                
        public string Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    Notify("Volume");
                }
            }
        }

                
        public string StockExchange
        {
            get
            {
                return _stockExchange;
            }
            set
            {
                // As with Symbol, assigning here after construction leaves PartitionKey on the
                // constructor's value.
                if (_stockExchange != value)
                {
                    _stockExchange = value;
                    Notify("StockExchange");
                }
            }
        }

                
        public string LastUpdated
        {
            get
            {
                return _lastUpdated;
            }
            set
            {
                // Nothing in this class stamps LastUpdated. It changes only when a caller assigns
                // it.
                if (_lastUpdated != value)
                {
                    _lastUpdated = value;
                    Notify("LastUpdated");
                }
            }
        }

                
        public string LastTradedTime
        {
            get
            {
                return _lastTradedTime;
            }
            set
            {
                // The last trade's time and date are separate strings. No combined value is built
                // from them here.
                if (_lastTradedTime != value)
                {
                    _lastTradedTime = value;
                    Notify("LastTradedTime");
                }
            }
        }

                
        public string AverageDailyVolume
        {
            get
            {
                return _averageDailyVolume;
            }
            set
            {
                if (_averageDailyVolume != value)
                {
                    _averageDailyVolume = value;
                    Notify("AverageDailyVolume");
                }
            }
        }
                
        public string BookValue
        {
            get
            {
                return _bookValue;
            }
            set
            {
                if (_bookValue != value)
                {
                    _bookValue = value;
                    Notify("BookValue");
                }
            }
        }
                
        public string DividendShare
        {
            get
            {
                return _dividendShare;
            }
            set
            {
                if (_dividendShare != value)
                {
                    _dividendShare = value;
                    Notify("DividendShare");
                }
            }
        }
                
        public string LastTradedDate
        {
            get
            {
                return _lastTradedDate;
            }
            set
            {
                if (_lastTradedDate != value)
                {
                    _lastTradedDate = value;
                    Notify("LastTradedDate");
                }
            }
        }
                
        public string LastTradePrice
        {
            get
            {
                return _lastTradePrice;
            }
            set
            {
                if (_lastTradePrice != value)
                {
                    // LastTradePrice and Price are separate fields. Setting one neither updates
                    // nor notifies the other.
                    _lastTradePrice = value;
                    Notify("LastTradePrice");
                }
            }
        }

        /// <summary>
        /// Second name for the fifty-day average, using the same field as FiftydayMovingAverage.
        /// </summary>
        public string FiftyDayMovingAverage
        {
            get
            {
                return _fiftydayMovingAverage;
            }
            set
            {
                if (_fiftydayMovingAverage != value)
                {
                    _fiftydayMovingAverage = value;
                    // Both names are public read-write properties, so the table serializer writes
                    // the shared value into two columns. When a row is read back, the value from
                    // whichever property is set last is the one kept.
                    Notify("FiftyDayMovingAverage");
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises only for listeners attached through PropertyChanged. The name passed must match
        /// the property name or bindings will not update.
        /// </summary>
        protected void Notify(string propertyName)
        {
            // The event is invoked only when it is non-null, so a setter called before anyone
            // subscribes does not throw.
            if (PropertyChangedEvent != null)
            {
                // Handlers run synchronously on the thread that called the setter, and the setter
                // returns only after all of them have finished.
                PropertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
