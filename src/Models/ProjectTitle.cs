/*
 * Holds one title text of a project together with its use count, last use date, synonym length
 * limits and combination count, validity, weight and audit fields. It serves as an
 * ITextSeletableItem and reports changes through INotifyPropertyChanged. Every setter compares
 * with the stored value, returns early when equal, assigns the field and only then raises
 * PropertyChanged, so handlers read the new value. There is no constructor, so fields start at
 * their defaults: booleans false, nullables null, and CreateDate at DateTime.MinValue.
 */
using System;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Runtime object for ProjectTitle
    /// </summary>
    public class ProjectTitle : ITextSeletableItem, INotifyPropertyChanged
    {
        /// <summary>Title Id</summary>
        public long ProjectTitleId
        {
            get { return _ProjectTitleId; }
            set
            {
                // The id is a plain long, so a direct == check is enough to skip a repeated value.
                if (_ProjectTitleId == value)
                {
                    return;
                }

                _ProjectTitleId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.ProjectTitleId)));
            }
        }
        private long _ProjectTitleId;

        /// <summary>Project Id</summary>
        public long? ProjectId
        {
            get { return _ProjectId; }
            set
            {
                // Object.Equals boxes both sides; a null long? boxes to a null reference, so null
                // to null is equal, while 3 to 3 compares the boxed values and is also equal.
                if (Object.Equals(_ProjectId, value))
                {
                    return;
                }

                _ProjectId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.ProjectId)));
            }
        }
        private long? _ProjectId;

        /// <summary>Title</summary>
        public string Text
        {
            get { return _Text; }
            set
            {
                // Ordinal comparison counts two nulls as equal and tells letter case apart, so
                // changing only the case of a title still notifies.
                if (String.Equals(_Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Text = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Text)));
            }
        }
        private string _Text;

        /// <summary>Count of tries using</summary>
        public long? UseCount
        {
            get { return _UseCount; }
            set
            {
                // A null count and a count of 0 are not equal, so the first set from null to 0
                // raises the event.
                if (Object.Equals(_UseCount, value))
                {
                    return;
                }

                _UseCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.UseCount)));
            }
        }
        private long? _UseCount;

        /// <summary>Is using for posting on sites</summary>
        public bool IsUsed
        {
            get { return _IsUsed; }
            set
            {
                if (_IsUsed == value)
                {
                    return;
                }

                _IsUsed = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IsUsed)));
            }
        }
        private bool _IsUsed;

        /// <summary>Weight</summary>
        public long Weight
        {
            get { return _Weight; }
            set
            {
                if (_Weight == value)
                {
                    return;
                }

                _Weight = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Weight)));
            }
        }
        private long _Weight;

        /// <summary>Minimum length synonyms containing in text</summary>
        public long? SynonymsMinTextLength
        {
            get { return _SynonymsMinTextLength; }
            set
            {
                // The minimum is stored on its own; the setter does not compare it with
                // SynonymsMaxTextLength, so a value of 10 is kept even when the maximum is 5.
                if (Object.Equals(_SynonymsMinTextLength, value))
                {
                    return;
                }

                _SynonymsMinTextLength = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.SynonymsMinTextLength)));
            }
        }
        private long? _SynonymsMinTextLength;

        /// <summary>Maximum length synonyms containing in text</summary>
        public long? SynonymsMaxTextLength
        {
            get { return _SynonymsMaxTextLength; }
            set
            {
                // The maximum is likewise stored without reference to SynonymsMinTextLength or to
                // the text length.
                if (Object.Equals(_SynonymsMaxTextLength, value))
                {
                    return;
                }

                _SynonymsMaxTextLength = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.SynonymsMaxTextLength)));
            }
        }
        private long? _SynonymsMaxTextLength;

        /// <summary>Case combination count in text</summary>
        public long? SynonymsCombinationCount
        {
            get { return _SynonymsCombinationCount; }
            set
            {
                if (Object.Equals(_SynonymsCombinationCount, value))
                {
                    return;
                }

                _SynonymsCombinationCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.SynonymsCombinationCount)));
            }
        }
        private long? _SynonymsCombinationCount;

        /// <summary>Is valid</summary>
        public bool? IsValid
        {
            get { return _IsValid; }
            set
            {
                // IsValid has three states (true, false, null), so a move from null to false
                // counts as a change and notifies.
                if (Object.Equals(_IsValid, value))
                {
                    return;
                }

                _IsValid = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IsValid)));
            }
        }
        private bool? _IsValid;

        /// <summary>Last use date/time</summary>
        public DateTime? LastUseDate
        {
            get { return _LastUseDate; }
            set
            {
                // Two nulls are equal and a date against null differs, so both the first use and
                // clearing the date raise the event.
                if (Object.Equals(_LastUseDate, value))
                {
                    return;
                }

                _LastUseDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.LastUseDate)));
            }
        }
        private DateTime? _LastUseDate;

        /// <summary>Create date</summary>
        public DateTime CreateDate
        {
            get { return _CreateDate; }
            set
            {
                // Boxed DateTime values compare by ticks alone, so a value with the same ticks but
                // a different Kind counts as equal and raises nothing.
                if (Object.Equals(_CreateDate, value))
                {
                    return;
                }

                _CreateDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.CreateDate)));
            }
        }
        /// <summary>
        /// Until it is set, this holds DateTime.MinValue instead of null, so a title that has never
        /// been saved still reports a create date.
        /// </summary>
        private DateTime _CreateDate;

        /// <summary>User Id who have created record</summary>
        public long? CreateUserId
        {
            get { return _CreateUserId; }
            set
            {
                if (Object.Equals(_CreateUserId, value))
                {
                    return;
                }

                _CreateUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.CreateUserId)));
            }
        }
        private long? _CreateUserId;

        /// <summary>Modify date</summary>
        public DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (Object.Equals(_ModifyDate, value))
                {
                    return;
                }

                _ModifyDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.ModifyDate)));
            }
        }
        private DateTime? _ModifyDate;

        /// <summary>User Id who have modified record</summary>
        public long? ModifyUserId
        {
            get { return _ModifyUserId; }
            set
            {
                if (Object.Equals(_ModifyUserId, value))
                {
                    return;
                }

                _ModifyUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.ModifyUserId)));
            }
        }
        private long? _ModifyUserId;

        /// <summary>Delete date</summary>
        public DateTime? DeleteDate
        {
            get { return _DeleteDate; }
            set
            {
                if (Object.Equals(_DeleteDate, value))
                {
                    return;
                }

                _DeleteDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.DeleteDate)));
            }
        }
        private DateTime? _DeleteDate;

        /// <summary>User Id who have deleted record</summary>
        public long? DeleteUserId
        {
            get { return _DeleteUserId; }
            set
            {
                if (Object.Equals(_DeleteUserId, value))
                {
                    return;
                }

                _DeleteUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.DeleteUserId)));
            }
        }
        private long? _DeleteUserId;

        /// <summary>Enabled</summary>
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // Unlike the nullable flags above, IsEnabled is a plain bool and starts false, so
                // its first assignment of false raises no event.
                if (_IsEnabled == value)
                {
                    return;
                }

                _IsEnabled = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IsEnabled)));
            }
        }
        private bool _IsEnabled;

        /// <summary>Is active</summary>
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                if (_IsActive == value)
                {
                    return;
                }

                _IsActive = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IsActive)));
            }
        }
        private bool _IsActive;

        /// <summary>Event on property changed</summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>On property changed event</summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot cause a call on null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
