/*
 * Holds one description group of a project, with its weight, use flag, audit fields and its set of
 * project descriptions, and reports every real change through INotifyPropertyChanged. Each setter
 * follows the same order: compare with the stored value, return early when equal, assign the
 * backing field, then raise PropertyChanged with the property name. Because of that order,
 * handlers always read the new value. The constructor starts the descriptions as an empty HashSet,
 * so a new group never holds a null collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Runtime object for ProjectDescriptionGroup
    /// </summary>
    public class ProjectDescriptionGroup: INotifyPropertyChanged
    {
        /// <summary>Group Id</summary>
        public long ProjectDescriptionGroupId
        {
            get { return _ProjectDescriptionGroupId; }
            set
            {
                // The early return means setting the same id twice raises no event, which avoids
                // needless refreshes of bound views.
                if (_ProjectDescriptionGroupId == value)
                {
                    return;
                }

                // The field is assigned before the event is raised, so a handler that reads
                // ProjectDescriptionGroupId sees the new value.
                _ProjectDescriptionGroupId = value;
                // nameof makes the event name follow the property if it is renamed, which keeps
                // bindings keyed on the name working.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.ProjectDescriptionGroupId)));
            }
        }
        private long _ProjectDescriptionGroupId;

        /// <summary>Project Id</summary>
        public long ProjectId
        {
            get { return _ProjectId; }
            set
            {
                if (_ProjectId == value)
                {
                    return;
                }

                _ProjectId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.ProjectId)));
            }
        }
        private long _ProjectId;

        /// <summary>Name</summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                // Ordinal comparison counts null and null as equal and tells letter case apart, so
                // "Abc" to "abc" notifies while null to null does not.
                if (String.Equals(_Name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Name = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Name)));
            }
        }
        private string _Name;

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

        /// <summary>Create date</summary>
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                // Nullable.Equals counts two nulls as equal and a value against null as different,
                // so clearing a set date to null raises the event.
                if (Nullable.Equals(_CreateDate, value))
                {
                    return;
                }

                _CreateDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.CreateDate)));
            }
        }
        private DateTime? _CreateDate;

        /// <summary>User Id who have created record</summary>
        public long? CreateUserId
        {
            get { return _CreateUserId; }
            set
            {
                // Going from null to 0 notifies, because a null id and a zero id are not equal
                // here.
                if (Nullable.Equals(_CreateUserId, value))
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
                if (Nullable.Equals(_ModifyDate, value))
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
                if (Nullable.Equals(_ModifyUserId, value))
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
                if (Nullable.Equals(_DeleteDate, value))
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
                if (Nullable.Equals(_DeleteUserId, value))
                {
                    return;
                }

                _DeleteUserId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.DeleteUserId)));
            }
        }
        private long? _DeleteUserId;

        /// <summary>Is enabled</summary>
        public bool? IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // IsEnabled has three states (true, false, null), so moving from null to false
                // counts as a change and notifies.
                if (Nullable.Equals(_IsEnabled, value))
                {
                    return;
                }

                _IsEnabled = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IsEnabled)));
            }
        }
        private bool? _IsEnabled;

        /// <summary>Is active</summary>
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                // IsActive is a plain bool and starts false, so the first assignment of false
                // raises nothing.
                if (_IsActive == value)
                {
                    return;
                }

                _IsActive = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IsActive)));
            }
        }
        private bool _IsActive;

        /// <summary>Project descriptions</summary>
        public virtual ICollection<ProjectDescription> ProjectDescriptions
        {
            get { return _ProjectDescriptions; }
            set
            {
                // Object.Equals falls back to the collection's own Equals; a HashSet does not
                // override it, so this is a reference check and assigning a different set holding
                // the same items still notifies.
                if (Object.Equals(_ProjectDescriptions, value))
                {
                    return;
                }

                _ProjectDescriptions = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.ProjectDescriptions)));
            }
        }
        private ICollection<ProjectDescription> _ProjectDescriptions;


        /// <summary>ProjectDescriptionGroup constructor</summary>
        public ProjectDescriptionGroup()
        {
            // The collection is set through the property, so the setter runs; no handler can be
            // attached yet, so the event reaches no one.
            ProjectDescriptions = new HashSet<ProjectDescription>();

        }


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
