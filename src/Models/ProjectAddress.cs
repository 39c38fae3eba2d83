/*
 * Holds one project address record for data binding, and raises PropertyChanged whenever a
 * property actually changes. Every setter follows the same path: it compares the incoming value
 * with the backing field and returns early if they are equal. Otherwise it stores the value and
 * calls OnPropertyChanged with the property's name. Because of that early return, reassigning an
 * unchanged value is silent, so bindings are not refreshed and listeners see no event. Nothing is
 * validated, so null strings and any id values are accepted as they are.
 */
using System;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    public class ProjectAddress : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the setters write the backing fields; writing a field directly skips the change
        /// event, so listeners will miss the update.
        /// </summary>
        long projectAddressId;
        public long ProjectAddressId
        {
            get
            {
                return projectAddressId;
            }
            set
            {
                if (projectAddressId == value) return;
                projectAddressId = value;
                // The name literal must match the property name exactly; after a rename, a stale
                // string makes bound views miss the change.
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectAddressId"));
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
                // Nullable.Equals treats two nulls as equal and null versus any number as
                // different, so going from null to 0 still raises the event.
                if (Nullable.Equals(projectId, value)) return;
                projectId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectId"));
            }
        }

        string url;
        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                // Ordinal comparison is case-sensitive: changing "home" to "Home" counts as a
                // change and notifies, while assigning an equal string does not.
                if (string.Equals(url, value, StringComparison.Ordinal)) return;
                url = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Url"));
            }
        }

        string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        string title;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Title"));
            }
        }

        string shortcut;
        public string Shortcut
        {
            get
            {
                return shortcut;
            }
            set
            {
                if (string.Equals(shortcut, value, StringComparison.Ordinal)) return;
                shortcut = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Shortcut"));
            }
        }

        /// <summary>
        /// Non-nullable, unlike ModifyDate and DeleteDate, so an address whose create date was
        /// never set reads as DateTime.MinValue rather than null.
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
                // DateTime equality compares ticks only, so a value that differs just in Kind
                // (local vs UTC) is treated as unchanged and raises nothing.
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

        /// <summary>
        /// The field: target puts NonSerialized on the event's delegate field, so if the object is
        /// binary-serialized its subscribers are not carried along.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var eh = PropertyChanged;
            if (eh != null)
                eh(this, eventArgs);
        }
    }
}
