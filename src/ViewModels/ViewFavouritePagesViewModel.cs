/*
 * Keeps an observable list of favourite pages in step with the data service and exposes commands
 * to add, edit, delete and open them. The constructor loads the stored pages and registers a
 * handler that answers lookups of a page by address. Add and delete change the store first and
 * then the list. Afterwards they broadcast a notification naming the change through the default
 * MVVM Light messenger under the FAVOURITE_PAGE_TOKEN token. Opening a page bumps its usage
 * figures and saves them without touching the modify stamps, then sends a message asking for its
 * URL to be loaded in the current tab.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using CommonServiceLocator;
using System.Windows;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.MessageInfrastructure;
using CefSharp.Wpf.Example.Models;

namespace CefSharp.Wpf.Example.ViewModels
{
    public class ViewFavouritePagesViewModel : ViewModelBase
    {
        private Window _window;

        private readonly IDataService _dataService;
        /// <summary>
        /// Resolved lazily from the service locator on first use and then cached; it supplies the
        /// current user for the create and modify stamps.
        /// </summary>
        private AppConfig _appConfig;

        /// <summary>
        /// Working copy shown by the view, filled from the store in the constructor.
        /// </summary>
        private ObservableCollection<FavouritePage> _favouritePages;

        private RelayCommand<FavouritePage> _addFavouritePageCommand;
        private RelayCommand<FavouritePage> _updateFavouritePageCommand;
        private RelayCommand<FavouritePage> _deleteFavouritePageCommand;
        private RelayCommand<FavouritePage> _openFavouritePageCommand;

        public Window Window
        {
            get { return _window; }

            set
            {
                if (Equals(_window, value)) { return; }

                _window = value;

                RaisePropertyChanged("Window");
            }
        }

        public AppConfig AppConfig
        {
            get { return _appConfig ?? (_appConfig = ServiceLocator.Current.GetInstance<AppConfig>()); }
        }

        public ObservableCollection<FavouritePage> FavouritePages
        {
            get { return _favouritePages; }
            set
            {
                if (Equals(_favouritePages, value)) { return; }

                _favouritePages = value;

                RaisePropertyChanged("AddFavouritePageCommand");
                RaisePropertyChanged("DeleteFavouritePageCommand");
                RaisePropertyChanged("FavouritePages");
            }
        }

        public RelayCommand<FavouritePage> AddFavouritePageCommand
        {
            get
            {
                return _addFavouritePageCommand ?? 
                      (_addFavouritePageCommand = new RelayCommand<FavouritePage>(

                          favouritePage =>
                          {
                              // Store and list are updated before other listeners hear of the new
                              // page.
                              AddFavouritePage(favouritePage);

                              var messageFavouritePage = new MessageFavouritePage()
                              {
                                  FavouritePageMsg = favouritePage
                              };

                              // Receivers registered for FAVOURITE_PAGE_TOKEN tell an add from a
                              // delete by the notification text, here AddedFavouritePage.
                              GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(
                                  new GalaSoft.MvvmLight.Messaging.NotificationMessage
                                      <MessageFavouritePage>(messageFavouritePage, "AddedFavouritePage"),
                                  "FAVOURITE_PAGE_TOKEN");
                          }, favouritePage => favouritePage != null)
                );
            }
        }

        public RelayCommand<FavouritePage> UpdateFavouritePageCommand
        {
            get
            {
                return _updateFavouritePageCommand ?? 
                      (_updateFavouritePageCommand = new RelayCommand<FavouritePage>(

                          favouritePage =>
                          {
                              UpdateFavouritePage(favouritePage);
                          }, favouritePage => favouritePage != null)
                );
            }
        }

        public RelayCommand<FavouritePage> DeleteFavouritePageCommand
        {
            get
            {
                return _deleteFavouritePageCommand ?? 
                      (_deleteFavouritePageCommand = new RelayCommand<FavouritePage>(

                          favouritePage =>
                          {
                              DeleteFavouritePage(favouritePage);

                              var messageFavouritePage = new MessageFavouritePage()
                              {
                                  FavouritePageMsg = favouritePage
                              };

                              GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(
                                  new GalaSoft.MvvmLight.Messaging.NotificationMessage
                                      <MessageFavouritePage>(messageFavouritePage, "DeletedFavouritePage"),
                                  "FAVOURITE_PAGE_TOKEN");
                          }, favouritePage => favouritePage != null)
                );
            }
        }

        public RelayCommand<FavouritePage> OpenFavouritePageCommand
        {
            get
            {
                return _openFavouritePageCommand ?? 
                      (_openFavouritePageCommand = new RelayCommand<FavouritePage>(

                          favouritePage =>
                          {
                              // Only the usage figures change: UpdateFavouritePage is called with
                              // changeStamps false, so opening a page does not count as a
                              // modification.
                              favouritePage.UseCount++;
                              favouritePage.LastUseDate = DateTime.Now;
                              UpdateFavouritePage(favouritePage, false);

                              var messageOpenUrl = new MessageOpenUrl()
                              {
                                  Url = favouritePage.Url,
                                  NewTab = false
                              };

                              // NewTab false asks for the page in the current tab; this message is
                              // sent without a token.
                              GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(messageOpenUrl);
                          }, favouritePage => favouritePage != null)
                );
            }
        }

        private void GetFavouritePages()
        {
            // Clears first so a reload does not stack on the previous contents; the true argument
            // is passed to the data service as is.
            FavouritePages.Clear();
            foreach (var item in _dataService.GetFavouritePages(true))
            {
                FavouritePages.Add(item);
            }
        }

        private void AddFavouritePage(FavouritePage favouritePage)
        {
            Favicon.GetPngIcon(favouritePage.Url);

            // Every new page starts active with a use count of 0 and carries the creating user's
            // id, taken from AppConfig.
            favouritePage.CreateDate = DateTime.Now;
            favouritePage.CreateUserId = AppConfig.User.UserId;
            favouritePage.IsActive = true;
            favouritePage.UseCount = 0;

            _dataService.AddEntity(favouritePage);

            FavouritePages.Add(favouritePage);
        }

        /// <summary>
        /// changeStamps defaults to true, so a plain update records the current time and user as
        /// the last modification.
        /// </summary>
        private void UpdateFavouritePage(FavouritePage favouritePage, bool changeStamps=true)
        {
            if (changeStamps)
            {
                favouritePage.ModifyDate = DateTime.Now;
                favouritePage.ModifyUserId = AppConfig.User.UserId;
            }

            _dataService.UpdateEntity(favouritePage);
        }

        /// <summary>
        /// Removes the page from the store, then from the list; list removal uses equality and does
        /// nothing if the page is not there.
        /// </summary>
        private void DeleteFavouritePage(FavouritePage favouritePage)
        {
            _dataService.RemoveEntity(favouritePage);
            FavouritePages.Remove(favouritePage);
        }

        private FavouritePage FindFavouritePage(string url)
        {
            return FavouritePages.Where(p => p.Url == url).FirstOrDefault();
        }

        public ViewFavouritePagesViewModel(IDataService dataService)
        {
            _dataService = dataService;

            // Must be assigned before GetFavouritePages, which clears and refills this collection.
            FavouritePages = new ObservableCollection<FavouritePage>();
            GetFavouritePages();

            // Only messages sent with the GET_FAVOURITEPAGE_FOR_ADDRESS token arrive here. The
            // notification text is the address, and the sender's callback receives the matching
            // page inside the message, or null when none matches.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<GalaSoft.MvvmLight.Messaging.NotificationMessageAction<MessageFavouritePage>>(this, "GET_FAVOURITEPAGE_FOR_ADDRESS", messageFromSender =>
            {
                messageFromSender.Execute(new MessageFavouritePage() { FavouritePageMsg = FindFavouritePage(messageFromSender.Notification) });
            });
        }
    }
}
