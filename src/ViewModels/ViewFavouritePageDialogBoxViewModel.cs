/*
 * Backs a modal dialog for adding, editing or deleting one favourite page. DialogBoxMode decides
 * which buttons are enabled: Add only in NewItem mode, Save and Delete only in EditItem mode, and
 * Cancel always. Each button command records the choice in DialogBoxResult and then sets the
 * owning Window's DialogResult, which closes a window shown with ShowDialog, so Window must be
 * assigned before any button runs. Add and Save first push pending binding values from the window
 * into their sources, so the caller sees the edited data.
 */
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows;
using System.Windows.Data;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewFavouritePageDialogBoxViewModel : ViewModelBase
    {
        /// <summary>
        /// Dialog view whose DialogResult the commands set; the command bodies read the Window
        /// property when they run, not when they are created.
        /// </summary>
        private Window _window;
        private readonly IDataService _dataService;
        private DialogBoxMode _dialogBoxMode;
        private DialogBoxResult _dialogBoxResult;
        private FavouritePage _selectedFavouritePage;
        private RelayCommand<FavouritePage> _buttonAddCommand;
        private RelayCommand<FavouritePage> _buttonSaveCommand;
        private RelayCommand<FavouritePage> _buttonCancelCommand;
        private RelayCommand<FavouritePage> _buttonDeleteCommand;

        public Window Window
        {
            get { return _window; }

            set
            {
                if (Equals(_window, value)) { return; }

                _window = value;

                // The commands are re-announced because their bodies act on this window.
                RaisePropertyChanged("ButtonAddCommand");
                RaisePropertyChanged("ButtonSaveCommand");
                RaisePropertyChanged("ButtonCancelCommand");
                RaisePropertyChanged("ButtonDeleteCommand");
                RaisePropertyChanged("Window");
            }
        }

        public DialogBoxMode DialogBoxMode
        {
            get { return _dialogBoxMode; }

            set
            {
                if (_dialogBoxMode == value) { return; }

                _dialogBoxMode = value;

                // Add, Save and Delete depend on the mode in their can-execute checks, so they are
                // re-announced; Cancel has no check and is left out.
                RaisePropertyChanged("ButtonAddCommand");
                RaisePropertyChanged("ButtonSaveCommand");
                RaisePropertyChanged("ButtonDeleteCommand");
                RaisePropertyChanged("DialogBoxMode");
            }
        }

        /// <summary>
        /// Tells the caller which button closed the dialog, since Add, Save and Delete all end with
        /// DialogResult true.
        /// </summary>
        public DialogBoxResult DialogBoxResult
        {
            get { return _dialogBoxResult; }

            set
            {
                if (_dialogBoxResult == value) { return; }

                _dialogBoxResult = value;

                RaisePropertyChanged("DialogBoxResult");
            }
        }

        public FavouritePage SelectedFavouritePage
        {
            get { return _selectedFavouritePage; }

            set
            {
                if (Equals(_selectedFavouritePage, value)) { return; }

                Set(ref _selectedFavouritePage, value);

                RaisePropertyChanged("SelectedFavouritePage");
            }
        }

        public RelayCommand<FavouritePage> ButtonAddCommand
        {
            get
            {
                return _buttonAddCommand ?? 
                      (_buttonAddCommand = new RelayCommand<FavouritePage>(

                          favouritePage =>
                          {
                              // Pending edits are flushed before closing, so the bound
                              // FavouritePage already holds them when the caller reads it.
                              updateBindings();
                              DialogBoxResult = DialogBoxResult.Add;
                              Window.DialogResult = true;
                          }, favouritePage => DialogBoxMode == DialogBoxMode.NewItem)
                );
            }
        }

        public RelayCommand<FavouritePage> ButtonSaveCommand
        {
            get
            {
                return _buttonSaveCommand ?? 
                      (_buttonSaveCommand = new RelayCommand<FavouritePage>(

                          favouritePage =>
                          {
                              updateBindings();
                              // Same order as Add: flush the edits, record Save, then close.
                              DialogBoxResult = DialogBoxResult.Save;
                              Window.DialogResult = true;
                          }, favouritePage => DialogBoxMode == DialogBoxMode.EditItem)
                );
            }
        }

        public RelayCommand<FavouritePage> ButtonCancelCommand
        {
            get
            {
                return _buttonCancelCommand ?? 
                      (_buttonCancelCommand = new RelayCommand<FavouritePage>(

                          favouritePage =>
                          {
                              DialogBoxResult = DialogBoxResult.Cancel;
                              // Cancel is the only command that closes with DialogResult false.
                              Window.DialogResult = false;
                          })
                );
            }
        }

        public RelayCommand<FavouritePage> ButtonDeleteCommand
        {
            get
            {
                return _buttonDeleteCommand ?? 
                      (_buttonDeleteCommand = new RelayCommand<FavouritePage>(

                          favouritePage =>
                          {
                              // Unlike Add and Save, pending binding values are not flushed before
                              // closing.
                              DialogBoxResult = DialogBoxResult.Delete;
                              Window.DialogResult = true;
                          }, favouritePage => DialogBoxMode == DialogBoxMode.EditItem)
                );
            }
        }

        /// <summary>
        /// Makes every binding that WPF lists as source-updating on the window write its value to
        /// its source, and returns how many there were; with none, nothing is written and 0 is
        /// returned.
        /// </summary>
        private int updateBindings()
        {
            int result = BindingOperations.GetSourceUpdatingBindings(Window).Count;

            if (result > 0)
            {
                foreach (BindingExpressionBase expressionBase in
                    BindingOperations.GetSourceUpdatingBindings(Window))
                {
                    expressionBase.UpdateSource();
                }
            }

            return result;
        }

    }
}
