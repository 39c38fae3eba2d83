/*
 * Opens the projects tree as a modal window and closes the one most recently opened.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using CefSharp.Wpf.Example.Views;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewProjectsTreeViewModel : ViewModelBase
    {
        private ViewProjectsTree window;
        private RelayCommand _showViewCommand;
        private RelayCommand _closeViewCommand;

        public RelayCommand ShowViewCommand
        {
            get
            {
                return _showViewCommand ?? (_showViewCommand = new RelayCommand(()=>
                { 
                    // A new window is built on each run; ShowDialog blocks here until it closes.
                    window = new ViewProjectsTree();
                    window.ShowDialog();

                }));
            }
        }

        public RelayCommand CloseViewCommand
        {
            get
            {
                return _closeViewCommand ?? (_closeViewCommand = new RelayCommand(()=>
                {
                    // Acts on the window stored by the last ShowViewCommand run.
                    window.Close();
                }));
            }
        }

    }
}
