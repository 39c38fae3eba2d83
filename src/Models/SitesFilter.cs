/*
 * Observable filter state for a site list. Every property setter compares the new value with the
 * stored one and calls RaisePropertyChanged only on a real change, so bound views are not
 * re-notified for repeated values. Scripts and Themes are public list fields that raise no
 * notifications, and Equals reads them only while the matching IsAll flag is false. Equals
 * compares two filters by value: the six nullable flags, the four "From" strings, the two IsAll
 * flags, and then the lists as multisets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CefSharp.Wpf.Example.Models
{
    public class SitesFilter : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// These six backing fields start as null, so a new filter has every flag unset.
        /// </summary>
        private bool? _IsPaid;
        private bool? _IsModerated;
        private bool? _IsBacklinkRequired;
        private bool? _IsEroticAccept;
        private bool? _IsUniqueTextRequired;
        private bool? _IsLoginRequired;

        public bool? IsPaid
        {
            get { return _IsPaid; }
            set
            {
                // bool? equality treats null == null as true and null == false as false, so
                // setting null twice notifies once.
                if (_IsPaid == value)
                    return;
                _IsPaid = value;
                RaisePropertyChanged(nameof(IsPaid));
            }
        }

        public bool? IsModerated
        {
            get { return _IsModerated; }
            set
            {
                if (_IsModerated == value)
                    return;
                _IsModerated = value;
                RaisePropertyChanged(nameof(IsModerated));
            }
        }

        public bool? IsBacklinkRequired
        {
            get { return _IsBacklinkRequired; }
            set
            {
                if (_IsBacklinkRequired == value)
                    return;
                _IsBacklinkRequired = value;
                RaisePropertyChanged(nameof(IsBacklinkRequired));
            }
        }

        public bool? IsEroticAccept
        {
            get { return _IsEroticAccept; }
            set
            {
                if (_IsEroticAccept == value)
                    return;
                _IsEroticAccept = value;
                RaisePropertyChanged(nameof(IsEroticAccept));
            }
        }

        public bool? IsUniqueTextRequired
        {
            get { return _IsUniqueTextRequired; }
            set
            {
                if (_IsUniqueTextRequired == value)
                    return;
                _IsUniqueTextRequired = value;
                RaisePropertyChanged(nameof(IsUniqueTextRequired));
            }
        }

        public bool? IsLoginRequired
        {
            get { return _IsLoginRequired; }
            set
            {
                if (_IsLoginRequired == value)
                    return;
                _IsLoginRequired = value;
                RaisePropertyChanged(nameof(IsLoginRequired));
            }
        }

        public bool IsAllScripts
        {
            get { return _IsAllScripts; }
            set
            {
                if (_IsAllScripts == value)
                    return;
                _IsAllScripts = value;
                RaisePropertyChanged(nameof(IsAllScripts));
            }
        }
        /// <summary>
        /// Starts true, so a new filter's Equals skips the Scripts list until this is turned off.
        /// </summary>
        private bool _IsAllScripts = true;

        public bool IsAllThemes
        {
            get { return _IsAllThemes; }
            set
            {
                if (_IsAllThemes == value)
                    return;
                _IsAllThemes = value;
                RaisePropertyChanged(nameof(IsAllThemes));
            }
        }
        private bool _IsAllThemes = true;

        /// <summary>
        /// These are fields, not properties. Adding to them or replacing them raises no
        /// PropertyChanged.
        /// </summary>
        public List<string> Scripts;
        public List<string> Themes;

        /// <summary>
        /// Range starts are kept as strings, starting at "0", and are compared as text, not as
        /// numbers.
        /// </summary>
        private string _GoogleSiteFrom = "0";
        public string GoogleSiteFrom
        {
            get { return _GoogleSiteFrom; }
            set
            {
                // Ordinal comparison is exact and case-sensitive, so "0" and "00" count as
                // different and the second one notifies.
                if (string.Equals(_GoogleSiteFrom, value, StringComparison.Ordinal))
                    return;
                _GoogleSiteFrom = value;
                RaisePropertyChanged(nameof(GoogleSiteFrom));
            }
        }

        private string _GoogleBacklinksFrom = "0";
        public string GoogleBacklinksFrom
        {
            get { return _GoogleBacklinksFrom; }
            set
            {
                if (string.Equals(_GoogleBacklinksFrom, value, StringComparison.Ordinal))
                    return;
                _GoogleBacklinksFrom = value;
                RaisePropertyChanged(nameof(GoogleBacklinksFrom));
            }
        }

        private string _DomainAuthorityFrom = "0";
        public string DomainAuthorityFrom
        {
            get { return _DomainAuthorityFrom; }
            set
            {
                if (string.Equals(_DomainAuthorityFrom, value, StringComparison.Ordinal))
                    return;
                _DomainAuthorityFrom = value;
                RaisePropertyChanged(nameof(DomainAuthorityFrom));
            }
        }

        private string _UserRankFrom = "0";
        public string UserRankFrom
        {
            get { return _UserRankFrom; }
            set
            {
                if (string.Equals(_UserRankFrom, value, StringComparison.Ordinal))
                    return;
                _UserRankFrom = value;
                RaisePropertyChanged(nameof(UserRankFrom));
            }
        }

        /// <summary>
        /// Creates empty lists so the Count calls in Equals work on a fresh filter.
        /// </summary>
        public SitesFilter()
        {
            Scripts = new List<string>();
            Themes = new List<string>();
        }

        public override bool Equals(object obj)
        {
            // The exact-type check means a subclass instance never equals a plain SitesFilter,
            // even when every value matches.
            if (obj == null || !GetType().Equals(obj.GetType()))
                return false;

            var other = (SitesFilter)obj;

            // Nullable Equals: two nulls are equal, and null against false is not.
            if (!IsPaid.Equals(other.IsPaid))
                return false;
            if (!IsModerated.Equals(other.IsModerated))
                return false;
            if (!IsBacklinkRequired.Equals(other.IsBacklinkRequired))
                return false;
            if (!IsEroticAccept.Equals(other.IsEroticAccept))
                return false;
            if (!IsUniqueTextRequired.Equals(other.IsUniqueTextRequired))
                return false;
            if (!IsLoginRequired.Equals(other.IsLoginRequired))
                return false;

            // The "From" strings are compared with ordinal, case-sensitive string equality, so "5"
            // and "05" differ.
            if (!GoogleSiteFrom.Equals(other.GoogleSiteFrom))
                return false;
            if (!GoogleBacklinksFrom.Equals(other.GoogleBacklinksFrom))
                return false;
            if (!DomainAuthorityFrom.Equals(other.DomainAuthorityFrom))
                return false;
            if (!UserRankFrom.Equals(other.UserRankFrom))
                return false;

            // Each IsAll flag must match first. After that, the list check runs only when that
            // flag is false, which is then false on both sides.
            if (!IsAllScripts.Equals(other.IsAllScripts))
                return false;
            if (!IsAllThemes.Equals(other.IsAllThemes))
                return false;

            // Compares by count and by how often each item occurs: {a,b} equals {b,a}, {a,a,b}
            // does not equal {a,b,b}.
            if (!IsAllScripts)
            {
                // Unequal totals end the comparison before any per-item counting.
                if (Scripts.Count != other.Scripts.Count())
                {
                    return false;
                }

                foreach (var ls in Scripts)
                {
                    // Equal totals plus equal counts for every item on this side rule out extra
                    // items on the other side. Example: {a,b} against {a,c} gives totals 2 and 2,
                    // a counts 1 and 1, b counts 1 and 0, so the result is false. Each item
                    // rescans both lists.
                    if (other.Scripts.Count(s => s == ls) != Scripts.Count(s => s == ls))
                    {
                        return false;
                    }
                }
            }

            // Themes follow the same count-then-occurrence rule as Scripts.
            if (!IsAllThemes)
            {
                if (Themes.Count != other.Themes.Count())
                {
                    return false;
                }

                foreach (var ls in Themes)
                {
                    if (other.Themes.Count(s => s == ls) != Themes.Count(s => s == ls))
                    {
                        return false;
                    }
                }
            }

            // When both IsAll flags are true, list contents never affect the result, so filters
            // whose lists differ can still be equal.
            return true;
        }
    }
}
