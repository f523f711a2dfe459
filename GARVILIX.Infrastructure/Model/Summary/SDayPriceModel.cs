/*
 * A price row for one symbol that is both an Azure Table Storage entity and a WPF binding source.
 * The two-argument constructor derives the table keys from symbol and time. Each property setter
 * raises PropertyChanged only when its value actually changes.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System.ComponentModel;

namespace GARVILIX.Infrastructure.Model.Summary
{


    public class SDayPriceModel : TableEntity, INotifyPropertyChanged
    {


        /// <summary>
        /// Table storage needs a parameterless constructor to build the entities it reads back, and
        /// it then fills in the keys and properties from the stored row.
        /// </summary>
        public SDayPriceModel()
        {
           
        }

        public SDayPriceModel(string symbol, string time)
        {
            Symbol = symbol;
            Time = time;
            // The keys are set only here, so a later change to Symbol or Time leaves PartitionKey
            // and RowKey as they were. For example, ("ABC", "10:00") stores the row in partition
            // ABC with row key 10:00.
            this.PartitionKey = symbol;
            this.RowKey = time;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private string _date;
        private string _symbol;
        private string _time;
        private string _price;
        private string _currentValue;
        private int _counter;


        public string Symbol
        {
            get { return _symbol; }
            set
            {
                // Strings are compared by value, so assigning an equal string raises no event.
                if (_symbol != value)
                {
                    _symbol = value;
                    this.Notify("Symbol");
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
                    this.Notify("Date");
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
                    this.Notify("Time");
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
                    this.Notify("Price");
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
                    this.Notify("CurrentValue");
                }

            }
        }

        public int Counter
        {
            get { return _counter; }
            set
            {
                if (_counter != value)
                {
                    _counter = value;
                    this.Notify("Counter");
                }

            }
        }
      
        /// <summary>
        /// PropertyChanged is raised only when at least one handler is subscribed.
        /// </summary>
        protected void Notify(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
