/*
 * Loads company rows and company detail rows from table storage for the company views.
 * GetCompanies reads the whole company table, sorts it by symbol, merges each company's price
 * fields from its details row and adds each result to the caller's collection through the main
 * thread. GetCompanyDetails does the detail lookup synchronously on the calling thread, while
 * GetCompanyDynamicDetails runs it through the background worker and then calls back. Neither
 * detail method returns a model; both fill one that the caller passes in.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GARVILIX.Infrastructure.Model.Company;
using GARVILIX.Modules.Companies.Util;
using GARVILIX.Infrastructure.Helper;
using System;

namespace GARVILIX.Modules.Companies.Service
{
    public class CService
    {
        #region Fields

        private readonly BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase();
        private readonly ReadCompanyData _readData = new ReadCompanyData();

        #endregion
        #region Methods

        /// <summary>
        /// Returns at once. Rows are read later on a background worker and added in symbol order,
        /// and a null collection is ignored.
        /// </summary>
        public void GetCompanies(ObservableCollection<CompanyModel> dataRecords)
        {
            if (dataRecords == null) return;

            _backgroundWorker.BackgroundWithHighPriority(() =>
                                                             {
                                                                 // ToList pulls every page of the table query before
                                                                 // sorting, and an empty table adds nothing; for
                                                                 // example, rows read as MSFT then AAPL are handled
                                                                 // as AAPL then MSFT.
                                                                 foreach (CompanyModel company in _readData.RetrieveCompanyTableRecords().ToList().OrderBy(c=>c.Symbol))
                                                                 {
                                                                     var model=_readData.RetrieveCompanyDetailsTableRecords(company.Symbol);
                                                                     // A company without a details row keeps its zero
                                                                     // price and change.
                                                                     if (model != null)
                                                                     {
                                                                         company.CurrentPrice = model.Price;
                                                                         company.Change = model.Change;
                                                                         company.ChangePercent = model.ChangePercent;
                                                                     }
                                                                     // Added on the UI thread, which reads the bound
                                                                     // collection.
                                                                     _backgroundWorker.ContinueInMainThread(() => dataRecords.Add(company));
                                                                 }
                                                             }, 0, System.Threading.ThreadPriority.Highest);
        }

        public void GetCompanyDynamicDetails(CompanyDetailsModel cdModel,string symbol,Action<CompanyDetailsModel> cdAction)
        {
            // The first delegate hands the stored details row and cdModel to the converter, and
            // the second passes that same cdModel instance to cdAction.
            _backgroundWorker.RunOnBackground(() => ObjectToObjectConverter.ConvertToBusinessObject(_readData.RetrieveCompanyDetailsTableRecords(symbol), cdModel),()=>cdAction(cdModel),
                                              new Random().Next(100), System.Threading.ThreadPriority.AboveNormal);
        }
        public void GetCompanyDetails(string symbol,CompanyDetailsModel cDetailsModel)
        {
            // Blocks the calling thread for the storage read and uses a fresh ReadCompanyData
            // instead of the shared _readData; CDetailViewModel calls it from a pool thread.
            ObjectToObjectConverter.ConvertToBusinessObject(new ReadCompanyData().RetrieveCompanyDetailsTableRecords(symbol), cDetailsModel);
        }
        #endregion
    }
}
