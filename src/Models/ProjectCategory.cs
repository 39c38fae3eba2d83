/*
 * Holds one project category with its id, owning project id, name, ordering number and enabled and
 * active flags. Each value is exposed as a property that raises PropertyChanged only when the
 * value actually changes. Unlike the two form models, it holds no references or collections, only
 * scalar values.
 */
using System;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{    
    public class ProjectCategory : INotifyPropertyChanged
    {
        private long _ProjectCategoryId;
        private long _ProjectId;
        private string _Name;
        private long _OrderNo;
        private bool _IsEnabled;
        private bool _IsActive;
    
        public long ProjectCategoryId
        {
            get { return _ProjectCategoryId; }
            set
            {
                if (_ProjectCategoryId != value)
                {
                    _ProjectCategoryId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProjectCategoryId)));
                }
            }
        }

        public long ProjectId
        {
            get { return _ProjectId; }
            set
            {
                // ProjectId is a non-nullable long, so an unset category reads as 0 rather than
                // null.
                if (_ProjectId != value)
                {
                    _ProjectId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProjectId)));
                }
            }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                // Ordinal, case-sensitive compare; null and an empty name count as different
                // values.
                if (!string.Equals(_Name, value, StringComparison.Ordinal))
                {
                    _Name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
                }
            }
        }

        public long OrderNo
        {
            get { return _OrderNo; }
            set
            {
                // OrderNo is compared by value: changing 2 to 3 raises one notification, and
                // assigning 3 again raises none.
                if (_OrderNo != value)
                {
                    _OrderNo = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(OrderNo)));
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

        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// Taking a snapshot of the delegate guards against it becoming null between the check and
        /// the invocation.
        /// </summary>
        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }
    }
}
