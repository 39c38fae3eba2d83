using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using Newtonsoft.Json.Linq;
using ServerStandIn;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace CefSharp.Wpf.Example.Tests
{
    /// <summary>
    /// The update and the reports against the stand-in for the maker's server, hosted here on a
    /// free port that the main-URL setting is pointed at.
    /// </summary>
    public class ServerTests : IDisposable
    {
        readonly string _mainUrlBefore = AppConfig.MistrzPozycjonowaniaWwwMainUrl;
        readonly string _dir = Path.Combine(Path.GetTempPath(), "ServerTests-" + Guid.NewGuid().ToString("N"));
        StandInServer _server;

        public ServerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _server?.Dispose();
            AppConfig.MistrzPozycjonowaniaWwwMainUrl = _mainUrlBefore;
            AppLicense.LicensedTo = null;
            AppVariables.MelverenEidep = null;
            Directory.Delete(_dir, true);
        }

        static string FreeUrl()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://localhost:" + port;
        }

        StandInServer StartServer(string installerPath = null, string version = null)
        {
            AppConfig.MistrzPozycjonowaniaWwwMainUrl = FreeUrl();
            _server = new StandInServer(AppConfig.MistrzPozycjonowaniaWwwMainUrl, installerPath, version);
            _server.Start();
            return _server;
        }

        [Fact]
        public async Task UpdateReadsTheVersionFileAndDownloadsTheInstallerWithItsMd5AndTellsAWrongMd5Apart()
        {
            string installer = Path.Combine(_dir, "setup.2.0.4.0.exe");
            File.WriteAllBytes(installer, Enumerable.Range(0, 100000).Select(i => (byte)(i * 7)).ToArray());
            StartServer(installer, "2.0.4.0");

            // As MainViewModel.checkIsNewAppVerisonAvailable reads the version file.
            string jsonString = await Download.TextFromUrl(AppUrl.UrlCheckAppNewVersion);
            JObject jsonData = JObject.Parse(jsonString);
            Assert.True(Version.Parse((string)jsonData["ver"]) > Version.Parse("2.0.3.0"));
            string fileName = (string)jsonData["fileName"];
            string fileHash = (string)jsonData["fileHash"];
            List<string> fileUrls = jsonData["downloadUrls"].ToObject<List<string>>();
            string pathUpdaterFile = Path.Combine(_dir, "temp", fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(pathUpdaterFile));

            Assert.True(await Download.FileFromUrl(fileUrls.Single().Trim() + fileName, pathUpdaterFile));
            Assert.Equal(File.ReadAllBytes(installer), File.ReadAllBytes(pathUpdaterFile));
            Assert.Equal(fileHash.Trim(), Crypto.MD5forFile(pathUpdaterFile), ignoreCase: true);

            // The file on the server no longer matches the hash its version file names.
            File.WriteAllBytes(installer, new byte[] { 1, 2, 3 });
            Assert.True(await Download.FileFromUrl(fileUrls.Single().Trim() + fileName, pathUpdaterFile));
            Assert.NotEqual(fileHash.Trim().ToLowerInvariant(), Crypto.MD5forFile(pathUpdaterFile));
        }

        [Fact]
        public async Task ProjectsReportArrivesWithTheProjectUrlsAndTheLicenceFieldsAndItsAnswerParses()
        {
            StartServer();
            AppLicense.LicensedTo = new License { Owner = "Jan Kowalski", Key1 = "test-key-placeholder", id_software_license_key = 42 };
            AppVariables.MelverenEidep = "abc123";

            ServerReportResult result = await ServerReportSender.Send(new ServerReportProjects { Urls = new[] { "http://www.firma.pl", "https://sklep.pl/" } });

            Assert.True(result.IsConnectionSuccess);
            Assert.Equal("OK", result.ServerReportDataResult.Result);
            Assert.Equal("42", result.ServerReportDataResult.Id_slk);
            JObject report = _server.Reports.Single().Report;
            Assert.Equal("ReportProjects", (string)report["ReportSymbol"]);
            Assert.Equal(new[] { "http://www.firma.pl", "https://sklep.pl/" }, report["Urls"].ToObject<string[]>());
            Assert.Equal("Jan Kowalski", (string)report["LicenseOwner"]);
            Assert.Equal("test-key-placeholder", (string)report["LicenseKey1"]);
            Assert.Equal(42L, (long)report["id_software_license_key"]);
            Assert.Equal("abc123", (string)report["MelverenEidep"]);
            Assert.True((bool)report["AppVerIsFree"]);
        }

        [Fact]
        public async Task ReportToAServerThatDoesNotAnswerGivesAConnectionError()
        {
            AppConfig.MistrzPozycjonowaniaWwwMainUrl = FreeUrl();

            ServerReportResult result = await ServerReportSender.Send(new ServerReportProjects { Urls = new[] { "http://www.firma.pl" } });

            Assert.False(result.IsConnectionSuccess);
            Assert.False(string.IsNullOrEmpty(result.ConnectionError));
            Assert.Null(result.ServerReportDataResult);
        }

        [Fact]
        public async Task BrokenSiteAndSiteEditReportsArriveWithTheUnifiedUrlAndTheirFields()
        {
            StartServer();
            Site site = new Site { ext_id_site = 1234, Url = "http://www.katalog-stron.pl/", UrlUnified = "katalog-stron.pl", SiteBrokenReasonId = 2, BrokenComment = "No form" };

            // As ProjectSitesManager and ViewSiteEditViewModel build them.
            ServerReportResult broken = await ServerReportSender.Send(new ServerReportSiteIsBroken
            {
                External_id_site = site.ext_id_site,
                UrlUnified = site.UrlUnified,
                SiteBrokenReasonId = site.SiteBrokenReasonId,
                BrokenComment = site.BrokenComment
            });
            ServerReportResult edit = await ServerReportSender.Send(new ServerReportSiteEdit
            {
                External_id_site = site.ext_id_site,
                UrlUnified = site.UrlUnified,
                EditedProperties = new Dictionary<string, string> { { "UrlAdd", "http://www.katalog-stron.pl/dodaj" } }
            });

            Assert.Equal("OK", broken.ServerReportDataResult.Result);
            Assert.Equal("OK", edit.ServerReportDataResult.Result);
            JObject[] reports = _server.Reports.Select(r => r.Report).ToArray();
            Assert.Equal(new[] { "ReportSiteIsBroken", "ReportSiteEdit" }, reports.Select(r => (string)r["ReportSymbol"]));
            Assert.All(reports, r => Assert.Equal("katalog-stron.pl", (string)r["UrlUnified"]));
            Assert.All(reports, r => Assert.Equal(1234L, (long)r["External_id_site"]));
            Assert.Equal(2L, (long)reports[0]["SiteBrokenReasonId"]);
            Assert.Equal("No form", (string)reports[0]["BrokenComment"]);
            Assert.Equal("http://www.katalog-stron.pl/dodaj", (string)reports[1]["EditedProperties"]["UrlAdd"]);
        }

        class UnknownReport : ServerReport
        {
            public UnknownReport() { ReportSymbol = "ReportSomethingElse"; }
        }

        [Fact]
        public async Task UnknownReportAndAReportWithoutItsFieldsAreRefused()
        {
            StartServer();

            ServerReportResult unknown = await ServerReportSender.Send(new UnknownReport());
            ServerReportResult withoutUrl = await ServerReportSender.Send(new ServerReportSiteEdit { External_id_site = 5, EditedProperties = new Dictionary<string, string>() });

            Assert.True(unknown.IsConnectionSuccess);
            Assert.Equal("ERROR", unknown.ServerReportDataResult.Result);
            Assert.Contains("ReportSomethingElse", unknown.ServerReportDataResult.Message);
            Assert.Equal("ERROR", withoutUrl.ServerReportDataResult.Result);
            Assert.Contains("UrlUnified", withoutUrl.ServerReportDataResult.Message);
            Assert.All(_server.Reports, r => Assert.False(r.IsAccepted));
        }

        // As MainViewModel.sendReportProjects sends the projects report and stores each project's status.
        static async Task SendReportProjects(SqliteDataService ds)
        {
            var projectsToSend = ds.GetProjectsToSendAsServerReportProjects().ToList();
            var newValidUrls = projectsToSend.Where(p => Url.IsValid(p.Url)).ToArray();
            if (newValidUrls.Count() == 0)
            {
                return;
            }
            var serverReportResult = await ServerReportSender.Send(new ServerReportProjects { Urls = newValidUrls.Select(x => x.Url).Distinct().ToArray() });
            var serverReportSendStatus = serverReportResult.IsConnectionSuccess ? ServerReportSendStatus.SendedProperly : ServerReportSendStatus.SendedButConnectionError;
            ds.UpdateEntities(newValidUrls.Select(prj => { prj.ServerReportSendStatus = (int)serverReportSendStatus; return prj; }).ToList());
        }

        static Project AddProject(SqliteDataService ds, ProjectGroup group, string url, long sendStatus, bool isActive = true)
        {
            var project = new Project { ProjectGroupId = group.ProjectGroupId, Url = url, CreateDate = DateTime.Now, IsActive = isActive, IsEnabled = true, ServerReportSendStatus = sendStatus };
            ds.AddEntity(project);
            return project;
        }

        [Fact]
        public async Task ProjectsReportPostsTheValidUnsentUrlsOnceAndStoresEachProjectsSendStatus()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            var group = new ProjectGroup { Name = "Klienci", IsActive = true, IsEnabled = true, CreateDate = DateTime.Now };
            ds.AddEntity(group);
            Project unsent = AddProject(ds, group, "http://www.firma.pl", 0);
            Project failedBefore = AddProject(ds, group, "http://www.firma.pl", 2);
            Project invalid = AddProject(ds, group, "firma bez adresu", 0);
            Project sent = AddProject(ds, group, "http://sklep.pl", 1);
            Project inactive = AddProject(ds, group, "http://stary.pl", 0, isActive: false);
            StartServer();

            await SendReportProjects(ds);
            await SendReportProjects(ds);

            Assert.Equal(new[] { "http://www.firma.pl" }, _server.Reports.Single().Report["Urls"].ToObject<string[]>());
            var reread = new SqliteDataService();
            Assert.Equal(new long?[] { 1, 1, 0, 1, 0 }, new[] { unsent, failedBefore, invalid, sent, inactive }.Select(p => reread.GetEntities<Project>(x => x.ProjectId == p.ProjectId).Single().ServerReportSendStatus));

            // With the server down the project is marked with a connection error and sent again later.
            Project added = AddProject(ds, group, "http://nowa-firma.pl", 0);
            _server.Dispose();
            _server = null;
            await SendReportProjects(ds);
            reread = new SqliteDataService();
            Assert.Equal((long)ServerReportSendStatus.SendedButConnectionError, reread.GetEntities<Project>(x => x.ProjectId == added.ProjectId).Single().ServerReportSendStatus);
            Assert.Contains(reread.GetProjectsToSendAsServerReportProjects(), p => p.ProjectId == added.ProjectId);
        }

        [Fact]
        public void InstallSourceReportIsQueuedAtTheFirstStartWithTheSetupFilesId()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            File.WriteAllText(Paths.FileInitializeSetupInfo, "{\"fileName\": \"setup.abc123.exe\"}");
            try
            {
                // As MainViewModel.initializeApp does on the first start (no AppUpdate yet); the
                // queue is not sent here: its address is outside this machine.
                var melveren = new Melveren(ds);
                Assert.Equal("abc123", melveren.MelverenEidep);
                Assert.Null(ds.GetLastAppUpdate());
                melveren.AppRun();

                ServerMelverenReport queued = ds.GetServerMelverenReportsToSend().Single();
                Assert.Equal("abc123", queued.Eidep);
                Assert.Equal("FIRST_RUN_FREE_VERSION", queued.ActionName);
                Assert.Equal(AppVer.ApplicationVersion, queued.ActionDetails);
                Assert.Equal(0L, queued.ServerReportSendStatus);
            }
            finally
            {
                File.Delete(Paths.FileInitializeSetupInfo);
            }
            // The next start, without the setup file, keeps the stored id.
            Assert.Equal("abc123", new Melveren(new SqliteDataService()).MelverenEidep);
        }
    }
}
