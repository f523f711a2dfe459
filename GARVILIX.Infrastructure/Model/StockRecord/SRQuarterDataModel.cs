/*
 * Holds eight quarterly values for one symbol on one exchange as an Azure Table Storage entity
 * that notifies WPF bindings of changes. The values are strings named LastQ through EighthLastQ,
 * alongside an integer CompanyID. Setters store and notify only when the value changes, and the
 * two-argument constructor derives the table keys from the exchange and symbol.
 */
using System.ComponentModel;
using Microsoft.WindowsAzure.Storage.Table;

namespace GARVILIX.Infrastructure.Model.StockRecord
{
    public class SRQuarterDataModel : TableEntity, INotifyPropertyChanged
    {
        /// <summary>
        /// All quarter fields start as null; no quarter has a default value, unlike the price
        /// fields in CompanyModel.
        /// </summary>
        private string _stockExchange, _symbol, _lastQ, _secondLastQ, _thirdLastQ, _forthLastQ, _fifthLastQ,
                       _sixthLastQ, _seventhLastQ, _eighthLastQ;

        /// <summary>
        /// CompanyID is an int, so it reads 0 until assigned and is stored as an ordinary column
        /// rather than as part of a key.
        /// </summary>
        private int _companyID;

        /// <summary>
        /// Uses the same key scheme as CompanyModel: PartitionKey is the exchange and RowKey the
        /// symbol, so there is one quarter row per symbol per exchange.
        /// </summary>
        public SRQuarterDataModel(string stockExchange, string symbol)
        {
            StockExchange = stockExchange;
            Symbol= symbol;
            //partition Key
            PartitionKey = StockExchange;
            //row key
            RowKey = Symbol;

        }
        /// <summary>
        /// Parameterless form used by table storage to materialize entities; the keys and all
        /// values stay unset until filled.
        /// </summary>
        public SRQuarterDataModel()
        {

        }

        public int CompanyID
        {
            get { return _companyID; }
            set
            {
                // Because integers are compared, assigning 0 to a new instance raises no
                // PropertyChanged, since the field already holds 0.
                if (_companyID != value)
                {
                    _companyID = value;
                    Notify("CompanyID");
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

        public string LastQ
        {
            get { return _lastQ; }
            set
            {
                if (_lastQ != value)
                {
                    _lastQ = value;
                    Notify("LastQ");
                }
            }
        }

        public string SecondLastQ
        {
            get { return _secondLastQ; }
            set
            {
                if (_secondLastQ != value)
                {
                    _secondLastQ = value;
                    Notify("SecondLastQ");
                }
            }
        }

        /// <summary>
        /// Declaration order of the quarter properties does not matter to bindings or to table
        /// serialization, both of which look properties up by name.
        /// </summary>
        public string ForthLastQ
        {
            get { return _forthLastQ; }
            set
            {
                if (_forthLastQ != value)
                {
                    _forthLastQ = value;
                    Notify("ForthLastQ");
                }
            }
        }

        public string FifthLastQ
        {
            get { return _fifthLastQ; }
            set
            {
                if (_fifthLastQ != value)
                {
                    _fifthLastQ = value;
                    Notify("FifthLastQ");
                }
            }
        }

        public string ThirdLastQ
        {
            get { return _thirdLastQ; }
            set
            {
                if (_thirdLastQ != value)
                {
                    _thirdLastQ = value;
                    Notify("ThirdLastQ");
                }
            }
        }

        public string SixthLastQ
        {
            get { return _sixthLastQ; }
            set
            {
                if (_sixthLastQ != value)
                {
                    _sixthLastQ = value;
                    Notify("SixthLastQ");
                }
            }
        }

        public string SeventhLastQ
        {
            get { return _seventhLastQ; }
            set
            {
                if (_seventhLastQ != value)
                {
                    _seventhLastQ = value;
                    Notify("SeventhLastQ");
                }
            }
        }

        public string EighthLastQ
        {
            get { return _eighthLastQ; }
            set
            {
                if (_eighthLastQ != value)
                {
                    _eighthLastQ = value;
                    Notify("EighthLastQ");
                }
            }
        }

        /// <summary>
        /// Changing StockExchange or Symbol later leaves PartitionKey and RowKey as they were.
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

        public event PropertyChangedEventHandler PropertyChanged;
        protected void Notify(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
