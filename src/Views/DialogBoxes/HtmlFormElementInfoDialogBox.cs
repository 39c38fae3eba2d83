/*
 * Shows a modal ViewHtmlFormElementInfoDialogBox window for an HtmlFormElementInfo passed as the
 * command parameter, then runs the bound CommandOK once the window closes. canExecute limits this
 * to elements that accept text or are selectable. A static window field keeps at most one such
 * window open across all instances.
 */
namespace CefSharp.Wpf.Example.Views.DialogBoxes
{
    using System.Windows;
    using System.Windows.Input;
    using CefSharp.Wpf.Example.ViewModels;
    using CefSharp.Wpf.Example.Models;

    /// <summary>
    /// Managing the Dialog Box for HtmlFormElementInfo
    /// </summary>
    public class HtmlFormElementInfoDialogBox : CommandDialogBox
    {
        #region Fields

        /// <summary>
        /// Non-null only while a window is showing, and execute does nothing during that time.
        /// </summary>
        private static Window window = null;
        #endregion
        #region Properties
        /// <summary>
        /// Result of the last ShowDialog, announced through OnPropertyChanged but not used to
        /// choose the command.
        /// </summary>
        private bool? LastResult { get; set; }

        /// <summary>
        /// Command to execute when clicking OK at the dialog box.
        /// </summary>
        public ICommand CommandOK
        {
            get
            {
                return (ICommand)GetValue(CommandOKProperty);
            }
            set
            {
                if (Equals(CommandOK, value))
                {
                    return;
                }
                SetValue(CommandOKProperty, value);
                OnPropertyChanged(nameof(CommandOK));
            }
        }
        #endregion
        /// <summary>
        /// Define dependency properties so we can bind Commands in our XAML
        /// </summary>
        public static DependencyProperty CommandOKProperty = DependencyProperty.Register("CommandOK", typeof(ICommand), typeof(HtmlFormElementInfoDialogBox));

        #region Ctor
        public HtmlFormElementInfoDialogBox() : base()
        {
            execute = o =>
            {
                if (window == null)
                {
                    window = new ViewHtmlFormElementInfoDialogBox();

                    var vm = window.DataContext as ViewHtmlFormElementInfoDialogBoxViewModel;
                    if (vm != null)
                    {
                        vm.Window = window;
                        vm.SelectedHtmlFormElementInfo = (HtmlFormElementInfo)o;
                    }

                    if (!string.IsNullOrEmpty(Caption))
                    {
                        window.Title = Caption;
                    }

                    // Blocks until the window closes; the field is cleared afterwards so the next
                    // execute can open a new window.
                    LastResult = window.ShowDialog();

                    OnPropertyChanged(nameof(LastResult));

                    window = null;

                    // The condition holds for null, false and true alike, so CommandOK runs after
                    // every close, whatever the window returned.
                    if (LastResult == null || LastResult != true || LastResult == true)
                    {
                        //Force the CommandOK
                        ExecuteCommand(CommandOK, CommandParameter);
                    }
                }
            };

            canExecute = o =>
            {
                //Restrict execution if no designated function is implemented
                if (o != null && o.GetType() == typeof(HtmlFormElementInfo))
                {
                    var hfeinfo = (HtmlFormElementInfo)o;
                    // For example, an element with IsTextAccept false and IsSelectable true still
                    // passes.
                    if (hfeinfo.IsTextAccept || hfeinfo.IsSelectable)
                    {
                        return true;
                    }
                }

                return false;
            };
        }
        #endregion
    }
}
