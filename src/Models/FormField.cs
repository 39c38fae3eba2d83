/*
 * Holds one form field record as bindable properties: a CSS selector string, several ids, audit
 * dates and user ids, enabled and active flags, and references to a FormFieldGroup and a Site.
 * Each setter compares the incoming value with its backing field. Only when they differ does it
 * store the value and call OnPropertyChanged with the property's own name, so listeners such as
 * WPF data bindings get one notification per real change. No setter touches another property, so
 * FormFieldGroupId and FormFieldGroup, or SiteId and Site, are set independently and are not kept
 * in step here.
 */
using System;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{    
    public class FormField : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start at their defaults (0, null, false) and change only through the
        /// matching setter below; writing a field directly would skip the change notification.
        /// </summary>
        private long _FormFieldId;
        private Nullable<long> _FormFieldGroupId;
        private Nullable<long> _SiteId;
        private string _CSSSelector;
        private long _ext_id_form_field_group_site_type;
        private Nullable<long> _ext_id_form_field;
        private Nullable<long> _ext_id_site;
        private string _TimestampUpdate;
        private bool _IsUserCreated;
        private Nullable<System.DateTime> _CreateDate;
        private Nullable<long> _CreateUserId;
        private Nullable<System.DateTime> _ModifyDate;
        private Nullable<long> _ModifyUserId;
        private Nullable<System.DateTime> _DeleteDate;
        private Nullable<long> _DeleteUserId;
        private bool _IsEnabled;
        private bool _IsActive;
        private FormFieldGroup _FormFieldGroup;
        private Site _Site;
    
        public long FormFieldId
        {
            get { return _FormFieldId; }
            set
            {
                // Plain value comparison: assigning 7 when the field already holds 7 returns
                // without raising anything, so repeated writes from a two-way binding do not echo
                // back.
                if (_FormFieldId != value)
                {
                    // The field is written before the event fires, so handlers that read
                    // FormFieldId back already see the new value.
                    _FormFieldId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(FormFieldId)));
                }
            }
        }

        public Nullable<long> FormFieldGroupId
        {
            get { return _FormFieldGroupId; }
            set
            {
                // The static object.Equals boxes both nullable values: two nulls compare equal,
                // but null against 0 does not, so clearing an id that held 0 still raises a
                // change.
                if (!Equals(_FormFieldGroupId, value))
                {
                    _FormFieldGroupId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(FormFieldGroupId)));
                }
            }
        }

        public Nullable<long> SiteId
        {
            get { return _SiteId; }
            set
            {
                if (!Equals(_SiteId, value))
                {
                    _SiteId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(SiteId)));
                }
            }
        }

        public string CSSSelector
        {
            get { return _CSSSelector; }
            set
            {
                // Ordinal comparison is case-sensitive and treats null and the empty string as
                // different, so changing #Name to #name, or null to an empty string, both raise
                // PropertyChanged.
                if (!string.Equals(_CSSSelector, value, StringComparison.Ordinal))
                {
                    _CSSSelector = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(CSSSelector)));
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

        public Nullable<long> ext_id_form_field
        {
            get { return _ext_id_form_field; }
            set
            {
                if (!Equals(_ext_id_form_field, value))
                {
                    _ext_id_form_field = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ext_id_form_field)));
                }
            }
        }

        public Nullable<long> ext_id_site
        {
            get { return _ext_id_site; }
            set
            {
                if (!Equals(_ext_id_site, value))
                {
                    _ext_id_site = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ext_id_site)));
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

        public Nullable<System.DateTime> CreateDate
        {
            get { return _CreateDate; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs from the stored
                // one just in its Kind counts as unchanged and raises nothing.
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

        public virtual FormFieldGroup FormFieldGroup
        {
            get { return _FormFieldGroup; }
            set
            {
                // Goes through object.Equals, so the equality that FormFieldGroup defines decides
                // the outcome; setting this leaves FormFieldGroupId holding whatever it held
                // before.
                if (!Equals(_FormFieldGroup, value))
                {
                    _FormFieldGroup = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(FormFieldGroup)));
                }
            }
        }

        public virtual Site Site
        {
            get { return _Site; }
            set
            {
                // As with FormFieldGroup, SiteId keeps its own value when the referenced Site is
                // replaced or cleared.
                if (!Equals(_Site, value))
                {
                    _Site = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Site)));
                }
            }
        }

        /// <summary>
        /// The field: target puts NonSerialized on the hidden delegate field that backs the event,
        /// so serializers that honor the attribute skip the attached subscribers.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// Copies the delegate to a local before the null check, so a subscriber removed on another
        /// thread between the check and the call cannot cause a null dereference. Handlers run
        /// synchronously on the setter's thread, after the new value is stored.
        /// </summary>
        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }
    }
}
