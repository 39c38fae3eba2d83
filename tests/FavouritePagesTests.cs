using System;
using System.Linq;
using CefSharp.Wpf.Example.Models;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// Favourite pages below their view model: ViewFavouritePagesViewModel names a WPF Window in its
    /// fields, so Mono cannot load it; its commands call the data service as done here (add: AddEntity
    /// of an active page with no uses; edit: UpdateEntity; open: one use more and UpdateEntity;
    /// delete: RemoveEntity), and it lists GetFavouritePages(true).
    /// </summary>
    public class FavouritePagesTests
    {
        [Fact]
        public void AFavouritePageIsAddedUpdatedOpenedWithAUseAndDeleted()
        {
            var ds = TestDatabase.Fresh();
            var page = new FavouritePage { Url = "http://katalog.example/", Name = "Katalog", CreateDate = DateTime.Now, IsActive = true, UseCount = 0 };
            Assert.NotEqual(0, ds.AddEntity(page));

            // The view model lists the page it added, the same object as its list read at start.
            var other = ds.GetFavouritePages(true).Single();
            Assert.Same(page, other);
            other.Name = "Katalog stron";
            other.ModifyDate = DateTime.Now;
            ds.UpdateEntity(other);
            other.UseCount++;
            other.LastUseDate = DateTime.Now;
            ds.UpdateEntity(other);

            var stored = new SqliteDataService().GetFavouritePages(true).Single();
            Assert.Equal("Katalog stron", stored.Name);
            Assert.Equal(1, stored.UseCount);
            Assert.NotNull(stored.LastUseDate);

            ds.RemoveEntity(other);
            Assert.Empty(new SqliteDataService().GetFavouritePages(true));
        }
    }
}
