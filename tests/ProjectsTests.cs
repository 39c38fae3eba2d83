using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using CommonServiceLocator;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// The projects window's work below its view: ViewProjectsViewModel's list managers add with
    /// AddEntity (AddEntities for several categories), save with UpdateEntity (UpdateEntities after a
    /// move), delete by IsActive = false and UpdateEntity (own form-field groups and texts: RemoveEntity);
    /// ProjectManager reads the lists back through the data service's Get methods used here.
    /// </summary>
    public class ProjectsTests
    {
        /// <summary>
        /// The user held by the AppConfig that the service locator returns.
        /// </summary>
        private static User User => ServiceLocator.Current.GetInstance<AppConfig>().User;

        private static FormFieldGroup AddOwnFormFieldGroup(SqliteDataService ds, string name)
        {
            // Own groups still need a site type; the first active one is taken.
            var siteTypeId = ds.GetEntities<SiteType>(s => s.IsActive == true).First().SiteTypeId;
            var group = new FormFieldGroup { Name = name, SiteTypeId = siteTypeId, IsUserCreated = true, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(group);
            return group;
        }

        [Fact]
        public void ProjectGroupsAndProjectsAreAddedChangedSoftDeletedAndRemembered()
        {
            var ds = TestDatabase.Fresh();
            var project = TestDatabase.AddProject(ds, "sklep.example.com");
            var group = ds.GetProjectGroup(project.ProjectGroupId);
            Assert.NotEqual(0, project.ProjectId);

            group.Name = "Sklepy internetowe";
            ds.UpdateEntity(group);
            project.Email = "biuro@example.com";
            project.DailySitesAddedLimit = 10;
            ds.UpdateEntity(project);

            // ProjectManager.SaveLastProjectGroup / SaveLastProject: the row read, or a new one.
            for (int i = 0; i < 2; i++)
            {
                var lastGroup = ds.GetLastProjectGroup(User) ?? new LastProjectGroup { UserId = User.UserId };
                lastGroup.LastSelectedProjectGroupId = group.ProjectGroupId;
                lastGroup.ChangeDate = DateTime.Now;
                ds.AddOrUpdateLastProjectGroup(lastGroup);
                var last = ds.GetLastProject(User, group) ?? new LastProject { UserId = User.UserId, ProjectGroupId = group.ProjectGroupId };
                last.LastSelectedProjectId = project.ProjectId;
                last.ChangeDate = DateTime.Now;
                ds.AddOrUpdateLastProject(last);
            }

            // A new service reads the file, so only stored values pass.
            var other = new SqliteDataService();
            var readGroup = other.GetProjectGroups().Single();
            Assert.Equal("Sklepy internetowe", readGroup.Name);
            var readProject = other.GetProjects(readGroup).Single();
            Assert.Equal("biuro@example.com", readProject.Email);
            Assert.Equal(10, readProject.DailySitesAddedLimit);
            Assert.Single(other.GetEntities<LastProjectGroup>());
            Assert.Equal(group.ProjectGroupId, other.GetLastProjectGroup(User).LastSelectedProjectGroupId);
            Assert.Single(other.GetEntities<LastProject>());
            Assert.Equal(project.ProjectId, other.GetLastProject(User, readGroup).LastSelectedProjectId);

            // The active projects the edition's limit counts (ViewProjectsViewModel.ActiveProjectsCount).
            Assert.Equal(1, ds.GetEntities<Project>(p => p.IsActive == true).Count());
            project.IsActive = false;
            project.DeleteDate = DateTime.Now;
            ds.UpdateEntity(project);
            group.IsActive = false;
            ds.UpdateEntity(group);
            Assert.Equal(0, ds.GetEntities<Project>(p => p.IsActive == true).Count());
            // GetProjects and GetProjectGroups() leave inactive rows out. GetProjectGroups(false)
            // includes them.
            Assert.Empty(ds.GetProjects(group));
            Assert.Empty(ds.GetProjectGroups());
            Assert.Single(ds.GetProjectGroups(false));
        }

        [Fact]
        public void ProjectTextsCategoriesAddressesAndOwnFieldsAreStoredAndReadBack()
        {
            var ds = TestDatabase.Fresh();
            var project = TestDatabase.AddProject(ds, "sklep.example.com");

            var title = new ProjectTitle { ProjectId = project.ProjectId, Text = "Sklep z zabawkami", UseCount = 0, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            var title2 = new ProjectTitle { ProjectId = project.ProjectId, Text = "Zabawki", UseCount = 0, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(title);
            ds.AddEntity(title2);
            // Soft-deleted, so Single below must find only the first title.
            title2.IsActive = false;
            ds.UpdateEntity(title2);

            var descriptionGroup = new ProjectDescriptionGroup { ProjectId = project.ProjectId, Name = "Krótkie", CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(descriptionGroup);
            ds.AddEntity(new ProjectDescription { ProjectDescriptionGroupId = descriptionGroup.ProjectDescriptionGroupId, Text = "Zabawki drewniane.", UseCount = 0, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true });
            // ProjectManager.ChangeProjectDescriptionGroupSelectedToFillForm.
            project.LastProjectDescriptionGroupId = descriptionGroup.ProjectDescriptionGroupId;
            ds.UpdateEntity(project);

            // Categories numbered after the current highest (1, 2, 5), then two swapped by a move.
            foreach (var c in new[] { ("Dom", 1L), ("Ogród", 2L), ("Zabawki", 5L) })
            {
                ds.AddEntity(new ProjectCategory { ProjectId = project.ProjectId, Name = c.Item1, OrderNo = c.Item2, IsEnabled = true, IsActive = true });
            }
            ds.AddEntities(new[] { ("Sport", 6L), ("Dzieci", 7L) }.Select(c => new ProjectCategory { ProjectId = project.ProjectId, Name = c.Item1, OrderNo = c.Item2, IsEnabled = true, IsActive = true }).ToList());
            var categories = ds.GetProjectCategories(project).ToList();
            categories[0].OrderNo = 2;
            categories[1].OrderNo = 1;
            ds.UpdateEntities(categories.Take(2).ToList());

            var address = new ProjectAddress { ProjectId = project.ProjectId, Url = "sklep.example.com/kontakt", Name = "Kontakt", CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(address);
            address.Title = "Napisz do nas";
            ds.UpdateEntity(address);
            var address2 = new ProjectAddress { ProjectId = project.ProjectId, Url = "sklep.example.com/stary", CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(address2);
            // Soft-deleted, so only the first address is read back.
            address2.IsActive = false;
            ds.UpdateEntity(address2);

            var formFieldGroup = AddOwnFormFieldGroup(ds, "Numer GG");
            var link = new ProjectUserCreatedFormFieldGroup { ProjectId = project.ProjectId, FormFieldGroupId = formFieldGroup.FormFieldGroupId, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(link);
            ds.AddEntity(new ProjectUserCreatedFormFieldText { ProjectUserCreatedFormFieldGroupId = link.ProjectUserCreatedFormFieldGroupId, Text = "123456", UseCount = 0, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true });
            var text2 = new ProjectUserCreatedFormFieldText { ProjectUserCreatedFormFieldGroupId = link.ProjectUserCreatedFormFieldGroupId, Text = "654321", UseCount = 0, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(text2);
            text2.Text = "777777";
            ds.UpdateEntity(text2);

            var other = new SqliteDataService();
            var readProject = other.GetProjects(other.GetProjectGroups().Single()).Single();
            Assert.Equal("Sklep z zabawkami", other.GetProjectTitles(readProject).Single().Text);
            // A project with no last group asks for id 0.
            var readGroup = other.GetProjectDescriptionGroup(readProject.LastProjectDescriptionGroupId ?? 0);
            Assert.Equal("Krótkie", other.GetProjectDescriptionGroups(readProject).Single().Name);
            Assert.Equal("Zabawki drewniane.", other.GetProjectDescriptions(readGroup).Single().Text);
            Assert.Equal(new[] { "Ogród", "Dom", "Zabawki", "Sport", "Dzieci" }, other.GetProjectCategories(readProject).Select(c => c.Name).ToArray());
            Assert.Equal("Napisz do nas", other.GetProjectAddresses(readProject).Single().Title);
            var readLink = other.GetProjectUserCreatedFormFieldGroups(readProject).Single();
            // Sorted because the read order of texts is not fixed.
            Assert.Equal(new[] { "123456", "777777" }, other.GetProjectUserCreatedFormFieldTexts(readLink).Select(t => t.Text).OrderBy(t => t).ToArray());

            // Filling a form with own texts (ProjectManager's form-fill handler): a text for the group.
            var withTexts = other.GetFormFieldGroupsUserCreatedWithTexts(readProject).Single();
            Assert.Equal("Numer GG", withTexts.Key.Name);
            var chosen = new SelectionItemMethodManager<ProjectUserCreatedFormFieldText>(withTexts.Value, readProject.SelectionItemMethodIdProjectFormFieldGroupUserCreatedText).GetElement();
            Assert.Contains(chosen.Text, new[] { "123456", "777777" });
        }

        [Fact]
        public void SelectionMethodsChooseAmongTheEnabledTexts()
        {
            var now = DateTime.Now;
            // Among the enabled titles this one has the oldest LastUseDate. disabled is older
            // still, but must never be chosen.
            var leastUsed = new ProjectTitle { Text = "a", IsEnabled = true, LastUseDate = now.AddDays(-2), CreateDate = now };
            var used = new ProjectTitle { Text = "b", IsEnabled = true, LastUseDate = now, CreateDate = now };
            var disabled = new ProjectTitle { Text = "c", IsEnabled = false, LastUseDate = now.AddDays(-9), CreateDate = now };
            var titles = new[] { used, disabled, leastUsed };

            // The methods a project can hold are those the projects window offers.
            foreach (long method in new long[] { 1, 3 })
            {
                // Repeated so that every draw, not just one, must be an enabled title.
                for (int i = 0; i < 20; i++)
                {
                    Assert.Contains(new SelectionItemMethodManager<ProjectTitle>(titles, method).GetElement(), new[] { used, leastUsed });
                }
            }
            // Method 3 picks the enabled title with the oldest LastUseDate.
            Assert.Same(leastUsed, new SelectionItemMethodManager<ProjectTitle>(titles, 3).GetElement());
            Assert.Same(used, new SelectionItemMethodManager<ProjectTitle>(new[] { used, disabled }, 0).GetElement());
            // With no enabled title the result is null.
            Assert.Null(new SelectionItemMethodManager<ProjectTitle>(new[] { disabled }, 1).GetElement());
        }

        /// <summary>
        /// ProjectManager cannot be built under Mono (its list managers need WPF): only the fields
        /// the tested method reads are given.
        /// </summary>
        private static ProjectManager Manager(params (string, object)[] fields)
        {
            // Fields are set by name. A renamed field makes GetField return null and this throw.
            var manager = (ProjectManager)FormatterServices.GetUninitializedObject(typeof(ProjectManager));
            foreach (var field in fields)
            {
                typeof(ProjectManager).GetField(field.Item1, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, field.Item2);
            }
            return manager;
        }

        [Fact]
        public void ChangingToAProjectOfAnotherGroupSelectsTheGroupAndTheProjectWithItsTexts()
        {
            var ds = TestDatabase.Fresh();
            var first = TestDatabase.AddProject(ds, "sklep.example.com");
            var second = TestDatabase.AddProject(ds, "hurtownia.example.com");
            ds.AddEntity(new ProjectCategory { ProjectId = second.ProjectId, Name = "Hurt", OrderNo = 1, IsEnabled = true, IsActive = true });
            // Both favicons are there, so selecting a project fetches none.
            foreach (var project in new[] { first, second })
            {
                // Empty favicon files, only so the files exist.
                File.WriteAllBytes(Favicon.MakeFilePath(project.Url), new byte[0]);
            }
            var manager = Manager(("_dataService", ds), ("_projectSitesManager", SitesTests.SitesManager(ds)));
            // Every ObservableCollection field stays null without a constructor. Each gets an
            // empty list for the project change to fill.
            foreach (var list in typeof(ProjectManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(ObservableCollection<>)))
            {
                list.SetValue(manager, Activator.CreateInstance(list.FieldType));
            }
            manager.ActualUser = User;
            // Starts in the first project's group, so the change crosses groups.
            manager.ChangeProjectGroup(ds.GetProjectGroup(first.ProjectGroupId));

            manager.ChangeProjectAndProjectGroup(second);

            Assert.Equal(second.ProjectGroupId, manager.SelectedProjectGroup.ProjectGroupId);
            Assert.Same(second, manager.SelectedProject);
            Assert.Equal(new[] { "Hurt" }, manager.ProjectCategories.Select(c => c.Name));
        }

        /// <summary>
        /// A list manager as the projects window's categories use it, less its view (its Items setter needs
        /// WPF's CollectionViewSource): items added one by one, moves stored through the bulk update.
        /// </summary>
        private static ListItemsManager<ProjectCategory> Categories(ObservableCollection<ProjectCategory> items, Func<ProjectCategory, long> add)
        {
            var manager = (ListItemsManager<ProjectCategory>)FormatterServices.GetUninitializedObject(typeof(ListItemsManager<ProjectCategory>));
            // Moves are not stored; only the order of items is checked. The add function returns 0
            // to refuse an item.
            foreach (var field in new Dictionary<string, object> { ["_items"] = items, ["_modifiedElement"] = new ProjectCategory(), ["_functionAddItemDB"] = add, ["_functionUpdateItemsDB"] = (Action<List<ProjectCategory>>)(moved => { }) })
            {
                typeof(ListItemsManager<ProjectCategory>).GetField(field.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, field.Value);
            }
            return manager;
        }

        [Fact]
        public void CategoriesMovedInSelectionOrderLandInPlaceAndOnlyStoredOnesAreAdded()
        {
            var items = new ObservableCollection<ProjectCategory>("abcdef".Select(c => new ProjectCategory { Name = c.ToString() }));
            Func<string, ProjectCategory> named = name => items.Single(c => c.Name == name);
            Func<string> order = () => string.Concat(items.Select(c => c.Name));
            // "x" is refused (0); every other name is accepted.
            var manager = Categories(items, category => category.Name == "x" ? 0 : 1);

            // Two adjacent ones moved down, the upper one selected first.
            manager.MoveDownItems(new List<ProjectCategory> { named("b"), named("c") });
            // abcdef with b and c each one step down gives adbcef.
            Assert.Equal("adbcef", order());
            // Two apart to the bottom, the upper one selected first.
            manager.MoveBottomItems(new List<ProjectCategory> { named("b"), named("e") });
            Assert.Equal("adcbfe", order());

            // Several added without a bulk add: the one the database refused is not listed.
            manager.OnBeforeAddItemsCommand = (selected, newItem, newItems) => newItems.AddRange(new[] { "x", "y" }.Select(n => new ProjectCategory { Name = n }));
            manager.AddItemsCommand.Execute(new List<string>());
            Assert.Equal("adcbfey", order());
        }

        [Fact]
        public void ADeletedDescriptionDoesNotFillForms()
        {
            var ds = TestDatabase.Fresh();
            var project = TestDatabase.AddProject(ds, "sklep.example.com");
            // Set only on the object given to the manager; it is not stored.
            project.SelectionItemMethodIdProjectDescription = 3;
            var group = new ProjectDescriptionGroup { ProjectId = project.ProjectId, Name = "Krótkie", CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(group);
            // The deleted one is the least used, which the project's selection method prefers.
            var deleted = new ProjectDescription { ProjectDescriptionGroupId = group.ProjectDescriptionGroupId, Text = "Stary opis.", UseCount = 0, LastUseDate = DateTime.Now.AddDays(-9), CreateDate = DateTime.Now, IsEnabled = true, IsActive = false };
            var active = new ProjectDescription { ProjectDescriptionGroupId = group.ProjectDescriptionGroupId, Text = "Zabawki drewniane.", UseCount = 0, LastUseDate = DateTime.Now, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true };
            ds.AddEntity(deleted);
            ds.AddEntity(active);

            var manager = Manager(("_selectedProject", project), ("_projectDescriptionGroupSelectedToFillForm", group));
            // Private, so it is called by name.
            var chosen = typeof(ProjectManager).GetMethod("GetProjectDescriptionToFillForm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);
            Assert.Same(active, chosen);
        }

        [Fact]
        public void AFormFieldGroupIsNotInTheProjectWhileNoActiveLinkNamesIt()
        {
            var ds = TestDatabase.Fresh();
            var project = TestDatabase.AddProject(ds, "sklep.example.com");
            var linked = AddOwnFormFieldGroup(ds, "Numer GG");
            var unlinked = AddOwnFormFieldGroup(ds, "Skype");
            ds.AddEntity(new ProjectUserCreatedFormFieldGroup { ProjectId = project.ProjectId, FormFieldGroupId = linked.FormFieldGroupId, CreateDate = DateTime.Now, IsEnabled = true, IsActive = true });
            // The link to unlinked is inactive, so unlinked counts as not in the project.
            ds.AddEntity(new ProjectUserCreatedFormFieldGroup { ProjectId = project.ProjectId, FormFieldGroupId = unlinked.FormFieldGroupId, CreateDate = DateTime.Now, IsEnabled = true, IsActive = false });

            var notInProject = new ObservableCollection<FormFieldGroup>();
            // The method fills the list handed to it in the field.
            Manager(("_dataService", ds), ("_selectedProject", project), ("_projectUserCreatedFormFieldGroupsNotInProject", notInProject))
                .GetProjectUserCreatedFormFieldGroupsNotInProject();

            Assert.Contains(unlinked, notInProject);
            Assert.DoesNotContain(linked, notInProject);
        }
    }
}
