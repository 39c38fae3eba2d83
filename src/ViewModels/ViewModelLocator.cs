/*
  In App.xaml:
  <Application.Resources>
      <vm:ViewModelLocator xmlns:vm="clr-namespace:CefSharp.Wpf.Example.ViewModels"
                           x:Key="Locator" />
  </Application.Resources>
  
  In the View:
  DataContext="{Binding Source={StaticResource Locator}, Path=ViewModelName}"

  You can also use Blend to do all this with the tool's support.
  See http://www.galasoft.ch/mvvm
*/

using CefSharp.Wpf.Example.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace CefSharp.Wpf.Example.ViewModels
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// Use the <strong>mvvmlocatorproperty</strong> snippet to add ViewModels
    /// to this locator.
    /// </para>
    /// <para>
    /// In Silverlight and WPF, place the ViewModelLocator in the App.xaml resources:
    /// </para>
    /// <code>
    /// &lt;Application.Resources&gt;
    ///     &lt;vm:ViewModelLocator xmlns:vm="clr-namespace:CefSharp.Wpf.Example.ViewModels"
    ///                          x:Key="Locator" /&gt;
    /// &lt;/Application.Resources&gt;
    /// </code>
    /// <para>
    /// Then use:
    /// </para>
    /// <code>
    /// DataContext="{Binding Source={StaticResource Locator}, Path=ViewModelName}"
    /// </code>
    /// <para>
    /// You can also use Blend to do all this with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // The locator provider must be set first, because view models resolve AppConfig
            // through ServiceLocator.Current.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // In the designer, DesignDataService stands in so no SQLite database is opened.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                SimpleIoc.Default.Register<IDataService, DesignDataService>();
            }
            else
            {
                SimpleIoc.Default.Register<IDataService, SqliteDataService>();
            }

            // true creates the instance right away at registration rather than on first request.
            SimpleIoc.Default.Register<AppConfig>(true);
            SimpleIoc.Default.Register<UserSettings>(true);
            SimpleIoc.Default.Register<ProjectManager>(true);

            // Without true, instances are made on first request and then reused, so each property
            // below gives the same object on every read.
            SimpleIoc.Default.Register<MainViewModel>();

            SimpleIoc.Default.Register<ViewSettingsViewModel>(true);
            SimpleIoc.Default.Register<ViewSitesViewModel>();
            SimpleIoc.Default.Register<ViewProjectsViewModel>();
            SimpleIoc.Default.Register<ViewProjectsTreeViewModel>();
            SimpleIoc.Default.Register<ViewToolsViewModel>();
            SimpleIoc.Default.Register<AppTextsViewModel>();
            SimpleIoc.Default.Register<ViewSiteEditViewModel>();
            SimpleIoc.Default.Register<ViewSiteSetAsBrokenViewModel>();
            SimpleIoc.Default.Register<ViewUpdateViewModel>();
            // This dialog view model is shared, so each opening reuses the previous Window, mode
            // and selection unless the caller resets them.
            SimpleIoc.Default.Register<ViewFavouritePageDialogBoxViewModel>();
            // Creating this view model loads pages from the database and registers its message
            // handler.
            SimpleIoc.Default.Register<ViewFavouritePagesViewModel>();
            SimpleIoc.Default.Register<ViewHtmlFormElementInfoDialogBoxViewModel>();
        }

        public MainViewModel Main =>
            ServiceLocator.Current.GetInstance<MainViewModel>();

        public ViewSettingsViewModel ViewSettingsVM =>
            ServiceLocator.Current.GetInstance<ViewSettingsViewModel>();

        public ViewSitesViewModel ViewSitesVM =>
            ServiceLocator.Current.GetInstance<ViewSitesViewModel>();

        public ViewProjectsViewModel ViewProjectsVM =>
            ServiceLocator.Current.GetInstance<ViewProjectsViewModel>();

        public ViewProjectsTreeViewModel ViewProjectsTreeVM =>
            ServiceLocator.Current.GetInstance<ViewProjectsTreeViewModel>();

        public ViewToolsViewModel ViewToolsVM =>
            ServiceLocator.Current.GetInstance<ViewToolsViewModel>();

        public ViewSiteEditViewModel ViewSiteEditVM =>
            ServiceLocator.Current.GetInstance<ViewSiteEditViewModel>();

        public ViewSiteSetAsBrokenViewModel ViewSiteSetAsBrokenVM =>
            ServiceLocator.Current.GetInstance<ViewSiteSetAsBrokenViewModel>();

        public ViewUpdateViewModel ViewUpdateVM =>
            ServiceLocator.Current.GetInstance<ViewUpdateViewModel>();

        public ViewFavouritePageDialogBoxViewModel ViewFavouritePageDialogBoxVM =>
            ServiceLocator.Current.GetInstance<ViewFavouritePageDialogBoxViewModel>();

        public ViewFavouritePagesViewModel ViewFavouritePagesVM =>
            ServiceLocator.Current.GetInstance<ViewFavouritePagesViewModel>();

        public ViewHtmlFormElementInfoDialogBoxViewModel ViewHtmlFormElementInfoDialogBoxVM =>
            ServiceLocator.Current.GetInstance<ViewHtmlFormElementInfoDialogBoxViewModel>();

        public static void Cleanup()
        {
        }
    }
}
