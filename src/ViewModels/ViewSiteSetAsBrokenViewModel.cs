/*
 * Lets the user mark a Site as broken through a modal ViewSiteSetAsBroken window. ShowViewCommand
 * is enabled only for a non-null site that is not already broken. In the window, ButtonOKCommand
 * writes pending binding edits, saves the site and sets DialogResult to true, while
 * CloseViewCommand sets it to false. Only on true does ShowViewCommand set the broken flags and
 * the user timestamp, save again and broadcast SITE_SET_AS_BROKEN through the messenger. The list
 * of reasons is loaded once, in the constructor.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.Views;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewSiteSetAsBrokenViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced with a new window on each ShowViewCommand; the OK and close commands set
        /// DialogResult on it.
        /// </summary>
        private Window _window;
        private readonly IDataService _dataService;
        private AppConfig _appConfig;
        private Site _selectedSite;
        private ObservableCollection<SiteBrokenReason> _siteBrokenReasons;

        /// <summary>
        /// Gets and sets the Window.
        /// </summary>
        public Window Window
        {
            get
            {
                return _window;
            }

            set
            {
                if (Equals(_window, value))
                {
                    return;
                }

                _window = value;

                // A new window re-announces all three commands so bindings to them refresh.
                RaisePropertyChanged("ShowViewCommand");

                RaisePropertyChanged("CloseViewCommand");

                RaisePropertyChanged("ButtonOKCommand");

                RaisePropertyChanged("Window");
            }
        }

        /// <summary>
        /// AppConfig getter.
        /// </summary>
        private AppConfig AppConfig
        {
            // Resolved from the service locator on first read and cached.
            get { return _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>()); }
        }

        /// <summary>
        /// Gets and sets the Site.
        /// </summary>
        public Site SelectedSite
        {
            get
            {
                return _selectedSite;
            }

            set
            {
                // An equal site raises nothing; otherwise Set raises SelectedSite, and the command
                // and property names are raised again.
                if (Equals(_selectedSite, value))
                {
                    return;
                }
                
                Set(ref _selectedSite, value);

                RaisePropertyChanged("ButtonOKCommand");

                RaisePropertyChanged("SelectedSite");
            }
        }

        /// <summary>
        /// Gets and sets the SiteBrokenReasons.
        /// </summary>
        public ObservableCollection<SiteBrokenReason> SiteBrokenReasons
        {
            get { return _siteBrokenReasons; }

            set
            {
                if (Equals(_siteBrokenReasons, value))
                {
                    return;
                }

                _siteBrokenReasons = value;

                RaisePropertyChanged("SiteBrokenReasons");
            }
        }

        /// <summary>
        /// Refills the existing collection in place with what the data service returns for the
        /// argument true.
        /// </summary>
        private void GetSiteBrokenReasons()
        {
            SiteBrokenReasons.Clear();

            foreach (SiteBrokenReason siteBrokenReason in _dataService.GetSiteBrokenReasons(true))
            {
                SiteBrokenReasons.Add(siteBrokenReason);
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
                return _showViewCommand
                    ?? (_showViewCommand = new RelayCommand<Site>(
                                  selectedSite =>
                                  {
                                      SelectedSite = selectedSite;

                                      // ShowDialog blocks until DialogResult is set or the window
                                      // is closed some other way, which yields a result other than
                                      // true.
                                      Window = new ViewSiteSetAsBroken();
                                      // Opened from a sites list, OK marks the site broken (the
                                      // reason and comment are saved by ButtonOKCommand) and the
                                      // sites window lists it among the broken ones.
                                      if (Window.ShowDialog() == true)
                                      {
                                          // Runs only after OK, because only ButtonOKCommand sets
                                          // DialogResult to true.
                                          SelectedSite.IsBroken = true;
                                          SelectedSite.IsBrokenSetByUser = true;
                                          SelectedSite.BrokenDateSetByUser = DateTime.Now;
                                          // This is a second save, following the one in
                                          // ButtonOKCommand, so that the broken flags and
                                          // timestamp are stored.
                                          _dataService.UpdateEntity(SelectedSite);
                                          Messenger.Default.Send(new NotificationMessage("SITE_SET_AS_BROKEN"));
                                      }
                                  },
                                  selectedSite => selectedSite != null && selectedSite.IsBroken == false));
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
                                      // Setting DialogResult on a window opened with ShowDialog
                                      // closes it and makes ShowDialog return false, so the site
                                      // is not flagged.
                                      Window.DialogResult = false;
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
                        // With no pending bindings nothing is saved here, but OK still sets
                        // DialogResult and the site is flagged and saved by ShowViewCommand.
                        if (BindingOperations.GetSourceUpdatingBindings(Window).Count > 0)
                        {
                            foreach (BindingExpressionBase be in BindingOperations.GetSourceUpdatingBindings(Window))
                            {
                                be.UpdateSource();
                            }

                            // Saved once, after all pending values are written into their sources.
                            _dataService.UpdateEntity(SelectedSite);
                        }

                        Window.DialogResult = true;
                    }));
            }
        }

        public ViewSiteSetAsBrokenViewModel(IDataService dataService)
        {
            _dataService = dataService;

            // The field is set directly, so the constructor raises no change notification, and
            // GetSiteBrokenReasons needs the collection to exist before it can call Clear.
            _siteBrokenReasons = new ObservableCollection<SiteBrokenReason>();

            GetSiteBrokenReasons();
        }
    }
}
