namespace DORDAREN.Modules.Companies.Service
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System;
    using System.Threading;
    using DORDAREN.Modules.Companies.Util;
    using GARVILIX.Infrastructure.Helper;
    using GARVILIX.Infrastructure.Model.Company;

    /// <summary>
    /// Handles the communication between ViewModels and dataservices for company information. 
    /// </summary>
    public class CService
    {
        /// <summary>
        /// The _backgroundWorker.
        /// </summary>
        private readonly BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase();

        /// <summary>
        /// Method to get the all the companies.
        /// </summary>
        /// <param name="dataRecords">
        /// </param>
        public void GetCompanies(
            ObservableCollection<CompanyModel> dataRecords)
        {
            if (dataRecords == null)
            {
                return;
            }

            // Rows are read on a background thread and added on the UI thread, which reads the
            // bound collection, one Add per company in symbol order.
            _backgroundWorker.BackgroundWithHighPriority(
                () =>
                    {
                        var readData = new ReadData();
                        // OrderBy buffers the whole table query before any row is added, so the
                        // list fills only after every entity has been read.
                        readData.RetrieveCompanyTableRecords().OrderBy(c => c.Symbol).ToList().ForEach(
                            company => _backgroundWorker.ContinueInMainThread(() => dataRecords.Add(company)));
                    },
                0,
                ThreadPriority.Highest);
        }

        /// <summary>
        /// Get the company dynamic data to update the company details view model.
        /// </summary>
        /// <param name="cdModel">
        /// </param>
        /// <param name="symbol">
        /// </param>
        /// <param name="cdAction">
        /// </param>
        public void GetCompanyDynamicDetails(CompanyDetailsModel cdModel, string symbol, Action<CompanyDetailsModel> cdAction)
        {
            _backgroundWorker.RunOnBackground(
                () =>
                    {
                        var readData = new ReadData();

                        ObjectToObjectConverter.ConvertToBusinessObject(
                            readData.RetrieveCompanyDetailsTableRecords(symbol),
                            cdModel);
                    },
                () =>
                    {
                        // cdAction runs after the background read, on whatever thread the worker
                        // uses for completion.
                        cdAction(cdModel);
                    },
                new Random().Next(100),
                ThreadPriority.AboveNormal);
        }

        /// <summary>
        /// Get the details of the company selected from the list.
        /// </summary>
        /// <param name="symbol">
        /// The selected symbol.
        /// </param>
        /// <param name="cDetailsModel">
        /// The model for which to update the details with.
        /// </param>
        public void GetCompanyDetails(string symbol, CompanyDetailsModel cDetailsModel)
        {
            // Runs synchronously on the caller's thread, so a call from the UI thread blocks it
            // for the table round trip.
            var data = new ReadData().RetrieveCompanyDetailsTableRecords(symbol);

            ObjectToObjectConverter.ConvertToBusinessObject(data, cDetailsModel);
        }
    }
}
