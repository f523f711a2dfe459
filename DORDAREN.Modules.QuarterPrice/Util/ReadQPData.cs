using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.StockRecord;

namespace DORDAREN.Modules.QuarterPrice.Util
{
    internal class ReadQPData
    {
        private const string _qpTable = "QuarterPrice";

        /// <summary>
        /// Point lookup by partition key (the symbol's exchange) and row key (the symbol); returns
        /// null when no entity matches.
        /// </summary>
        public SRQuarterDataModel RetrieveLastEightQuarterPrice(string symbol)
        {
            CloudTableClient tableClient = StorageAccount.CreateCloudTableClient();

            // Get a reference to the table.
            CloudTable cloudTable = tableClient.GetTableReference(_qpTable);

            // Create a retrieve operation that takes a SRQuarterDataModel entity.
            TableOperation retrieveOperation = TableOperation.Retrieve<SRQuarterDataModel>(ExchangeSymbol.GetExchange(symbol), symbol);

            // Execute the operation.
            TableResult retrievedResult = cloudTable.Execute(retrieveOperation);

            // Assign the result to a SRQuarterDataModel object.
            return retrievedResult.Result as SRQuarterDataModel;
        }

        /// <summary>
        /// Parsed once per process from the StorageConnectionString entry; a missing entry throws
        /// when the type is first used.
        /// </summary>
        private static readonly CloudStorageAccount StorageAccount = CloudStorageAccount.Parse(System.Configuration.ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString);
    }
}
