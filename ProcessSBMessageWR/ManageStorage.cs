/*
 * Writes one quote into the "PriceChangeRecord" table. ConvertToEntity copies the dictionary and
 * the pass counter into a CurrentPriceEntity, and InsertPriceChangeData executes it as
 * InsertOrReplace, so a row with the same keys is overwritten instead of failing.
 */
using System.Collections.Generic;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;

namespace ProcessSBMessageWR
{
    internal class ManageStorage
    {
        /// <summary>
        /// Parsed again for every new instance.
        /// </summary>
        private readonly CloudStorageAccount _storageAccount = CloudStorageAccount.Parse(CloudConfigurationManager.GetSetting("StorageConnectionString"));

        public void InsertPriceChangeData(Dictionary<string, string> dictionaryEntity, int counter)
        {
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();
            CloudTable table = tableClient.GetTableReference("PriceChangeRecord");
            TableOperation operation = TableOperation.InsertOrReplace(ConvertToEntity(dictionaryEntity, counter));
            table.Execute(operation);
        }

        /// <summary>
        /// Symbol, Time, CurrentValue, Change, Date, PrevValue and Volumn must each be present, or
        /// the indexer throws KeyNotFoundException; ChangePercent is not copied.
        /// </summary>
        public CurrentPriceEntity ConvertToEntity(Dictionary<string, string> dictionaryEntity, int counter)
        {
            var CurrentData = new CurrentPriceEntity(
                 dictionaryEntity["Symbol"],
                 dictionaryEntity["Time"]);

            CurrentData.CurrentValue = dictionaryEntity["CurrentValue"];
            CurrentData.Change = dictionaryEntity["Change"];
            CurrentData.Date = dictionaryEntity["Date"];
            CurrentData.PrevValue = dictionaryEntity["PrevValue"];
            CurrentData.Counter = counter;
            CurrentData.Volumn = dictionaryEntity["Volumn"];

            return CurrentData;
        }
    }
}
