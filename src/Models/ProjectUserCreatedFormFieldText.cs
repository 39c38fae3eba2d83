/*
 * Holds one piece of user-created text that belongs to a form field group, together with usage
 * counters, weighting, synonym-length settings and audit timestamps. It notifies bound views when
 * any of these values changes. Each setter stores the value and calls OnPropertyChanged only if it
 * differs from the backing field, so repeated assignments of the same value stay silent. The
 * object links back to its group twice, through ProjectUserCreatedFormFieldGroupId and through the
 * ProjectUserCreatedFormFieldGroup reference. Neither setter updates the other, and neither adds
 * this text to the group's collection, so callers must keep all three in step. The members shown
 * here also satisfy ITextSeletableItem.
 */
using System;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    public class ProjectUserCreatedFormFieldText : ITextSeletableItem, INotifyPropertyChanged
    {
        long projectUserCreatedFormFieldTextId;
        public long ProjectUserCreatedFormFieldTextId
        {
            get
            {
                return projectUserCreatedFormFieldTextId;
            }
            set
            {
                if (projectUserCreatedFormFieldTextId == value) return;
                projectUserCreatedFormFieldTextId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectUserCreatedFormFieldTextId"));
            }
        }

        /// <summary>
        /// Foreign-key style link to the owning group; changing it does not touch the
        /// ProjectUserCreatedFormFieldGroup reference below, so the two can disagree until both are
        /// set.
        /// </summary>
        long? projectUserCreatedFormFieldGroupId;
        public long? ProjectUserCreatedFormFieldGroupId
        {
            get
            {
                return projectUserCreatedFormFieldGroupId;
            }
            set
            {
                if (Nullable.Equals(projectUserCreatedFormFieldGroupId, value)) return;
                projectUserCreatedFormFieldGroupId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectUserCreatedFormFieldGroupId"));
            }
        }

        string text;
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                // Ordinal comparison: a change in letter case alone counts as a change and raises
                // the event, and null and the empty string are also treated as different.
                if (string.Equals(text, value, StringComparison.Ordinal)) return;
                text = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Text"));
            }
        }

        /// <summary>
        /// Nullable, so null and 0 are distinct values and moving between them notifies; nothing in
        /// this class increments it.
        /// </summary>
        long? useCount;
        public long? UseCount
        {
            get
            {
                return useCount;
            }
            set
            {
                if (Nullable.Equals(useCount, value)) return;
                useCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UseCount"));
            }
        }

        /// <summary>
        /// IsUsed is separate from UseCount and LastUseDate; setting one never updates the others,
        /// so callers set each one themselves.
        /// </summary>
        bool isUsed;
        public bool IsUsed
        {
            get
            {
                return isUsed;
            }
            set
            {
                if (isUsed == value) return;
                isUsed = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsUsed"));
            }
        }

        /// <summary>
        /// Non-nullable, so a new text starts with a weight of 0 until a caller sets it.
        /// </summary>
        long weight;
        public long Weight
        {
            get
            {
                return weight;
            }
            set
            {
                if (weight == value) return;
                weight = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Weight"));
            }
        }

        /// <summary>
        /// The minimum and maximum are stored independently; any relation between them is up to the
        /// caller.
        /// </summary>
        long? synonymsMinTextLength;
        public long? SynonymsMinTextLength
        {
            get
            {
                return synonymsMinTextLength;
            }
            set
            {
                if (Nullable.Equals(synonymsMinTextLength, value)) return;
                synonymsMinTextLength = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SynonymsMinTextLength"));
            }
        }

        long? synonymsMaxTextLength;
        public long? SynonymsMaxTextLength
        {
            get
            {
                return synonymsMaxTextLength;
            }
            set
            {
                if (Nullable.Equals(synonymsMaxTextLength, value)) return;
                synonymsMaxTextLength = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SynonymsMaxTextLength"));
            }
        }

        long? synonymsCombinationCount;
        public long? SynonymsCombinationCount
        {
            get
            {
                return synonymsCombinationCount;
            }
            set
            {
                if (Nullable.Equals(synonymsCombinationCount, value)) return;
                synonymsCombinationCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SynonymsCombinationCount"));
            }
        }

        /// <summary>
        /// Three-state: null, true and false are all distinct, so the first assignment of false to
        /// a new text notifies.
        /// </summary>
        bool? isValid;
        public bool? IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                if (Nullable.Equals(isValid, value)) return;
                isValid = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsValid"));
            }
        }

        DateTime? lastUseDate;
        public DateTime? LastUseDate
        {
            get
            {
                return lastUseDate;
            }
            set
            {
                if (Nullable.Equals(lastUseDate, value)) return;
                lastUseDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LastUseDate"));
            }
        }

        /// <summary>
        /// Non-nullable, so an unset create date reads as DateTime.MinValue; equality compares
        /// ticks only, so changing just the Kind raises nothing.
        /// </summary>
        DateTime createDate;
        public DateTime CreateDate
        {
            get
            {
                return createDate;
            }
            set
            {
                if (DateTime.Equals(createDate, value)) return;
                createDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CreateDate"));
            }
        }

        long? createUserId;
        public long? CreateUserId
        {
            get
            {
                return createUserId;
            }
            set
            {
                if (Nullable.Equals(createUserId, value)) return;
                createUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CreateUserId"));
            }
        }

        DateTime? modifyDate;
        public DateTime? ModifyDate
        {
            get
            {
                return modifyDate;
            }
            set
            {
                if (Nullable.Equals(modifyDate, value)) return;
                modifyDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ModifyDate"));
            }
        }

        long? modifyUserId;
        public long? ModifyUserId
        {
            get
            {
                return modifyUserId;
            }
            set
            {
                if (Nullable.Equals(modifyUserId, value)) return;
                modifyUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ModifyUserId"));
            }
        }

        /// <summary>
        /// DeleteDate and DeleteUserId are plain values; setting them does not change IsActive or
        /// IsEnabled, and the text stays in any collection that holds it.
        /// </summary>
        DateTime? deleteDate;
        public DateTime? DeleteDate
        {
            get
            {
                return deleteDate;
            }
            set
            {
                if (Nullable.Equals(deleteDate, value)) return;
                deleteDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DeleteDate"));
            }
        }

        long? deleteUserId;
        public long? DeleteUserId
        {
            get
            {
                return deleteUserId;
            }
            set
            {
                if (Nullable.Equals(deleteUserId, value)) return;
                deleteUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DeleteUserId"));
            }
        }

        bool isEnabled;
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsEnabled"));
            }
        }

        bool isActive;
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive == value) return;
                isActive = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsActive"));
            }
        }

        ProjectUserCreatedFormFieldGroup projectUserCreatedFormFieldGroup;
        /// <summary>
        /// Virtual, so a derived type can override it; the static Equals call handles nulls and
        /// then uses the group's own Equals, which compares references because that class does not
        /// override it.
        /// </summary>
        public virtual ProjectUserCreatedFormFieldGroup ProjectUserCreatedFormFieldGroup
        {
            get
            {
                return projectUserCreatedFormFieldGroup;
            }
            set
            {
                // Assigning a group here does not add this text to that group's
                // ProjectUserCreatedFormFieldTexts set, nor remove it from the previous group's
                // set.
                if (Equals(projectUserCreatedFormFieldGroup, value)) return;
                projectUserCreatedFormFieldGroup = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectUserCreatedFormFieldGroup"));
            }
        }

        /// <summary>
        /// Kept out of binary serialization, so a deserialized text starts with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Taking a snapshot of the handler list means a removal on another thread cannot null
            // it between the check and the call.
            var eh = PropertyChanged;
            if (eh != null)
                eh(this, eventArgs);
        }
    }
}
