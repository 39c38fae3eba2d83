/*
 * A selectable text row for binding. It extends the MvvmLight ObservableObject, and each setter
 * raises a change notification only when the stored value really differs, so assigning the same
 * value again leaves bound views untouched.
 */
using System;
using GalaSoft.MvvmLight;

namespace CefSharp.Wpf.Example.Models
{
    public class CollectionItemBoolString: ObservableObject
    {
        private bool _isSelected;
        private string _description;

        /// <summary>
        /// Is selected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                // Ordinal comparison counts two nulls as equal but tells letter case apart, so
                // changing "abc" to "Abc" still notifies.
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }
                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }
    }
}
