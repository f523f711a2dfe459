/*
 * Holds one live quote row for display: text values plus the brush, the arrow visibilities and the
 * animation flags that a view binds to. Each setter stores the value and calls the inherited
 * Notify only when the value differs from the stored one. ViewModelManager.UpdateDynamicUIValues
 * fills the row on each update. It reads Change and ChangePercent, sets the colour, arrows and
 * flags, stamps the time and date, and then clears both flags.
 */
using System.Windows;
using System.Windows.Media;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Interfaces;

namespace GARVILIX.Infrastructure.Model.Company
{
    /// <summary>
    /// Live quote row whose brush, arrow visibility and animation flags are driven by
    /// ViewModelManager.UpdateDynamicUIValues.
    /// </summary>
    public class CompanyDynamicDataModel : BindableObject, IDynamicUpdates
    {
        #region Private Variables
        private SolidColorBrush _fgColor;
        /// <summary>
        /// Both visibility fields start at Visible, the enum's default, so both arrows show until
        /// the first update collapses one of them.
        /// </summary>
        private Visibility _upPolyVisibility;
        private Visibility _downPolyVisibility;
        //Animations
        private bool _downAnimBegin;
        /// <summary>
        /// Both animation flags start false, so the first update's switch to true counts as a
        /// change and notifies.
        /// </summary>
        private bool _upAnimBegin;

        private string _date;
        private string _lastUpdated;
        private string _symbol;
        private string _price;
        private string _change;
        private string _changePercent;
        private string _volume;
        #endregion

        #region Public Properties



        public SolidColorBrush FGColor
        {
            get { return _fgColor; }
            set
            {
                // Brushes are compared with Equals, so assigning any new brush instance notifies
                // even when its colour is the same.
                if (!Equals(_fgColor, value))
                {
                    _fgColor = value;
                    Notify("FGColor");
                }
            }
        }

        public Visibility UpPolyVisibility
        {
            get { return _upPolyVisibility; }
            set
            {
                if (_upPolyVisibility != value)
                {
                    _upPolyVisibility = value;
                    Notify("UpPolyVisibility");
                }
            }
        }

        public Visibility DownPolyVisibility
        {
            get { return _downPolyVisibility; }
            set
            {
                if (_downPolyVisibility != value)
                {
                    _downPolyVisibility = value;
                    Notify("DownPolyVisibility");
                }
            }
        }


        /// <summary>
        /// A change from false to true starts the down animation in the view. The flag has to be
        /// cleared again before the next update can start it once more.
        /// </summary>
        public bool SBDownBegins
        {
            get { return _downAnimBegin; }
            set
            {
                if (_downAnimBegin != value)
                {
                    _downAnimBegin = value;
                    Notify("SBDownBegins");
                }
            }
        }

        public bool SBUpBegins
        {
            get { return _upAnimBegin; }
            set
            {
                // This follows the same rule as SBDownBegins. Within one update the flag goes from
                // false to true and back, which gives two notifications, one for each edge.
                if (_upAnimBegin != value)
                {
                    _upAnimBegin = value;
                    Notify("SBUpBegins");
                }
            }
        }



        public string LastUpdated
        {
            get
            {
                return _lastUpdated;
            }
            set
            {
                if (_lastUpdated != value)
                {
                    _lastUpdated = value;
                    Notify("LastUpdated");
                }
            }
        }
        public string Date
        {
            get { return _date; }
            set
            {
                // Holds the long date text that UpdateDynamicUIValues formats with the current UI
                // culture. This setter itself accepts any string.
                if (_date != value)
                {
                    _date = value;
                    Notify("Date");
                }
            }
        }

        public string Symbol
        {
            get { return _symbol; }
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    Notify("Symbol");
                }
            }
        }

        public string Price
        {
            get { return _price; }
            set
            {
                if (_price != value)
                {
                    _price = value;
                    Notify("Price");
                }
            }
        }

        public string Change
        {
            get { return _change; }
            set
            {
                // Whether the row shows a fall or a rise depends only on whether this text
                // contains a minus sign, so it has to be set before UpdateDynamicUIValues runs.
                if (_change != value)
                {
                    _change = value;
                    Notify("Change");
                }
            }
        }

        public string ChangePercent
        {
            get { return _changePercent; }
            set
            {
                // When UpdateDynamicUIValues shortens this value, it writes it back through this
                // setter. A view then sees the raw text and then the shortened text, as two
                // notifications.
                if (_changePercent != value)
                {
                    _changePercent = value;
                    Notify("ChangePercent");
                }
            }
        }

        public string Volume
        {
            get { return _volume; }
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    Notify("Volume");
                }
            }
        }
        #endregion
    }
}
