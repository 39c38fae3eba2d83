/*
 * Represents a group of user-created form field texts tied to a project, with change notification
 * for data binding. Scalar setters store a value and call OnPropertyChanged only when it differs
 * from the current one, and the two navigation properties do the same using object equality. The
 * constructor gives the text collection an empty HashSet, so callers can add items straight away.
 * Adding or removing items raises no event, because only reassigning the whole collection goes
 * through the setter. FormFieldGroupId and FormFieldGroup are independent, so setting one does not
 * update the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    public class ProjectUserCreatedFormFieldGroup : INotifyPropertyChanged
    {
        /// <summary>
        /// Starting with an empty set means code that reads the collection never sees null unless
        /// someone later assigns null.
        /// </summary>
        public ProjectUserCreatedFormFieldGroup()
        {
            ProjectUserCreatedFormFieldTexts = new HashSet<ProjectUserCreatedFormFieldText>();
        }

        long projectUserCreatedFormFieldGroupId;
        public long ProjectUserCreatedFormFieldGroupId
        {
            get
            {
                return projectUserCreatedFormFieldGroupId;
            }
            set
            {
                if (projectUserCreatedFormFieldGroupId == value) return;
                projectUserCreatedFormFieldGroupId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectUserCreatedFormFieldGroupId"));
            }
        }

        long? projectId;
        public long? ProjectId
        {
            get
            {
                return projectId;
            }
            set
            {
                // Ids are nullable, so null means unset; Nullable.Equals makes a move from null to
                // 0 a real change that notifies.
                if (Nullable.Equals(projectId, value)) return;
                projectId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectId"));
            }
        }

        long? formFieldGroupId;
        public long? FormFieldGroupId
        {
            get
            {
                return formFieldGroupId;
            }
            set
            {
                if (Nullable.Equals(formFieldGroupId, value)) return;
                formFieldGroupId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FormFieldGroupId"));
            }
        }

        /// <summary>
        /// Nullable here, so an unset create date reads as null instead of DateTime.MinValue; going
        /// from null to a date, and back, both raise the event.
        /// </summary>
        DateTime? createDate;
        public DateTime? CreateDate
        {
            get
            {
                return createDate;
            }
            set
            {
                if (Nullable.Equals(createDate, value)) return;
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

        /// <summary>
        /// Three-state, unlike IsActive: null, false and true are all distinct, so moving from null
        /// to false counts as a change and notifies.
        /// </summary>
        bool? isEnabled;
        public bool? IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (Nullable.Equals(isEnabled, value)) return;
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

        ICollection<ProjectUserCreatedFormFieldText> projectUserCreatedFormFieldTexts;
        /// <summary>
        /// Virtual, so a derived type may override it; for a HashSet, and any other collection that
        /// does not override Equals, the setter's check is reference equality, so assigning another
        /// set with the same items still notifies.
        /// </summary>
        public virtual ICollection<ProjectUserCreatedFormFieldText> ProjectUserCreatedFormFieldTexts
        {
            get
            {
                return projectUserCreatedFormFieldTexts;
            }
            set
            {
                // Mutating the set in place bypasses this setter, so PropertyChanged listeners are
                // not told when texts are added or removed.
                if (Equals(projectUserCreatedFormFieldTexts, value)) return;
                projectUserCreatedFormFieldTexts = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectUserCreatedFormFieldTexts"));
            }
        }


        FormFieldGroup formFieldGroup;
        public virtual FormFieldGroup FormFieldGroup
        {
            get
            {
                return formFieldGroup;
            }
            set
            {
                // Static Equals handles nulls first and then defers to whatever Equals
                // FormFieldGroup defines, so whether this notifies depends on that type's
                // equality.
                if (Equals(formFieldGroup, value)) return;
                formFieldGroup = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FormFieldGroup"));
            }
        }

        /// <summary>
        /// Subscribers are kept out of binary serialization of the group, so a deserialized
        /// instance starts with no handlers and they must subscribe again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The local copy guards against the only subscriber detaching between the null check
            // and the invocation.
            var eh = PropertyChanged;
            if (eh != null)
                eh(this, eventArgs);
        }
    }
}
