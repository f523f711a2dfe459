/*
 * Reads one company details row from Azure table storage. The storage account is parsed from the
 * "StorageConnectionString" connection string when an instance is created. Each call builds a
 * table client for the details table and runs a single point retrieve.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using GARVILIX.Infrastructure.Helper;
using System.Configuration;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Concurrent;
using GARVILIX.Infrastructure.Model.Company;

namespace GARVILIX.Modules.PriceChange.Util
{
    class ReadPCData
    {
        #region fields
        private readonly CloudStorageAccount _storageAccount =
           CloudStorageAccount.Parse(ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString);

        //table name
        private const string _cdtableName = "DetailsStockRecord";
        #endregion

        #region methods

        public CompanyDetailsModel RetrieveCompanyDetailsTableRecords(string symbol)
        {
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();
            CloudTable detailsTable = tableClient.GetTableReference(_cdtableName);

            // The row is addressed by partition key, the symbol's exchange from
            // ExchangeSymbol.GetExchange, and by row key, the symbol itself.
            TableOperation retrieveOperation = TableOperation
            .Retrieve<CompanyDetailsModel>(ExchangeSymbol.GetExchange(symbol), symbol);

            TableResult retrievedResult = detailsTable.Execute(retrieveOperation);
            // A missing row gives a null Result, so the method returns null, which PCService
            // treats as leaving the model unchanged.
            return retrievedResult.Result as CompanyDetailsModel;

        }


        #endregion
    }
}
