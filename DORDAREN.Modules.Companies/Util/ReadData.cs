namespace DORDAREN.Modules.Companies.Util
{
    using System.Collections.Generic;
    using System.Configuration;
    using GARVILIX.Infrastructure.Helper;
    using GARVILIX.Infrastructure.Model.Company;

    using Microsoft.WindowsAzure.Storage;
    using Microsoft.WindowsAzure.Storage.Table;

    /// <summary>
    /// Reads data from the cloud tables.
    /// </summary>
    public class ReadData
    {
        // Retrieve the storage account from the connection string.
        private readonly CloudStorageAccount _storageAccount = CloudStorageAccount.Parse(ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString);

        // Some global variables which would help us to configure the tables
        private const string _cdtableName = "DetailsStockRecord";
        private const string _ctableName = "CompanyStockRecord";

        // Retrieve the individual company profile information for hard data values including: Name; Sector; Industry; Description; Website; Ceo; and Officers.
        public CompanyDetailsModel RetrieveCompanyDetailsTableRecords(string symbol)
        {
            // Create the table client.
            var tableClient = _storageAccount.CreateCloudTableClient();

            // Create the CloudTable object that represents the "DetailsStockRecord" table.
            CloudTable table = tableClient.GetTableReference(_cdtableName);

            /* Now we need to form a "where clause" to execute
            * Get the symbol entity.
            */

            TableOperation retrieveOperation = TableOperation.Retrieve<CompanyDetailsModel>(
                ExchangeSymbol.GetExchange(symbol),
                symbol);

            // Execute the retrieve operation against the table
            TableResult result = table.Execute(retrieveOperation);

            // Null when no entity matches the symbol.
            return result.Result as CompanyDetailsModel;
        }

        /// <summary>
        /// Retrieves all the companies in the market
        /// </summary>
        /// <returns>
        /// Returns all the companies in the market
        /// </returns>
        public IEnumerable<CompanyModel> RetrieveCompanyTableRecords()
        {
            // Create the table client.
            var tableClient = _storageAccount.CreateCloudTableClient();

            // Create the CloudTable object that represents the "CompanyStockRecord" table.
            CloudTable table = tableClient.GetTableReference(_ctableName);

            // Construct the query operation for all company entities 
            TableQuery<CompanyModel> query = new TableQuery<CompanyModel>();

            // The query is lazy: rows are fetched page by page only as the caller enumerates, and
            // each enumeration queries the table again.
            return table.ExecuteQuery(query);
        }
    }
}
