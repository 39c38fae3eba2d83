/*
 * Wraps a modal ViewSiteSetAsBroken window in a command. Execute opens the window for the Site
 * passed as parameter, waits for it to close, and then runs one of three bound commands according
 * to the window's result. The commands are dependency properties so XAML can bind them, and each
 * is given the CommandParameter rather than the Site. canExecute admits only a Site whose IsBroken
 * is false, so the window is offered just for sites not yet marked. A static window field keeps at
 * most one of these windows open across all instances of the class.
 */
namespace CefSharp.Wpf.Example.Views.DialogBoxes
{
    using System.Windows;
    using System.Windows.Input;
    using CefSharp.Wpf.Example.ViewModels;
    using CefSharp.Wpf.Example.Models;

    /// <summary>
    /// Managing the Dialog Box for marking a Site as broken
    /// </summary>
    public class ChangeSiteIsBrokenDialogBox : CommandDialogBox
    {
        #region Fields

        /// <summary>
        /// Shared by every instance; it stays non-null while a window is showing, so another
        /// execute does nothing until that window closes.
        /// </summary>
        private static Window window = null;
        #endregion
        #region Properties
        /// <summary>
        /// Holds the ShowDialog result of the last window: true, false or null.
        /// </summary>
        private bool? LastResult { get; set; }

        /// <summary>
        /// Command to execute when clicking yes at the dialog box.
        /// </summary>
        public ICommand CommandTrue
        {
            get
            {
                return (ICommand)GetValue(CommandTrueProperty);
            }
            // Equal values are skipped, so no change notification is raised for them; bindings
            // write CommandTrueProperty directly and do not pass through this setter.
            set
            {
                if (Equals(CommandTrue, value))
                {
                    return;
                }
                SetValue(CommandTrueProperty, value);
                OnPropertyChanged(nameof(CommandTrue));
            }
        }
        /// <summary>
        /// Command to execute when clicking No at the dialog box.
        /// </summary>
        public ICommand CommandFalse
        {
            get
            {
                return (ICommand)GetValue(CommandFalseProperty);
            }
            set
            {
                if (Equals(CommandFalse, value))
                {
                    return;
                }
                SetValue(CommandFalseProperty, value);
                OnPropertyChanged(nameof(CommandFalse));
            }
        }
        /// <summary>
        /// Command to execute when no choice has been made.
        /// </summary>
        public ICommand CommandNull
        {
            get
            {
                return (ICommand)GetValue(CommandNullProperty);
            }
            set
            {
                if (Equals(CommandNull, value))
                {
                    return;
                }
                SetValue(CommandNullProperty, value);
                OnPropertyChanged(nameof(CommandNull));
            }
        }
        #endregion
        /// <summary>
        /// Define dependency properties so we can bind Commands in our XAML
        /// </summary>
        public static DependencyProperty CommandTrueProperty = DependencyProperty.Register("CommandTrue", typeof(ICommand), typeof(ChangeSiteIsBrokenDialogBox));
        public static DependencyProperty CommandFalseProperty = DependencyProperty.Register("CommandFalse", typeof(ICommand), typeof(ChangeSiteIsBrokenDialogBox));
        public static DependencyProperty CommandNullProperty = DependencyProperty.Register("CommandNull", typeof(ICommand), typeof(ChangeSiteIsBrokenDialogBox));

        #region Ctor
        public ChangeSiteIsBrokenDialogBox() : base()
        {
            execute = o =>
            {
                if (window == null)
                {
                    window = new ViewSiteSetAsBroken();

                    var vm = window.DataContext as ViewSiteSetAsBrokenViewModel;
                    if (vm != null)
                    {
                        vm.Window = window;
                        // The parameter is cast to Site here, matching the only kind of object
                        // canExecute accepts.
                        vm.SelectedSite = (Site)o;
                    }

                    if (!string.IsNullOrEmpty(Caption))
                    {
                        window.Title = Caption;
                    }

                    // ShowDialog blocks until the window closes, and the field is cleared only
                    // afterwards, so the window reference stays set for the whole time the dialog
                    // is up.
                    LastResult = window.ShowDialog();

                    OnPropertyChanged(nameof(LastResult));

                    window = null;

                    // True runs CommandTrue, false runs CommandFalse and null runs CommandNull, so
                    // exactly one of the three commands runs per close.
                    if (LastResult != null)
                    {
                        if (LastResult.GetValueOrDefault() == true)
                        {
                            if (LastResult == true)
                            {
                                //Force the CommandTrue
                                ExecuteCommand(CommandTrue, CommandParameter);
                            }
                        }
                        else
                        {
                            ExecuteCommand(CommandFalse, CommandParameter);
                        }
                    }
                    else
                    {
                        ExecuteCommand(CommandNull, CommandParameter);
                    }
                }
            };

            // Null, objects that are not a Site, and sites already marked broken all give false.
            canExecute = o =>
            {
                //Restrict execution if no designated function is implemented
                if (o != null && o is Site && ((Site)o).IsBroken == false)
                {
                    return true;
                }

                return false;
            };
        }
        #endregion
    }
}
