/*
 * Lets the user edit a Site in a modal ViewSiteEdit window, offering script and theme names read
 * once from the data service at construction. ShowViewCommand stores the site and opens the
 * window. ButtonOKCommand writes pending binding edits into their sources, saves the site and
 * closes the window; for a site with an external id it also sends a report of the edited
 * properties. ShowViewCommand must run before CloseViewCommand or ButtonOKCommand, because both
 * use the window it creates.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Data;
using CefSharp.Wpf.Example.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CefSharp.Wpf.Example.Views;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewSiteEditViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigned only by ShowViewCommand, with a new window each time; the close and OK commands
        /// use it, so they need a window to have been opened first.
        /// </summary>
        private ViewSiteEdit window;
        private readonly IDataService _dataService;
        private AppConfig _appConfig;
        public UserSettings _userSettings;
        private Site _selectedSite;
        private ObservableCollection<string> _scripts;
        private ObservableCollection<string> _themes;

        private AppConfig AppConfig {
            // Resolved from the service locator on first read and then cached in the field.
            get { return _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>()); }
        } 

        private UserSettings UserSettings
        {
            get { return _userSettings ?? (_userSettings = ServiceLocator.Current.GetInstance<UserSettings>()); }
        }

        public Site SelectedSite
        {
            get { return _selectedSite; }
            set
            {
                // Equals takes the static object path, so an equal site (or null over null) raises
                // no notifications.
                if (Equals(_selectedSite, value))
                {
                    return;
                }

                Set(ref _selectedSite, value);

                // Re-announcing the command lets bindings to ButtonOKCommand refresh after the
                // site changes.
                RaisePropertyChanged("ButtonOKCommand");

                RaisePropertyChanged("SelectedSite");
            }
        }

        public ObservableCollection<string> Scripts
        {
            get
            {
                return _scripts;
            }

            set
            {
                if (Equals(_scripts, value))
                {
                    return;
                }

                _scripts = value;

                RaisePropertyChanged("Scripts");
            }
        }

        public ObservableCollection<string> Themes
        {
            get
            {
                return _themes;
            }

            set
            {
                if (Equals(_themes, value))
                {
                    return;
                }

                _themes = value;

                RaisePropertyChanged("Themes");
            }
        }

        private RelayCommand<Site> _showViewCommand;

        /// <summary>
        /// Gets the ShowCommand.
        /// </summary>
        public RelayCommand<Site> ShowViewCommand
        {
            get
            {
                // Built on first read and reused, so each binding shares one command instance.
                return _showViewCommand
                    ?? (_showViewCommand = new RelayCommand<Site>(
                                  selectedSite =>
                                  {
                                      SelectedSite = selectedSite;

                                      window = new ViewSiteEdit();
                                      // ShowDialog blocks until the window closes, so SelectedSite
                                      // stays on this site for the whole edit.
                                      window.ShowDialog();
                                  }));
            }
        }

        private RelayCommand _closeViewCommand;

        /// <summary>
        /// Gets the CloseCommand.
        /// </summary>
        public RelayCommand CloseViewCommand
        {
            get
            {
                return _closeViewCommand
                    ?? (_closeViewCommand = new RelayCommand(
                                  () =>
                                  {
                                      window.Close();
                                  }));
            }
        }

        private RelayCommand _buttonOKCommand;

        /// <summary>
        /// Gets the ButtonOKCommand.
        /// </summary>
        public RelayCommand ButtonOKCommand
        {
            get
            {
                return _buttonOKCommand
                    ?? (_buttonOKCommand = new RelayCommand(
                    () =>
                    {
                        // Maps each resolved source property name to its new value as a string;
                        // Add throws if two bindings resolve to the same property name.
                        Dictionary<string, string> editedProps = new Dictionary<string, string>();

                        // Source-updating bindings are those holding values not yet written to
                        // their source. If there are none, nothing is saved, but the window still
                        // closes and any report carries an empty dictionary.
                        if (BindingOperations.GetSourceUpdatingBindings(window).Count > 0)
                        {
                            foreach (BindingExpressionBase be in BindingOperations.GetSourceUpdatingBindings(window))
                            {
                                // The expression is fetched again for the same target and property
                                // to read where the binding resolves.
                                var bindingExpression = BindingOperations.GetBindingExpression(be.Target, be.TargetProperty);

                                // The object the binding writes into, which may be SelectedSite
                                // itself or an object reached through a path.
                                var source = bindingExpression.ResolvedSource;

                                var propertyName = bindingExpression.ResolvedSourcePropertyName;

                                (be).UpdateSource();

                                // Read after UpdateSource so the report carries the value just
                                // written; a cleared (null) value is reported as null.
                                var propertyValue = source.GetType().GetProperty(propertyName).GetValue(source, null);

                                editedProps.Add(propertyName, propertyValue?.ToString());
                            }

                            // Saved once, after every pending binding has been written.
                            _dataService.UpdateEntity(SelectedSite);
                        }

                        window.Close();

                        // Sites without an external id are closed without a report.
                        if (SelectedSite.ext_id_site != null)
                        {
                            CefSharp.Wpf.Example.Helpers.ServerReportSender.Send(new CefSharp.Wpf.Example.Models.ServerReportSiteEdit
                            {
                                External_id_site = SelectedSite.ext_id_site,
                                UrlUnified = SelectedSite.UrlUnified,
                                EditedProperties = editedProps
                            });
                        }
                    }));
            }
        }

        private void GetScripts()
        {
            // The collection is cleared and refilled in place, so bindings to Scripts keep
            // pointing at the same instance.
            Scripts.Clear();

            foreach (string scriptFileName in _dataService.GetScripts())
            {
                Scripts.Add(scriptFileName);
            }
        }

        private void GetThemes()
        {
            Themes.Clear();

            foreach (string themeFileName in _dataService.GetThemes())
            {
                Themes.Add(themeFileName);
            }
        }

        public ViewSiteEditViewModel(IDataService dataService)
        {
            _dataService = dataService;

            // Both collections must exist before GetScripts and GetThemes run, since those call
            // Clear on them.
            Scripts = new ObservableCollection<string>();

            Themes = new ObservableCollection<string>();

            GetScripts();

            GetThemes();
        }
    }
}
