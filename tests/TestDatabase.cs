using System;
using System.Data.SQLite;
using System.IO;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// A fresh program database for a test, registered the way the program's ViewModelLocator does.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// Deletes the data-folder database, so the new SqliteDataService copies Init/db.s3db and runs
        /// the schema; registers it as IDataService, with an AppConfig, in a reset SimpleIoc.Default.
        /// </summary>
        public static SqliteDataService Fresh()
        {
            SimpleIoc.Default.Reset();
            SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (File.Exists(Paths.FileDataBase))
            {
                File.Delete(Paths.FileDataBase);
            }
            Paths.CreateDirectories();

            var ds = new SqliteDataService();
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<IDataService>(() => ds);
            SimpleIoc.Default.Register<AppConfig>(true);
            return ds;
        }

        /// <summary>
        /// A project with the given address, as the projects window adds it (with the selection methods
        /// a new project gets), in the given group or in a new one.
        /// </summary>
        public static Project AddProject(SqliteDataService ds, string url, ProjectGroup group = null, long sendStatus = 0, bool isActive = true)
        {
            var userId = ServiceLocator.Current.GetInstance<AppConfig>().User.UserId;
            if (group == null)
            {
                group = new ProjectGroup { Name = "Klienci", Color = "#22B14C", CreateUserId = userId, CreateDate = DateTime.Now, IsActive = true, IsEnabled = true };
                ds.AddEntity(group);
            }
            var project = new Project { ProjectGroupId = group.ProjectGroupId, Url = url, CreateUserId = userId, CreateDate = DateTime.Now, IsActive = isActive, IsEnabled = true,
                                        SelectionItemMethodIdProjectTitle = 1, SelectionItemMethodIdProjectDescription = 1, SelectionItemMethodIdProjectDescriptionGroup = 1,
                                        SelectionItemMethodIdProjectFormFieldGroupUserCreatedText = 1, ServerReportSendStatus = sendStatus };
            ds.AddEntity(project);
            return project;
        }

        /// <summary>
        /// Imports the shipped Init sites and settings data into the database, as the program's start
        /// does: the settings (ViewSettingsViewModel), then the sites (MainViewModel.initializeApp).
        /// </summary>
        public static void ImportBundledData(SqliteDataService ds)
        {
            new SettingsLoadFromFile(ds, ds.AppConfig).Start();
            new SitesLoadFromFile(ds, ds.AppConfig).Start();
        }
    }
}
