/*
 * Holds one news item as properties that announce their changes, for WPF data binding. Each setter
 * compares the new value with the stored one and, only when they differ, stores it and raises
 * PropertyChanged through the inherited Notify, passing the property's name as a literal string.
 * Notify raises the event on whatever thread calls the setter, so a setter called from a
 * background thread raises its notice there. These setters never use PropertyValueChange, so a
 * replaced value is never handed to ObjectDispose.
 */
using System;
using GARVILIX.Infrastructure.Helper;

namespace GARVILIX.Infrastructure.Model.News
{
    /// <summary>
    /// Observable news item bound to the news views.
    /// </summary>
    public class NewsFeedModel : BindableObject
    {
        /// <summary>
        /// Assigning the same ID again stores nothing and raises no notice.
        /// </summary>
        private int _currentNewsID;
        public int CurrentNewsID
        {
            get
            {
                return _currentNewsID;
            }
            set
            {
                if (_currentNewsID != value)
                {
                    _currentNewsID = value;
                    // The literal must match the property name exactly; after a rename it still
                    // compiles, but bindings to the new name stop updating.
                    this.Notify("CurrentNewsID");
                }

            }
        }

        private string _publisherId;
        public string PublisherID
        {
            get
            {
                return _publisherId;
            }
            set
            {
                // String != compares content ordinally, so an equal string from a different
                // instance raises no notice, while null to empty string counts as a change.
                if (_publisherId != value)
                {
                    _publisherId = value;
                    this.Notify("PublisherID");
                }

            }
        }

        private string _publisherName;
        public string PublisherName
        {
            get
            {
                return _publisherName;
            }
            set
            {
                if (_publisherName != value)
                {
                    _publisherName = value;
                    this.Notify("PublisherName");
                }

            }
        }

        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    this.Notify("Title");
                }

            }
        }

        private string _message;
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    this.Notify("Message");
                }

            }
        }

        private string _industry;
        public string Industry
        {
            get
            {
                return _industry;
            }
            set
            {
                if (_industry != value)
                {
                    _industry = value;
                    this.Notify("Industry");
                }

            }
        }

        private string _detailUrl;
        public string DetailUrl
        {
            get
            {
                return _detailUrl;
            }
            set
            {
                if (_detailUrl != value)
                {
                    _detailUrl = value;
                    this.Notify("DetailUrl");
                }

            }
        }

        private DateTime _date;
        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                // DateTime != compares ticks only, so a value that differs just in Kind (for
                // example local versus UTC with the same ticks) is neither stored nor announced.
                if (_date != value)
                {
                    _date = value;
                    this.Notify("Date");
                }

            }
        }

        /// <summary>
        /// Stored as plain text apart from Date; nothing here parses it or keeps the two in step.
        /// </summary>
        private string _clientTimeStamp;
        public string ClientTimeStamp
        {
            get
            {
                return _clientTimeStamp;
            }
            set
            {
                if (_clientTimeStamp != value)
                {
                    _clientTimeStamp = value;
                    this.Notify("ClientTimeStamp");
                }

            }
        }

        private string _guid;
        public string Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                if (_guid != value)
                {
                    _guid = value;
                    this.Notify("Guid");
                }
            }
        }

        private string _symbol;
        public string Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                if (_symbol != value)
                {
                    // Like every setter here, this runs on the caller's thread.
                    _symbol = value;
                    this.Notify("Symbol");
                }

            }
        }
    }
}
