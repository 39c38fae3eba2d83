using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.MessageInfrastructure;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.ViewModels;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// A browser tab filling a project's site, on a page that is a real DOM (PageDom): the tab builds
    /// the fill scripts from the embedded Js/ templates, the page runs them, the tab parses the answers.
    /// </summary>
    public class BrowserTabTests
    {
        private const string Html = "<form><input name=title><input name=tytul_art><textarea name=opis></textarea><input name=gg><input name=skype>"
            + "<select id=cat name=cat><option value=1>Meble</option><option value=2>Dom</option></select></form>";

        private readonly ProjectTitle title = new ProjectTitle { ProjectTitleId = 11, Text = "Tanie meble" };
        private readonly ProjectTitle otherTitle = new ProjectTitle { ProjectTitleId = 12, Text = "Meble kuchenne" };
        private readonly ProjectDescription description = new ProjectDescription { ProjectDescriptionId = 21, Text = "Meble na wymiar\nod ręki, 'od zaraz'" };
        private readonly object projectManager = new object();
        private FormFieldGroup titleGroup;
        private FormFieldGroup userGroup;
        private FormFieldGroup secondUserGroup;
        private SiteAtProject site;

        /// <summary>
        /// A fresh database with the bundled settings, own form-field groups "gg" and "skype" and the
        /// title selector of site type 2 changed; the project's texts handed over on FORM_FILL_TOKEN
        /// the way ProjectManager does, the title chosen anew (the other one) at each request; a tab
        /// showing a site of type 2 in the page.
        /// </summary>
        private BrowserTabViewModel NewTab(PageDom page)
        {
            Messenger.Reset();
            var ds = TestDatabase.Fresh();
            TestDatabase.ImportBundledData(ds);
            var siteType = ds.GetEntities<SiteType>(s => s.SiteTypeId == 2).Single();
            titleGroup = ds.GetFormFieldGroups(true, false).Single(g => g.ext_id_form_field_group == 1 && g.SiteTypeId == 2);
            foreach (var field in ds.GetFormFields(titleGroup).ToList())
            {
                field.CSSSelector = "input[name=tytul_art]";
                ds.UpdateEntity(field);
            }
            userGroup = UserGroup(ds, siteType, "gg");
            secondUserGroup = UserGroup(ds, siteType, "skype");
            var userSettings = new UserSettings(ds);
            SimpleIoc.Default.Register(() => userSettings);

            var requests = 0;
            Messenger.Default.Register<NotificationMessageAction<MessageFormFill>>(projectManager, "FORM_FILL_TOKEN", m =>
            {
                var chosenTitle = requests++ % 2 == 0 ? title : otherTitle;
                var inputsToFill = new Dictionary<FormFieldGroup, Tuple<ITextSeletableItem, string>>();
                foreach (var group in ds.GetFormFieldGroups(true, false))
                {
                    switch (group.ext_id_form_field_group_site_type)
                    {
                        case 1:
                        case 10:
                            inputsToFill.Add(group, Tuple.Create<ITextSeletableItem, string>(chosenTitle, chosenTitle.Text));
                            break;
                        case 2:
                        case 11:
                            inputsToFill.Add(group, Tuple.Create<ITextSeletableItem, string>(description, description.Text));
                            break;
                    }
                }
                inputsToFill.Add(userGroup, Tuple.Create<ITextSeletableItem, string>(UserText(userGroup, "111"), "111"));
                inputsToFill.Add(secondUserGroup, Tuple.Create<ITextSeletableItem, string>(UserText(secondUserGroup, "222"), "222"));
                m.Execute(new MessageFormFill { InputsToFill = inputsToFill });
            });

            site = new SiteAtProject { Site = new Site { Url = "http://katalog.example/dodaj", UrlUnified = "katalog.example/dodaj", SiteTypeId = 2, SiteType = siteType } };
            // The constructor and these fields' setters refresh WPF commands (CommandManager), which
            // Mono lacks: the fields get what the constructor and OpenSite give them.
            var tab = (BrowserTabViewModel)FormatterServices.GetUninitializedObject(typeof(BrowserTabViewModel));
            SetField(tab, "CategoriesSelectedOnSite", new Dictionary<string, string[]>());
            SetField(tab, "_formElementsFilled", new Dictionary<string, HtmlFormFilledElement>());
            SetField(tab, "_currentSiteAtProject", site);
            SetField(tab, "webBrowser", page);
            return tab;
        }

        private static FormFieldGroup UserGroup(SqliteDataService ds, SiteType siteType, string inputName)
        {
            var group = new FormFieldGroup { Name = inputName, SiteTypeId = 2, SiteType = siteType, IsUserCreated = true, IsEnabled = true, IsActive = true };
            ds.AddEntity(group);
            ds.AddEntity(new FormField { FormFieldGroupId = group.FormFieldGroupId, CSSSelector = "input[name=" + inputName + "]", IsUserCreated = true, IsEnabled = true, IsActive = true });
            return group;
        }

        private static ProjectUserCreatedFormFieldText UserText(FormFieldGroup group, string text)
        {
            return new ProjectUserCreatedFormFieldText { ProjectUserCreatedFormFieldTextId = text.Length, Text = text, ProjectUserCreatedFormFieldGroup = new ProjectUserCreatedFormFieldGroup { FormFieldGroupId = group.FormFieldGroupId } };
        }

        private static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, value);
        }

        private static string Value(PageDom page, string name)
        {
            return (string)page.Run("document.querySelector('[name=" + name + "]').value").Result;
        }

        /// <summary>
        /// What a page load does for a site: fill.js into the page, then FillForm with the site's type
        /// (here through the fill button's FormFillCommand, which runs the same FillForm).
        /// </summary>
        private void LoadAndFill(BrowserTabViewModel tab, PageDom page)
        {
            page.ExecuteJavaScriptAsync(ResourcesManager.GetTextFromEmbededTextFile("Js/fill.js"));
            tab.FormFillCommand.Execute(site.Site.SiteType);
        }

        [Fact]
        public void AutoFillPutsTheChosenTextsIntoTheSiteTypesSelectorsAndRecordsTheFilledElements()
        {
            using (var page = new PageDom(Html))
            {
                var tab = NewTab(page);
                LoadAndFill(tab, page);

                Assert.Contains(page.Scripts, s => s.Contains("input[name=tytul_art]") && s.Contains("'Tanie meble'"));
                Assert.Equal("Tanie meble", Value(page, "tytul_art"));
                Assert.Equal("", Value(page, "title"));
                Assert.Equal(description.Text, Value(page, "opis"));
                Assert.Equal("111", Value(page, "gg"));
                Assert.Equal("222", Value(page, "skype"));

                var filled = tab.FormElementsFilled.Values.ToDictionary(f => f.HtmlElementInfo.Name);
                Assert.Equal(new[] { "gg", "opis", "skype", "tytul_art" }, filled.Keys.OrderBy(k => k).ToArray());
                var titleRecord = filled["tytul_art"];
                Assert.False(titleRecord.IsFilledByUser);
                Assert.Same(title, titleRecord.UsedTextSource);
                Assert.Same(titleGroup, titleRecord.FormFieldGroupFromSettings);
                Assert.Equal(titleGroup.FormFieldGroupId, titleRecord.HtmlElementInfo.DataElementFormFieldGroupId);
                Assert.Equal(title.ProjectTitleId, titleRecord.HtmlElementInfo.DataElementIdUsedTextRecord);
            }
        }

        [Fact]
        public void ManualFillsOfADoubleClickedElementAndTheToolbarKeepTheSiteTypesGroupsAndTheAddedStatusGoesOut()
        {
            using (var page = new PageDom(Html))
            {
                var tab = NewTab(page);
                LoadAndFill(tab, page);

                // The page reports a double-click on the title field, as BrowserTabView hands it on.
                page.Run("document.querySelector('[name=tytul_art]').dispatchEvent(new MouseEvent('dblclick', { bubbles: true }))");
                var clicked = page.Events.Single(e => (string)e["name"] == "doubleClicked");
                var element = JsonConvert.DeserializeObject<HtmlFormElementInfo>((string)clicked["data"]);
                Assert.Equal(titleGroup.FormFieldGroupId, element.DataElementFormFieldGroupId);
                Assert.True(element.IsTextAccept);

                SetField(tab, "_activeHtmlElementInfo", element);
                tab.FillSelectedFormElementTitleCommand.Execute(otherTitle);
                Assert.Equal("Meble kuchenne", Value(page, "tytul_art"));
                var titleRecord = tab.FormElementsFilled[element.DataElementIdCSSSelector];
                Assert.True(titleRecord.IsFilledByUser);
                Assert.Same(titleGroup, titleRecord.UsedFormFieldGroup);

                // The toolbar fills take the selectors of the site's own type.
                tab.FillFormTitleCommand.Execute(title);
                Assert.Equal("Tanie meble", Value(page, "tytul_art"));
                Assert.Equal("", Value(page, "title"));
                var userText = UserText(userGroup, "22222");
                tab.FillFormUserCreatedFormFieldTextCommand.Execute(userText);
                Assert.Equal("22222", Value(page, "gg"));
                Assert.Same(userGroup, tab.FormElementsFilled.Values.Single(f => f.HtmlElementInfo.Name == "gg").UsedFormFieldGroup);

                page.Run("var s = document.querySelector('select'); s.value = '2'; s.dispatchEvent(new Event('change', { bubbles: true }))");
                var changed = page.Events.Single(e => (string)e["name"] == "selectChange");
                tab.FormCategorySelectionChanged(JsonConvert.DeserializeObject<HtmlFormElementInfo>((string)changed["data"]));
                var categories = (Dictionary<string, string[]>)typeof(BrowserTabViewModel).GetField("CategoriesSelectedOnSite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tab);
                Assert.Equal(new[] { "2" }, categories["cat_cat"]);

                // A site type without a description group: the double-clicked description field still
                // takes the description from the context menu.
                page.Run("document.querySelector('[name=opis]').dispatchEvent(new MouseEvent('dblclick', { bubbles: true }))");
                SetField(tab, "_activeHtmlElementInfo", JsonConvert.DeserializeObject<HtmlFormElementInfo>((string)page.Events.Last(e => (string)e["name"] == "doubleClicked")["data"]));
                SetField(tab, "_textsToFormFill", tab.TextsToFormFill.Where(t => t.Key.ext_id_form_field_group != 2).ToDictionary(t => t.Key, t => t.Value));
                var otherDescription = new ProjectDescription { ProjectDescriptionId = 22, Text = "Meble z drewna" };
                tab.FillSelectedFormElementDescriptionCommand.Execute(otherDescription);
                Assert.Equal("Meble z drewna", Value(page, "opis"));

                // Added: the tab asks for the sites in tabs (as the main window answers) and sends the change.
                var mainWindow = new object();
                MessageSiteAtProject sent = null;
                Messenger.Default.Register<NotificationMessageAction<MessageSiteAtProject>>(mainWindow, "GET_SITES_AT_PROJECT_IN_TABS",
                    m => m.Execute(new MessageSiteAtProject { SitesAtProjectMsg = new List<SiteAtProject> { site } }));
                Messenger.Default.Register<MessageSiteAtProject>(mainWindow, "SITE_PROJECT_STATUS_IN_TAB_CHANGED", m => sent = m);
                tab.ChangeSiteStatusIdCommand.Execute(ProjectSiteStatusId.Added);
                Assert.Same(site, sent.SiteAtProjectMsg);
                Assert.Equal(ProjectSiteStatusId.Added, sent.ProjectSiteStatusIdMsg);
                Assert.Contains(title, site.UsedFormFillTextsElements);
                Assert.Contains(userText, site.UsedFormFillTextsElements);
            }
        }

        [Fact]
        public void AFramesLoadErrorPutsTheErrorPageIntoThatFrameOnly()
        {
            using (var page = new PageDom(Html))
            using (var frame = new PageDom("<iframe></iframe>"))
            {
                var tab = NewTab(page);
                typeof(BrowserTabViewModel).GetMethod("OnWebBrowserLoadError", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(tab, new object[] { page, new CefSharp.LoadErrorEventArgs(frame, CefSharp.CefErrorCode.None, "Not found", "http://reklama.example/") });

                Assert.Contains("http://reklama.example/", frame.LoadedHtml);
                Assert.Null(page.LoadedHtml);
            }
        }

        [Fact]
        public void TheNextSiteGetsNewTextsAnOwnTextFillsItsOwnGroupAndAnAddedFavouriteMarksOnlyItsTab()
        {
            using (var page = new PageDom(Html))
            {
                var tab = NewTab(page);
                LoadAndFill(tab, page);
                Assert.Equal("Tanie meble", Value(page, "tytul_art"));

                // The next site opened in the tab (set beforehand: the site setter refreshes WPF commands).
                var next = new SiteAtProject { Site = new Site { Url = "http://inny.example/dodaj", UrlUnified = "inny.example/dodaj", SiteTypeId = 2, SiteType = site.Site.SiteType } };
                SetField(tab, "_currentSiteAtProject", next);
                tab.OpenSite(next);
                LoadAndFill(tab, page);
                Assert.Equal("Meble kuchenne", Value(page, "tytul_art"));

                tab.FillFormUserCreatedFormFieldTextCommand.Execute(UserText(secondUserGroup, "33333"));
                Assert.Equal("33333", Value(page, "skype"));
                Assert.Equal("111", Value(page, "gg"));
            }

            // The favourite messages reach every tab; the receiver is the one the tab's constructor registers.
            var receiver = typeof(BrowserTabViewModel).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Single(m => m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(NotificationMessage<MessageFavouritePage>) }));
            var favourite = new FavouritePage { Url = "http://ulubiona.example/" };
            var tabs = new[] { favourite.Url, "http://inna.example/" }.Select(address =>
            {
                var tab = (BrowserTabViewModel)FormatterServices.GetUninitializedObject(typeof(BrowserTabViewModel));
                SetField(tab, "address", address);
                receiver.Invoke(tab, new object[] { new NotificationMessage<MessageFavouritePage>(new MessageFavouritePage { FavouritePageMsg = favourite }, "AddedFavouritePage") });
                return tab;
            }).ToList();
            Assert.Same(favourite, tabs[0].CurrentFavouritePage);
            Assert.Null(tabs[1].CurrentFavouritePage);
        }
    }
}
