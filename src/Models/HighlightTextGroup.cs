/*
 * Holds one highlight text group record: its id, language key, name, colour, audit dates and user
 * ids, two flags and the collection of HighlightText items in it, and raises PropertyChanged when
 * a setter stores a differing value. Each setter compares, stores and then notifies through
 * OnPropertyChanged. The constructor starts the collection as an empty HashSet, so HighlightTexts
 * is not null unless a caller later assigns null. Adding or removing items in that collection goes
 * unreported by this class; only replacing the whole collection raises an event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    public class HighlightTextGroup : INotifyPropertyChanged
    {
        private long highlightTextGroupId;
        private Nullable<long> langId;
        private string name;
        /// <summary>
        /// Free text with no format check; any string, including null, is accepted.
        /// </summary>
        private string color;
        private Nullable<long> extIdHighlightTextGroup;
        private string timestampUpdate;
        private bool isUserCreated;
        private Nullable<System.DateTime> createDate;
        private Nullable<long> createUserId;
        private Nullable<System.DateTime> modifyDate;
        private Nullable<long> modifyUserId;
        private Nullable<System.DateTime> deleteDate;
        private Nullable<long> deleteUserId;
        private bool isEnabled;
        private bool isActive;
        private ICollection<HighlightText> highlightTexts;

        /// <summary>
        /// Applies to the event's backing field, so handlers are not carried along when a formatter
        /// that honours NonSerialized processes the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public HighlightTextGroup()
        {
            // Assigned through the property rather than the field; the event it raises has no
            // subscribers yet during construction. HighlightText does not override Equals or
            // GetHashCode, so this set tells items apart by reference: adding one instance twice
            // keeps one entry, while two instances with the same id are both kept.
            this.HighlightTexts = new HashSet<HighlightText>();
        }
    
        public long HighlightTextGroupId
        {
            get { return highlightTextGroupId; }
            set
            {
                if (highlightTextGroupId == value) return;
                highlightTextGroupId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HighlightTextGroupId"));
            }
        }

        public Nullable<long> LangId
        {
            get { return langId; }
            set
            {
                // Two nulls count as equal here, so clearing an already null key raises nothing.
                if (Nullable.Equals(langId, value)) return;
                langId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LangId"));
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                // Case-sensitive: renaming "Main" to "main" raises a change.
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        public string Color
        {
            get { return color; }
            set
            {
                if (string.Equals(color, value, StringComparison.Ordinal)) return;
                color = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Color"));
            }
        }

        public Nullable<long> ext_id_highlight_text_group
        {
            get { return extIdHighlightTextGroup; }
            set
            {
                if (Nullable.Equals(extIdHighlightTextGroup, value)) return;
                extIdHighlightTextGroup = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ext_id_highlight_text_group"));
            }
        }

        public string TimestampUpdate
        {
            get { return timestampUpdate; }
            set
            {
                // Compared as plain text, not as a parsed time.
                if (string.Equals(timestampUpdate, value, StringComparison.Ordinal)) return;
                timestampUpdate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("TimestampUpdate"));
            }
        }

        public bool IsUserCreated
        {
            get { return isUserCreated; }
            set
            {
                if (isUserCreated == value) return;
                isUserCreated = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsUserCreated"));
            }
        }

        public Nullable<System.DateTime> CreateDate
        {
            get { return createDate; }
            set
            {
                // DateTime equality looks at ticks alone, so a value differing only in Kind raises
                // no event.
                if (Nullable.Equals(createDate, value)) return;
                createDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CreateDate"));
            }
        }

        public Nullable<long> CreateUserId
        {
            get { return createUserId; }
            set
            {
                if (Nullable.Equals(createUserId, value)) return;
                createUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CreateUserId"));
            }
        }

        public Nullable<System.DateTime> ModifyDate
        {
            get { return modifyDate; }
            set
            {
                if (Nullable.Equals(modifyDate, value)) return;
                modifyDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ModifyDate"));
            }
        }

        public Nullable<long> ModifyUserId
        {
            get { return modifyUserId; }
            set
            {
                if (Nullable.Equals(modifyUserId, value)) return;
                modifyUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ModifyUserId"));
            }
        }

        public Nullable<System.DateTime> DeleteDate
        {
            get { return deleteDate; }
            set
            {
                if (Nullable.Equals(deleteDate, value)) return;
                deleteDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DeleteDate"));
            }
        }

        public Nullable<long> DeleteUserId
        {
            get { return deleteUserId; }
            set
            {
                if (Nullable.Equals(deleteUserId, value)) return;
                deleteUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DeleteUserId"));
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                // Setting false on a new instance raises nothing, since the field already defaults
                // to false.
                if (isEnabled == value) return;
                isEnabled = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsEnabled"));
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive == value) return;
                isActive = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsActive"));
            }
        }
    
        public virtual ICollection<HighlightText> HighlightTexts
        {
            get { return highlightTexts; }
            set
            {
                // Reference check for HashSet and most collections, so assigning the same instance
                // is silent and any other instance notifies even when its contents match.
                // Assigning null is accepted, and later reads then return null.
                if (object.Equals(highlightTexts, value)) return;
                highlightTexts = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HighlightTexts"));
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The local copy protects the invocation from a handler removed between the null check
            // and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Runs each handler synchronously; an exception propagates to the setter after the
                // field is already updated.
                handler(this, eventArgs);
            }
        }
    }
}
