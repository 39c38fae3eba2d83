using System.Reflection;
using System.Runtime.Serialization;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.ViewModels;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// The unlock form of the main view model. Its constructor starts the whole program (and shows
    /// message boxes, which need WPF), so the view model is made without it and given the database
    /// the constructor would keep.
    /// </summary>
    public class LicenceTests
    {
        internal static MainViewModel MainViewModelOn(IDataService ds)
        {
            var vm = (MainViewModel)FormatterServices.GetUninitializedObject(typeof(MainViewModel));
            typeof(MainViewModel).GetField("_dataService", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, ds);
            return vm;
        }

        private static bool IsValidSavedLicenceKey(MainViewModel vm)
        {
            return (bool)typeof(MainViewModel).GetMethod("isValidSavedLiceseKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);
        }

        [Fact]
        public void AWrongKeyIsRefusedAndNothingIsSaved()
        {
            var ds = TestDatabase.Fresh();
            AppLicense.LicensedTo = null;
            var vm = MainViewModelOn(ds);
            vm.IsUnlockFormVisible = true;

            vm.LicenseOwner = "Jan Kowalski";
            vm.LicenseKey = "ABCDEFGHIJKLMN";
            vm.UnlockCommand.Execute(null);

            Assert.True(vm.IsUnlockFormVisible);
            Assert.Null(AppLicense.LicensedTo);
            Assert.Null(ds.GetLicense(vm.AppConfig.User));
        }

        [Fact]
        public void ASavedLicenceWhoseKeyDoesNotMatchItsOwnerIsNotRestored()
        {
            var ds = TestDatabase.Fresh();
            AppLicense.LicensedTo = null;
            var vm = MainViewModelOn(ds);
            Assert.False(IsValidSavedLicenceKey(vm));

            ds.AddOrUpdateLicense(new License { Owner = "Jan Kowalski", Key1 = "ABCDEFGHIJKLMN", UserId = vm.AppConfig.User.UserId });

            Assert.False(IsValidSavedLicenceKey(vm));
            Assert.Null(AppLicense.LicensedTo);
        }
    }
}
