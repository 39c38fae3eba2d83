/*
 * Opens a modal ViewFavouritePage window from a command, either to add a new favourite page or to
 * edit an existing one. Afterwards it runs the add, update or delete command that matches the
 * result reported by the window. The command parameter picks the mode: null means add, seeded from
 * SuggestedUrl and SuggestedName, and a FavouritePage means edit. The result comes back through
 * the window view model's DialogBoxResult, which is copied onto this class before the switch reads
 * it. A static window field allows only one such window to be open at a time across all instances.
 */
namespace CefSharp.Wpf.Example.Views.DialogBoxes
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    using CefSharp.Wpf.Example.Enums;
    using CefSharp.Wpf.Example.Models;
    using CefSharp.Wpf.Example.ViewModels;

    /// <summary>
    /// Managing the Dialog Box for FavouritePages
    /// </summary>
    public class FavouritePageDialogBox : CommandDialogBox
    {
        #region Fields

        /// <summary>
        /// Shared across instances; it is set while the window is showing and cleared after it
        /// closes, so execute is ignored during that time.
        /// </summary>
        private static Window window = null;
        #endregion
        #region Dependency properties
        /// <summary>
        /// Both properties default to an empty string, so an add opened without suggestions starts
        /// with an empty Url and Name.
        /// </summary>
        public static readonly DependencyProperty SuggestedUrlProperty = DependencyProperty.Register(nameof(SuggestedUrl), typeof(string), typeof(DialogBox), new PropertyMetadata(""));
        public static readonly DependencyProperty SuggestedNameProperty = DependencyProperty.Register(nameof(SuggestedName), typeof(string), typeof(DialogBox), new PropertyMetadata(""));


        #endregion

        #region public properties 
        public string SuggestedUrl
        {
            get
            {
                return (string)GetValue(SuggestedUrlProperty);
            }
            set
            {
                // The comparison is ordinal, so values that differ only in case still count as a
                // change.
                if (string.Equals(SuggestedUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(SuggestedUrlProperty, value);
                OnPropertyChanged(nameof(SuggestedUrl));
            }
        }
        public string SuggestedName
        {
            get
            {
                return (string)GetValue(SuggestedNameProperty);
            }
            set
            {
                if (string.Equals(SuggestedName, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(SuggestedNameProperty, value);
                OnPropertyChanged(nameof(SuggestedName));
            }
        }
        #endregion
        #region Properties
        private bool? LastResult { get; set; }

        /// <summary>
        /// Backing field for DialogBoxResult, which is read after each dialog closes to decide
        /// which command runs.
        /// </summary>
        private DialogBoxResult dialogBoxResult;

        public DialogBoxResult DialogBoxResult
        {
            get
            {
                return dialogBoxResult;
            }
            set
            {
                // Only a real change raises PropertyChanged, so two closes in a row with the same
                // result notify once.
                if (dialogBoxResult == value)
                {
                    return;
                }
                dialogBoxResult = value;
                OnPropertyChanged(nameof(DialogBoxResult));
            }
        }

        /// <summary>
        /// Command to execute when clicking the Add button of the dialog box.
        /// </summary>
        public ICommand CommandAdd
        {
            get
            {
                return (ICommand)GetValue(CommandAddProperty);
            }
            // Equal commands are skipped; bindings set CommandAddProperty directly without calling
            // this setter.
            set
            {
                if (Equals(CommandAdd, value))
                {
                    return;
                }
                SetValue(CommandAddProperty, value);
                OnPropertyChanged(nameof(CommandAdd));
            }
        }

        /// <summary>
        /// Command to execute when clicking the Save button of the dialog box.
        /// </summary>
        public ICommand CommandUpdate
        {
            get
            {
                return (ICommand)GetValue(CommandUpdateProperty);
            }
            set
            {
                if (Equals(CommandUpdate, value))
                {
                    return;
                }
                SetValue(CommandUpdateProperty, value);
                OnPropertyChanged(nameof(CommandUpdate));
            }
        }

        /// <summary>
        /// Command to execute when clicking the Delete button of the dialog box.
        /// </summary>
        public ICommand CommandDelete
        {
            get
            {
                return (ICommand)GetValue(CommandDeleteProperty);
            }
            set
            {
                if (Equals(CommandDelete, value))
                {
                    return;
                }
                SetValue(CommandDeleteProperty, value);
                OnPropertyChanged(nameof(CommandDelete));
            }
        }
        #endregion
        /// <summary>
        /// Define dependency properties so we can bind Commands in our XAML
        /// </summary>
        public static DependencyProperty CommandAddProperty = DependencyProperty.Register("CommandAdd", typeof(ICommand), typeof(FavouritePageDialogBox));
        public static DependencyProperty CommandUpdateProperty = DependencyProperty.Register("CommandUpdate", typeof(ICommand), typeof(FavouritePageDialogBox));
        public static DependencyProperty CommandDeleteProperty = DependencyProperty.Register("CommandDelete", typeof(ICommand), typeof(FavouritePageDialogBox));

        #region Ctor
        public FavouritePageDialogBox() : base()
        {
            execute = o =>
            {
                if (window == null)
                {
                    window = new ViewFavouritePage();

                    var vm = window.DataContext as ViewFavouritePageDialogBoxViewModel;

                    if (vm != null)
                    {
                        vm.Window = window;
                        // Preset to Cancel, so closing the window without the view model reporting
                        // Add, Save or Delete falls through to the default branch and runs no
                        // command.
                        vm.DialogBoxResult = DialogBoxResult.Cancel;
                        //When opening ViewFavouritePage window in add mode the data context should not be of a type FavouritePage (is null)
                        if (o == null)
                        {
                            // In add mode a fresh FavouritePage is built from the suggested
                            // values, so the parameter itself is never cast in this branch.
                            vm.SelectedFavouritePage = new FavouritePage() { Url = this.SuggestedUrl, Name = this.SuggestedName };
                            vm.DialogBoxMode = DialogBoxMode.NewItem;
                        }
                        else //When opening ViewFavouritePage window in edit mode the data context should be of a type FavouritePage
                        {
                            // In edit mode the view model receives the caller's own object through
                            // the cast, not a copy of it.
                            vm.SelectedFavouritePage = (FavouritePage)o;
                            vm.DialogBoxMode = DialogBoxMode.EditItem;
                        }
                    }

                    if (!string.IsNullOrEmpty(Caption))
                    {
                        window.Title = Caption;
                    }

                    LastResult = window.ShowDialog();

                    // Copies the result reported inside the window; LastResult from ShowDialog is
                    // kept but plays no part in which command runs.
                    DialogBoxResult = vm.DialogBoxResult;
                    OnPropertyChanged(nameof(LastResult));

                    window = null;

                    // For example, if the view model reports Save, CommandUpdate runs with
                    // CommandParameter, while Cancel or any other value runs nothing.
                    switch (DialogBoxResult)
                    {
                        case DialogBoxResult.Add:
                            ExecuteCommand(CommandAdd, CommandParameter);
                            break;
                        case DialogBoxResult.Save:
                            ExecuteCommand(CommandUpdate, CommandParameter);
                            break;
                        case DialogBoxResult.Delete:
                            ExecuteCommand(CommandDelete, CommandParameter);
                            break;
                        default:
                            break;
                    }
                }
            };

            // Always true, because the choice between add and edit mode is made inside execute
            // from the parameter, not here.
            canExecute = o =>
            {
                return true;
            };
        }
        #endregion
    }
}
