/*
 * Fetches news items for one symbol on a background worker and then swaps them into a collection
 * owned by the caller. The first delegate gathers the items into a private temporary collection
 * and stamps each one with a display time. The second delegate clears the caller's collection and
 * copies the gathered items in, so each call replaces the earlier contents instead of adding to
 * them.
 */
namespace GARVILIX.Modules.NewsFeed.Service
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    using GARVILIX.Infrastructure.Helper;
    using GARVILIX.Infrastructure.Model.News;
    using GARVILIX.Modules.NewsFeed.Util;

    #endregion

    public class NewsService
    {
        #region Fields

        private readonly BackgroundWorkerBase _backgroundWorker = new BackgroundWorkerBase();

        #endregion

        #region Public Methods

        public void GetNews(ObservableCollection<NewsFeedModel> dataRecords, string symbol)
        {
            // A null target makes the call do nothing, and no fetch is started.
            if (dataRecords == null)
                return;

            // Items are gathered here so dataRecords keeps its old items while the fetch runs.
            var temp = new ObservableCollection<NewsFeedModel>();

            this._backgroundWorker.RunOnBackground(
                () =>
                    {
                        YahooNewsData.FetchNews(symbol).ForEach(
                            x =>
                                {

                                        // The date part follows the current culture's short date
                                        // format.
                                        x.ClientTimeStamp = string.Format(
                                            "{0} {1}", 
                                            x.Date.ToShortDateString(), 
                                            x.Date.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
                                        temp.Add(x);
                                });
                    },
                () =>
                    {
                        // The collection is cleared before refilling, so repeated calls for the
                        // same symbol don't pile up duplicate items.
                        dataRecords.Clear();
                        temp.ToList().ForEach(dataRecords.Add);
                    }, 
                new Random().Next(100),
                ThreadPriority.BelowNormal);
        }

        #endregion
    }
}
