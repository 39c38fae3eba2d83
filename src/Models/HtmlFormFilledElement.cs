/*
 * Tracks one filled form element: the text put into it, where that text came from, the element's
 * description and the form field groups chosen by the user and by settings. Each setter compares
 * the new value with the stored one and raises PropertyChanged only on a real change, so bindings
 * refresh once per actual edit. The only shared state is the stored fields plus the
 * PropertyChanged event, which every setter raises through OnPropertyChanged.
 */
using System.ComponentModel;

namespace CefSharp.Wpf.Example.Models
{
    public class HtmlFormFilledElement : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty string, so UsedText reads empty rather than null until null is
        /// assigned.
        /// </summary>
        private string usedText = "";
        public string UsedText
        {
            get => usedText;
            set
            {
                // string.Equals compares ordinally and with case. Assigning "abc" over "abc"
                // raises nothing; "ABC" over "abc" raises one notification. null over null raises
                // nothing.
                if (string.Equals(usedText, value)) return;
                usedText = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UsedText)));
            }
        }

        private string cssSelectorFromSettings = "";
        public string CssSelectorFromSettings
        {
            get => cssSelectorFromSettings;
            set
            {
                if (string.Equals(cssSelectorFromSettings, value)) return;
                cssSelectorFromSettings = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CssSelectorFromSettings)));
            }
        }

        /// <summary>
        /// Defaults to false, so the first assignment of false raises no notification.
        /// </summary>
        private bool isFilledByUser;
        public bool IsFilledByUser
        {
            get => isFilledByUser;
            set
            {
                if (isFilledByUser == value) return;
                isFilledByUser = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsFilledByUser)));
            }
        }

        private HtmlFormElementInfo htmlElementInfo;
        public HtmlFormElementInfo HtmlElementInfo
        {
            get => htmlElementInfo;
            set
            {
                // Equals(object, object) returns true for the same reference or two nulls, and
                // otherwise calls the value's Equals. HtmlFormElementInfo declares no override, so
                // a different instance with identical contents still raises a notification.
                if (Equals(htmlElementInfo, value)) return;
                htmlElementInfo = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(HtmlElementInfo)));
            }
        }

        private ITextSeletableItem usedTextSource;
        public ITextSeletableItem UsedTextSource
        {
            get => usedTextSource;
            set
            {
                if (Equals(usedTextSource, value)) return;
                usedTextSource = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UsedTextSource)));
            }
        }

        private FormFieldGroup usedFormFieldGroup;
        public FormFieldGroup UsedFormFieldGroup
        {
            get => usedFormFieldGroup;
            set
            {
                if (Equals(usedFormFieldGroup, value)) return;
                usedFormFieldGroup = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UsedFormFieldGroup)));
            }
        }

        private FormFieldGroup formFieldGroupFromSettings;
        public FormFieldGroup FormFieldGroupFromSettings
        {
            get => formFieldGroupFromSettings;
            set
            {
                if (Equals(formFieldGroupFromSettings, value)) return;
                formFieldGroupFromSettings = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(FormFieldGroupFromSettings)));
            }
        }


        /// <summary>
        /// The attribute targets the compiler-generated delegate field behind the event, so
        /// serializers that honour NonSerialized skip the subscriber list.
        /// </summary>
        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Reading the event into a local once means an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            handler?.Invoke(this, eventArgs);
        }
    }
}
