/*
 * Holds one project group record: its id, name, description, colour, audit dates and user ids, an
 * enabled flag that can be null, an active flag and the collection of Project items in it, and
 * raises PropertyChanged when a setter stores a differing value. Each setter compares, stores and
 * then notifies through OnPropertyChanged. The constructor starts Projects as an empty HashSet,
 * and only replacing that collection raises an event, not adding to it. ToString returns the name,
 * so code that turns the object into text gets the group's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    public class ProjectGroup : INotifyPropertyChanged
    {
        private long projectGroupId;
        private string name;
        private string description;
        private string color;
        private Nullable<System.DateTime> createDate;
        private Nullable<long> createUserId;
        private Nullable<System.DateTime> modifyDate;
        private Nullable<long> modifyUserId;
        private Nullable<System.DateTime> deleteDate;
        private Nullable<long> deleteUserId;
        /// <summary>
        /// Unlike the flags in the highlight classes this one has three states; a fresh instance
        /// holds null, not false.
        /// </summary>
        private Nullable<bool> isEnabled;
        private bool isActive;
        private ICollection<Project> projects;

        /// <summary>
        /// The attribute reaches the event's backing field, keeping handlers out of formatter
        /// serialization that honours NonSerialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            // Returns null while Name is unset, so text formatting of a fresh instance yields null
            // rather than a type name.
            return Name;
        }

        public ProjectGroup()
        {
            // Assigned through the property; the event raised here has no listeners yet.
            this.Projects = new HashSet<Project>();
        }
    
        public long ProjectGroupId
        {
            get { return projectGroupId; }
            set
            {
                if (projectGroupId == value) return;
                projectGroupId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectGroupId"));
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal)) return;
                description = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Description"));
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

        public Nullable<System.DateTime> CreateDate
        {
            get { return createDate; }
            set
            {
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

        public Nullable<bool> IsEnabled
        {
            get { return isEnabled; }
            set
            {
                // With a nullable flag, null to false counts as a change and notifies, as does
                // false to null.
                if (Nullable.Equals(isEnabled, value)) return;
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
    
        public virtual ICollection<Project> Projects
        {
            get { return projects; }
            set
            {
                // A reference check for the collection: a new instance with the same projects
                // still notifies, and assigning null is accepted.
                if (object.Equals(projects, value)) return;
                projects = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Projects"));
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The local copy guards the call against a handler removed right after the null check.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Handlers run synchronously; an exception propagates to the setter's caller once
                // the field is already changed.
                handler(this, eventArgs);
            }
        }
    }
}
