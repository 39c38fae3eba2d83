/*
 * Implements INotifyDataErrorInfo by keeping a list of message strings for each property name, and
 * raises ErrorsChanged whenever a list actually changes.
 */
using CefSharp.Wpf.Example.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewModelBaseValidation : INotifyDataErrorInfo
    {
        /// <summary>
        /// Only properties with at least one message have a key, because RemoveError drops emptied
        /// lists; HasErrors relies on that.
        /// </summary>
        public Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        public void ValidateUrl(string value, string propertyName)
        {
            // The two checks are independent, so one value can carry both messages; if an empty
            // string also fails the domain check, it ends up as BAD URL then URL EMPTY, since each
            // error is inserted at the front.
            if (value == String.Empty)
            {
                AddError(propertyName, "URL EMPTY", false);
            }
            else
            {
                RemoveError(propertyName, "URL EMPTY");
            }

            if (!Validators.IsValidDomainName(value))
            {
                AddError(propertyName, "BAD URL", false);
            }
            else
            {
                RemoveError(propertyName, "BAD URL");
            }
        }

        public void AddError(string propertyName, string error, bool isWarning)
        {
            if (!errors.ContainsKey(propertyName))
            {
                errors[propertyName] = new List<string>();
            }
            // Duplicates are ignored and raise no event; errors go to the front and warnings to
            // the back, so errors are listed first.
            if (!errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    errors[propertyName].Add(error);
                }
                else
                {
                    errors[propertyName].Insert(0, error);
                }
                RaiseErrorsChanged(propertyName);
            }
        }

        public void RemoveError(string propertyName, string error)
        {
            if (errors.ContainsKey(propertyName) &&
                errors[propertyName].Contains(error))
            {
                errors[propertyName].Remove(error);
                if (errors[propertyName].Count == 0) errors.Remove(propertyName);
                RaiseErrorsChanged(propertyName);
            }
        }

        public bool HasErrors
        {
            get { return errors.Count > 0; }
        }

        public event EventHandler<DataErrorsChangedEventArgs>
            ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            // A null or empty name, which asks for the errors of the whole object, and a property
            // without errors both get null.
            if (string.IsNullOrEmpty(propertyName) ||
                !errors.ContainsKey(propertyName)) return null;
            return errors[propertyName];
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
