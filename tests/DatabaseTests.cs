using System.IO;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void FirstStartCreatesTheDatabaseFromInitAndRunsTheSchemaOnce()
        {
            Assert.True(File.Exists(Paths.FileInitializeEmptyDataBase));

            SqliteDataService ds = TestDatabase.Fresh();

            Assert.True(File.Exists(Paths.FileDataBase));
            Assert.Equal(1, ds.GetLastDatabaseSchemaUpdate().Version);
            Assert.Equal(1, ds.GetEntitiesCount<DatabaseSchemaUpdate>());
            Assert.Equal("pl-PL", ds.GetCountry("PL").CultureInfoName);

            var again = new SqliteDataService();

            Assert.Equal(1, again.GetEntitiesCount<DatabaseSchemaUpdate>());
        }
    }
}
