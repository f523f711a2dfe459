/*
 * Defines a table storage row holding a price snapshot for one symbol at one time. The symbol
 * becomes the partition key and the time becomes the row key, so all rows for a symbol share a
 * partition and are told apart by their time string.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace DataWorkerRole.Entities
{
    public class CurrentPriceEntity : TableEntity
    {
        /// <summary>
        /// Public parameterless constructor lets the table library create instances when it reads
        /// rows back.
        /// </summary>
        public CurrentPriceEntity()
        {
        }

        

        /// <summary>
        /// The keys are copied from the arguments only here, so setting Symbol or Time later leaves
        /// PartitionKey and RowKey unchanged.
        /// </summary>
        public CurrentPriceEntity(string symbol, string time)
        {
            Symbol = symbol;
            Time = time;
            this.PartitionKey = symbol;
            this.RowKey = time;
        }
  
        private string _symbol;
        private string _date;
        private string _time;
        private string _change;
        private string _currentValue;
        private string _prevValue;
        private int _counter;
        private string _volumn;


        public string Symbol { get { return _symbol; } set { _symbol = value; } }
        public string Date { get { return _date; } set { _date = value; } }

        public string Time { get { return _time; } set { _time = value; } }

        public string Change { get { return _change; } set { _change = value; } }

        public string CurrentValue { get { return _currentValue; } set { _currentValue = value; } }

        public string PrevValue { get { return _prevValue; } set { _prevValue = value; } }

        public int Counter { get { return _counter; } set { _counter = value; } }

        public string Volumn { get { return _volumn; } set { _volumn = value; } }



    }


}
