/*
 * Holds one form field group record as bindable properties: a name, a display order, ids, audit
 * dates and user ids, flags, a SiteType reference and two child collections. The constructor seeds
 * both collections with empty HashSets so callers can add to them straight away. Every setter
 * follows the same compare, store and notify sequence, calling OnPropertyChanged with its own name
 * only when the value actually changes. Notifications cover only replacing a property's value;
 * adding or removing items inside the collections raises nothing here, because HashSet does not
 * report such changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    public class FormFieldGroup : INotifyPropertyChanged
    {
        private long _FormFieldGroupId;
        private Nullable<long> _SiteTypeId;
        private Nullable<long> _LangId;
        private string _Name;
        private int _Order;
        private string _TimestampUpdate;
        private bool _IsUserCreated;
        private long _ext_id_form_field_group;
        private long _ext_id_form_field_group_site_type;
        private long _ext_id_site_type;
        private Nullable<System.DateTime> _CreateDate;
        private Nullable<long> _CreateUserId;
        private Nullable<System.DateTime> _ModifyDate;
        private Nullable<long> _ModifyUserId;
        private Nullable<System.DateTime> _DeleteDate;
        private Nullable<long> _DeleteUserId;
        private bool _IsEnabled;
        private bool _IsActive;
        /// <summary>
        /// Both collection fields are non-null after construction, but their setters accept null,
        /// so reading code cannot rely on them staying populated.
        /// </summary>
        private System.Collections.Generic.ICollection<ProjectUserCreatedFormFieldGroup> _ProjectUserCreatedFormFieldGroups;
        private SiteType _SiteType;
        private ICollection<FormField> _FormFields;
    
        /// <summary>
        /// Assigns through the setters rather than the fields, which raises PropertyChanged twice;
        /// no handler can be attached yet at that point, so the calls do nothing beyond storing the
        /// sets.
        /// </summary>
        public FormFieldGroup()
        {
            // HashSet uses each item's Equals and GetHashCode, so adding an item that compares
            // equal to one already held is ignored.
            ProjectUserCreatedFormFieldGroups = new HashSet<ProjectUserCreatedFormFieldGroup>();
            FormFields = new HashSet<FormField>();
        }

        public long FormFieldGroupId
        {
            get { return _FormFieldGroupId; }
            set
            {
                if (_FormFieldGroupId != value)
                {
                    // The notification follows the assignment, so a handler reacting to
                    // FormFieldGroupId sees the new id when it reads the property.
                    _FormFieldGroupId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(FormFieldGroupId)));
                }
            }
        }

        public Nullable<long> SiteTypeId
        {
            get { return _SiteTypeId; }
            set
            {
                // Null and a stored value compare unequal, so changing SiteTypeId from 3 to null
                // raises the event, while setting null over null does not.
                if (!Equals(_SiteTypeId, value))
                {
                    _SiteTypeId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SiteTypeId)));
                }
            }
        }

        public Nullable<long> LangId
        {
            get { return _LangId; }
            set
            {
                if (!Equals(_LangId, value))
                {
                    _LangId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(LangId)));
                }
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                // Ordinal, case-sensitive comparison: renaming Login to login raises a change, and
                // null is treated as different from an empty string.
                if (!string.Equals(_Name, value, StringComparison.Ordinal))
                {
                    _Name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
                }
            }
        }

        public int Order
        {
            get { return _Order; }
            set
            {
                // Order is an int compared by value; the setter accepts any value, including
                // negatives and values that repeat another group's order.
                if (_Order != value)
                {
                    _Order = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Order)));
                }
            }
        }

        public string TimestampUpdate
        {
            get { return _TimestampUpdate; }
            set
            {
                if (!string.Equals(_TimestampUpdate, value, StringComparison.Ordinal))
                {
                    _TimestampUpdate = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(TimestampUpdate)));
                }
            }
        }

        public bool IsUserCreated
        {
            get { return _IsUserCreated; }
            set
            {
                if (_IsUserCreated != value)
                {
                    _IsUserCreated = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsUserCreated)));
                }
            }
        }

        public long ext_id_form_field_group
        {
            get { return _ext_id_form_field_group; }
            set
            {
                if (_ext_id_form_field_group != value)
                {
                    _ext_id_form_field_group = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ext_id_form_field_group)));
                }
            }
        }

        public long ext_id_form_field_group_site_type
        {
            get { return _ext_id_form_field_group_site_type; }
            set
            {
                if (_ext_id_form_field_group_site_type != value)
                {
                    _ext_id_form_field_group_site_type = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ext_id_form_field_group_site_type)));
                }
            }
        }

        public long ext_id_site_type
        {
            get { return _ext_id_site_type; }
            set
            {
                if (_ext_id_site_type != value)
                {
                    _ext_id_site_type = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ext_id_site_type)));
                }
            }
        }

        public Nullable<System.DateTime> CreateDate
        {
            get { return _CreateDate; }
            set
            {
                // DateTime values are equal when their ticks match, whatever their Kind, so such a
                // write stores nothing and raises no event.
                if (!Equals(_CreateDate, value))
                {
                    _CreateDate = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(CreateDate)));
                }
            }
        }

        public Nullable<long> CreateUserId
        {
            get { return _CreateUserId; }
            set
            {
                if (!Equals(_CreateUserId, value))
                {
                    _CreateUserId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(CreateUserId)));
                }
            }
        }

        public Nullable<System.DateTime> ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (!Equals(_ModifyDate, value))
                {
                    _ModifyDate = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ModifyDate)));
                }
            }
        }

        public Nullable<long> ModifyUserId
        {
            get { return _ModifyUserId; }
            set
            {
                if (!Equals(_ModifyUserId, value))
                {
                    _ModifyUserId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ModifyUserId)));
                }
            }
        }

        public Nullable<System.DateTime> DeleteDate
        {
            get { return _DeleteDate; }
            set
            {
                if (!Equals(_DeleteDate, value))
                {
                    _DeleteDate = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DeleteDate)));
                }
            }
        }

        public Nullable<long> DeleteUserId
        {
            get { return _DeleteUserId; }
            set
            {
                if (!Equals(_DeleteUserId, value))
                {
                    _DeleteUserId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DeleteUserId)));
                }
            }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsEnabled)));
                }
            }
        }

        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsActive)));
                }
            }
        }

        public virtual System.Collections.Generic.ICollection<ProjectUserCreatedFormFieldGroup> ProjectUserCreatedFormFieldGroups
        {
            get { return _ProjectUserCreatedFormFieldGroups; }
            set
            {
                // While the current value is a HashSet, the comparison falls back to reference
                // identity. Assigning a new set with the same items therefore raises the event,
                // while adding to the current set raises nothing.
                if (!Equals(_ProjectUserCreatedFormFieldGroups, value))
                {
                    _ProjectUserCreatedFormFieldGroups = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProjectUserCreatedFormFieldGroups)));
                }
            }
        }


        public virtual SiteType SiteType
        {
            get { return _SiteType; }
            set
            {
                // SiteType is compared with object.Equals, so the equality SiteType defines
                // decides the outcome; SiteTypeId is a separate property and is not updated along
                // with it.
                if (!Equals(_SiteType, value))
                {
                    _SiteType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SiteType)));
                }
            }
        }

        public virtual ICollection<FormField> FormFields
        {
            get { return _FormFields; }
            set
            {
                // Replacing FormFields does not set FormFieldGroup or FormFieldGroupId on the
                // FormField items it holds; each FormField keeps those links itself.
                if (!Equals(_FormFields, value))
                {
                    _FormFields = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(FormFields)));
                }
            }
        }

        /// <summary>
        /// Applies NonSerialized to the hidden delegate field behind the event, which keeps
        /// attached handlers out of any serialization that honors the attribute.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// Reads PropertyChanged once into a local, so the null check and the call see the same
        /// delegate even if handlers are removed concurrently. It is protected so that subclasses
        /// can raise notifications for their own properties.
        /// </summary>
        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }
    }
}
