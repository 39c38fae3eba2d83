/*
 * Backs a read-only dialog that shows the details of one HTML form element, lets the user copy a
 * text value to the clipboard, and closes with OK.
 */
using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewHtmlFormElementInfoDialogBoxViewModel : ViewModelBase
    {
        private Window _window;
        private HtmlFormElementInfo _selectedHtmlFormElementInfo;
        private RelayCommand<string> _buttonCopyToClipboardCommand;
        private RelayCommand _buttonOKCommand;

        public Window Window
        {
            get { return _window; }

            set
            {
                if (Equals(_window, value)) { return; }

                _window = value;

                // The OK command sets DialogResult on this window, so it is re-announced when the
                // window changes.
                RaisePropertyChanged("ButtonOKCommand");
                RaisePropertyChanged("Window");
            }
        }

        public HtmlFormElementInfo SelectedHtmlFormElementInfo
        {
            get { return _selectedHtmlFormElementInfo; }

            set
            {
                if (Equals(_selectedHtmlFormElementInfo, value)) { return; }

                Set(ref _selectedHtmlFormElementInfo, value);

                RaisePropertyChanged("SelectedHtmlFormElementInfo");
            }
        }

        public RelayCommand<string> ButtonCopyToClipboardCommand
        {
            get
            {
                return _buttonCopyToClipboardCommand ?? 
                      (_buttonCopyToClipboardCommand = new RelayCommand<string>(

                          text =>
                          {
                              // The command is disabled for a null parameter, so SetText is never
                              // handed null from here.
                              Clipboard.SetText(text);
                          }, text => text != null)
                );
            }
        }

        public RelayCommand ButtonOKCommand
        {
            get
            {
                return _buttonOKCommand ?? 
                      (_buttonOKCommand = new RelayCommand(

                          () =>
                          {
                              // Setting DialogResult on a window shown with ShowDialog closes it
                              // and reports true; Window must be assigned first.
                              Window.DialogResult = true;
                          })
                );
            }
        }

    }
}
