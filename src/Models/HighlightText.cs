/*
 * Holds one highlight text record: its own id, the key of its group, the text, audit dates and
 * user ids, two flags and a reference to the group object, and raises PropertyChanged when a
 * setter stores a value that differs from the current one. Every setter runs the same order of
 * compare, store, then notify through OnPropertyChanged, so a listener reading the property during
 * the event sees the new value. The group key and the group reference are separate fields, and
 * nothing here keeps them in agreement.
 */
using System;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    public class HighlightText : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at 0 until assigned; the property over it is spelled HiglightTextId, and the
        /// event name string must match that spelling exactly.
        /// </summary>
        private long higlightTextId;
        private Nullable<long> highlightTextGroupId;
        private string text;
        private Nullable<long> extIdHighlightText;
        private string timestampUpdate;
        private Nullable<System.DateTime> createDate;
        private bool isUserCreated;
        private Nullable<long> createUserId;
        private Nullable<System.DateTime> modifyDate;
        private Nullable<long> modifyUserId;
        private Nullable<System.DateTime> deleteDate;
        private Nullable<long> deleteUserId;
        private bool isEnabled;
        private bool isActive;
        private HighlightTextGroup highlightTextGroup;

        /// <summary>
        /// The attribute targets the event's backing field, so subscribed handlers are left out
        /// when the object goes through a formatter that honours NonSerialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public long HiglightTextId
        {
            get { return higlightTextId; }
            set
            {
                // The early return means assigning the current value raises no event, e.g. 5 to 5
                // stays silent while 5 to 6 notifies.
                if (higlightTextId == value) return;
                higlightTextId = value;
                // The name string must match the property name exactly; renaming the property
                // without updating it leaves bound listeners waiting for a name that never
                // arrives.
                OnPropertyChanged(new PropertyChangedEventArgs("HiglightTextId"));
            }
        }

        public Nullable<long> HighlightTextGroupId
        {
            get { return highlightTextGroupId; }
            set
            {
                // Nullable.Equals counts two nulls as equal and null against a value as different,
                // so null to 3 notifies and null to null does not.
                if (Nullable.Equals(highlightTextGroupId, value)) return;
                highlightTextGroupId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HighlightTextGroupId"));
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                // Ordinal comparison is case-sensitive: "abc" to "ABC" notifies, and so does null
                // to "", since null and the empty string are not equal.
                if (string.Equals(text, value, StringComparison.Ordinal)) return;
                text = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Text"));
            }
        }

        public Nullable<long> ext_id_highlight_text
        {
            get { return extIdHighlightText; }
            set
            {
                if (Nullable.Equals(extIdHighlightText, value)) return;
                extIdHighlightText = value;
                // The event carries the underscore name exactly as the property is declared.
                OnPropertyChanged(new PropertyChangedEventArgs("ext_id_highlight_text"));
            }
        }

        public string TimestampUpdate
        {
            get { return timestampUpdate; }
            set
            {
                // The timestamp is a string compared character by character, not parsed as a time,
                // so two spellings of the same moment count as a change.
                if (string.Equals(timestampUpdate, value, StringComparison.Ordinal)) return;
                timestampUpdate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("TimestampUpdate"));
            }
        }

        public Nullable<System.DateTime> CreateDate
        {
            get { return createDate; }
            set
            {
                // DateTime equality compares ticks only, so the same ticks with a different Kind
                // count as unchanged and raise no event.
                if (Nullable.Equals(createDate, value)) return;
                createDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CreateDate"));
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
    
        public virtual HighlightTextGroup HighlightTextGroup
        {
            get { return highlightTextGroup; }
            set
            {
                // HighlightTextGroup does not override Equals, so this is a reference check: a
                // different instance holding identical values still notifies. Setting it changes
                // neither HighlightTextGroupId nor the group's HighlightTexts collection.
                if (object.Equals(highlightTextGroup, value)) return;
                highlightTextGroup = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HighlightTextGroup"));
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Handlers run synchronously on the setter's thread; if one throws, the exception
                // reaches the setter's caller after the new value has already been stored.
                handler(this, eventArgs);
            }
        }
    }
}
