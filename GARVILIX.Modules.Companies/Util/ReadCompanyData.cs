/*
 * Reads company data from two storage tables through one account, which is parsed from the
 * StorageConnectionString setting when the object is built. Detail rows are fetched one at a time
 * by exchange and symbol, while company rows come back from a query over the whole table.
 */
using System.Collections.Generic;
using System.Configuration;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Company;

namespace GARVILIX.Modules.Companies.Util
{
    public class ReadCompanyData
    {
        #region Fields

        /// <summary>
        /// Runs as the object is built, so a missing or malformed connection string makes
        /// construction throw.
        /// </summary>
        private readonly CloudStorageAccount _storageAccount=CloudStorageAccount.Parse(ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString);
        private const string _cdtableName = "DetailsStockRecord";
        private const string _ctableName = "CompanyStockRecord";
        #endregion

        #region Methods

        public CompanyDetailsModel RetrieveCompanyDetailsTableRecords(string symbol)
        {
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();
            CloudTable table = tableClient.GetTableReference(_cdtableName);

            // The partition key is the exchange for the symbol and the row key is the symbol
            // itself; when no entity matches, Result is null, so the method returns null.
            TableOperation retrieveOperation = TableOperation.Retrieve<CompanyDetailsModel>(ExchangeSymbol.GetExchange(symbol), symbol);
            TableResult retrievedResult = table.Execute(retrieveOperation);

            return retrievedResult.Result as CompanyDetailsModel;
        }

        public IEnumerable<CompanyModel> RetrieveCompanyTableRecords()
        {
            CloudTableClient tableClient = _storageAccount.CreateCloudTableClient();
            CloudTable table = tableClient.GetTableReference(_ctableName);
            TableQuery<CompanyModel> query = new TableQuery<CompanyModel>();

            // An empty query has no filter, so it returns every row, fetched as the caller
            // enumerates.
            return table.ExecuteQuery(query);
        }
        #endregion
    }
}
