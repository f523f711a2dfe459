/*
 * A bindable summary row of quarterly figures, all held as text. It pairs identifier properties
 * with four per-quarter groups, first through forth, for QMA, investment, debt and equity values.
 * Every setter compares the new string with the stored one, stores it, then calls Notify with the
 * property's name, so assigning an equal value raises nothing. No value is parsed, validated or
 * related to another here.
 */
using GARVILIX.Infrastructure.Helper;
using Microsoft.WindowsAzure.Storage.Table;

namespace GARVILIX.Infrastructure.Model.Summary
{
    /// <summary>
    /// Notify is not declared in this class, so each setter's call resolves to the one inherited
    /// through BindableObject.
    /// </summary>
    public class SQuarterlyProductModel : BindableObject
    {
        private string _quarterlyMAID;
        /// <summary>
        /// String comparison is by value and case-sensitive, so replacing "q1" with "Q1" notifies.
        /// Assigning null over null does not notify, while null and "" count as different.
        /// </summary>
        public string QuarterlyMAID
        {
            get
            {
                return _quarterlyMAID;
            }
            set
            {
                // The field is written before Notify, so handlers that read QuarterlyMAID during
                // the notification see the new value.
                if (_quarterlyMAID != value)
                {
                    _quarterlyMAID = value;
                    Notify("QuarterlyMAID");
                }
            }
        }

        private string _symbol;
        /// <summary>
        /// Symbol here is a plain bindable property; nothing derives a key or another value from
        /// it.
        /// </summary>
        public string Symbol
        {
            get                 { return _symbol; }
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    Notify("Symbol");
                }
            }
        }

        private string _quarterlyInvestmentID;
        /// <summary>
        /// Identifier held as free text; nothing checks its format or that it is unique.
        /// </summary>
        public string QuarterlyInvestmentID
        {
            get
            {
                return _quarterlyInvestmentID;
            }
            set
            {
                // The string passed to Notify must match the property name exactly, so renaming
                // the property means changing this literal too.
                if (_quarterlyInvestmentID != value)
                {
                    _quarterlyInvestmentID = value;
                    Notify("QuarterlyInvestmentID");
                }
            }
        }

        private string _quarterlyEquityID;

        public string QuarterlyEquityID
        {
            get
            {
                return _quarterlyEquityID;
            }
            set
            {
                if (_quarterlyEquityID != value)
                {
                    _quarterlyEquityID = value;
                    Notify("QuarterlyEquityID");
                }
            }
        }

        private string _quarterlyDebt;

        /// <summary>
        /// Held beside the four per-quarter debt properties with no link to them; nothing computes
        /// it from the quarters or checks that they agree.
        /// </summary>
        public string QuarterlyDebt
        {
            get
            {
                return _quarterlyDebt;
            }
            set
            {
                if (_quarterlyDebt != value)
                {
                    _quarterlyDebt = value;
                    Notify("QuarterlyDebt");
                }
            }
        }

        private string _companyID;

        /// <summary>
        /// Held independently of Symbol; nothing checks that the two refer to the same company.
        /// </summary>
        public string CompanyID
        {
            get
            {
                return _companyID;
            }
            set
            {
                if (_companyID != value)
                {
                    _companyID = value;
                    Notify("CompanyID");
                }
            }
        }

        private string _firstQMA;

        /// <summary>
        /// FirstQMA through ForthQMA hold one value per quarter. Nothing sums, orders or compares
        /// them, and each notifies on its own.
        /// </summary>
        public string FirstQMA
        {
            get
            {
                return _firstQMA;
            }
            set
            {
                if (_firstQMA != value)
                {
                    _firstQMA = value;
                    Notify("FirstQMA");
                }
            }
        }

        private string _secondQMA;

        public string SecondQMA
        {
            get
            {
                return _secondQMA;
            }
            set
            {
                if (_secondQMA != value)
                {
                    _secondQMA = value;
                    Notify("SecondQMA");
                }
            }
        }

        private string _thirdQMA;

        public string ThirdQMA
        {
            get
            {
                return _thirdQMA;
            }
            set
            {
                if (_thirdQMA != value)
                {
                    _thirdQMA = value;
                    Notify("ThirdQMA");
                }
            }
        }

        private string _forthQMA;

        /// <summary>
        /// The spelling "Forth" is used in both the property name and the Notify literal; bindings
        /// must use the same spelling.
        /// </summary>
        public string ForthQMA
        {
            get
            {
                return _forthQMA;
            }
            set
            {
                if (_forthQMA != value)
                {
                    _forthQMA = value;
                    Notify("ForthQMA");
                }
            }
        }

        private string _firstQInvestment;

        /// <summary>
        /// The figures are strings, so "1,000" and "1000" are different values and switching
        /// between them notifies. Any number formatting has to be done before assignment.
        /// </summary>
        public string FirstQInvestment
        {
            get
            {
                return _firstQInvestment;
            }
            set
            {
                if (_firstQInvestment != value)
                {
                    _firstQInvestment = value;
                    Notify("FirstQInvestment");
                }
            }
        }

        private string _secondQInvestment;

        public string SecondQInvestment
        {
            get
            {
                return _secondQInvestment;
            }
            set
            {
                if (_secondQInvestment != value)
                {
                    _secondQInvestment = value;
                    Notify("SecondQInvestment");
                }
            }
        }

        private string _thirdQInvestment;

        public string ThirdQInvestment
        {
            get
            {
                return _thirdQInvestment;
            }
            set
            {
                if (_thirdQInvestment != value)
                {
                    _thirdQInvestment = value;
                    Notify("ThirdQInvestment");
                }
            }
        }

        private string _forthQInvestment;

        public string ForthQInvestment
        {
            get
            {
                return _forthQInvestment;
            }
            set
            {
                if (_forthQInvestment != value)
                {
                    _forthQInvestment = value;
                    Notify("ForthQInvestment");
                }
            }
        }

        private string _firstQDebt;

        /// <summary>
        /// The per-quarter debt values follow the same pattern, and each quarter is set and
        /// notified separately.
        /// </summary>
        public string FirstQDebt
        {
            get
            {
                return _firstQDebt;
            }
            set
            {
                if (_firstQDebt != value)
                {
                    _firstQDebt = value;
                    Notify("FirstQDebt");
                }
            }
        }

        private string _secondQDebt;

        public string SecondQDebt
        {
            get
            {
                return _secondQDebt;
            }
            set
            {
                if (_secondQDebt != value)
                {
                    _secondQDebt = value;
                    Notify("SecondQDebt");
                }
            }
        }

        private string _thirdQDebt;

        public string ThirdQDebt
        {
            get
            {
                return _thirdQDebt;
            }
            set
            {
                if (_thirdQDebt != value)
                {
                    _thirdQDebt = value;
                    Notify("ThirdQDebt");
                }
            }
        }

        private string _forthQDebt;

        public string ForthQDebt
        {
            get
            {
                return _forthQDebt;
            }
            set
            {
                if (_forthQDebt != value)
                {
                    _forthQDebt = value;
                    Notify("ForthQDebt");
                }
            }
        }

        private string _firstQEquity;

        /// <summary>
        /// The per-quarter equity values are independent of QuarterlyEquityID; setting one does not
        /// touch the other.
        /// </summary>
        public string FirstQEquity
        {
            get
            {
                return _firstQEquity;
            }
            set
            {
                if (_firstQEquity != value)
                {
                    _firstQEquity = value;
                    Notify("FirstQEquity");
                }
            }
        }

        private string _secondQEquity;

        public string SecondQEquity
        {
            get
            {
                return _secondQEquity;
            }
            set
            {
                if (_secondQEquity != value)
                {
                    _secondQEquity = value;
                    Notify("SecondQEquity");
                }
            }
        }

        private string _thirdQEquity;

        public string ThirdQEquity
        {
            get
            {
                return _thirdQEquity;
            }
            set
            {
                if (_thirdQEquity != value)
                {
                    _thirdQEquity = value;
                    Notify("ThirdQEquity");
                }
            }
        }

        private string _forthQEquity;

        public string ForthQEquity
        {
            get
            {
                return _forthQEquity;
            }
            set
            {
                // Only an actual change reaches Notify, so resetting all four quarters to their
                // current values raises no events.
                if (_forthQEquity != value)
                {
                    _forthQEquity = value;
                    Notify("ForthQEquity");
                }
            }
        }

    }
}
