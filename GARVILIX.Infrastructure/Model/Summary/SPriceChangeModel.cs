/*
 * A price-change record that can be stored as an Azure Table entity and bound in the UI. The
 * two-argument constructor sets Symbol and Time and also uses them as PartitionKey and RowKey, so
 * records group by symbol and are keyed by time within it. The parameterless constructor leaves
 * keys and values unset. Each setter raises PropertyChanged through Notify only when the value
 * actually changes.
 */
using System.ComponentModel;
using Microsoft.WindowsAzure.Storage.Table;

namespace GARVILIX.Infrastructure.Model.Summary
{
    public class SPriceChangeModel : TableEntity, INotifyPropertyChanged
    {
        public SPriceChangeModel() { }
        /// <summary>
        /// Later changes to Symbol or Time do not update PartitionKey or RowKey; the keys keep the
        /// values given here.
        /// </summary>
        public SPriceChangeModel(string symbol, string time)
        {
            this.Symbol = symbol;
            this.Time = time;
            this.PartitionKey = symbol;
            this.RowKey = time;
        }
        
        /// <summary>
        /// The explicit accessors route subscriptions to the private PropertyChangedEvent. Removal
        /// ignores a null handler and does nothing when no handler is subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChangedEvent += value; }
            remove
            {
                if (value != null)
                    if (PropertyChangedEvent != null) PropertyChangedEvent -= value;
            }
        }

        private event PropertyChangedEventHandler PropertyChangedEvent;

        private string _date;
        private string _symbol;
        private string _time;
        private string _change;
        private string _currentValue;
        private string _prevValue;
        /// <summary>
        /// Counter is the only non-string value and starts at 0, so assigning 0 to a new record
        /// raises no notification.
        /// </summary>
        private int _counter;

        public string Symbol 
        {
            get { return _symbol; }
            set { 
                if(_symbol != value){
                    _symbol = value;
                    Notify("Symbol");
                }
            }
        }

        public string Date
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
        public string Time
        {
            get { return _time; }
            set
            {
                if (_time != value)
                {
                    _time = value;
                    Notify("Time");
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
        public string CurrentValue
        {
            get { return _currentValue; }
            set
            {
                if (_currentValue != value)
                {
                    _currentValue = value;
                    Notify("CurrentValue");
                }
            }
        }
        public string PrevValue
        {
            get { return _prevValue; }
            set
            {
                if (_prevValue != value)
                {
                    _prevValue = value;
                    Notify("PrevValue");
                }
            }
        }

        public int Counter
        {
            get
            {
                return _counter;
            }
            set
            {
                if (_counter != value)
                {
                    _counter = value;
                    Notify("Counter");
                }
            }
        }
        
        /// <summary>
        /// Raises the backing event with the given name only when it has subscribers. The name must
        /// match the property name exactly for bindings to update.
        /// </summary>
        protected void Notify(string propertyName)
        {
            if (PropertyChangedEvent != null)
            {
                PropertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
