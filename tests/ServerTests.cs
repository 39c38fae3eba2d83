using CefSharp.Wpf.Example.Enums;
using CefSharp.Wpf.Example.Helpers;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.ViewModels;
using Newtonsoft.Json.Linq;
using ServerStandIn;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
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
        /// <summary>
        /// The main-URL setting is static, so it is captured here and put back in Dispose so that
        /// later tests use the configured address again.
        /// </summary>
        readonly string _mainUrlBefore = AppConfig.MistrzPozycjonowaniaWwwMainUrl;
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own temporary
        /// directory, and Dispose removes it.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "ServerTests-" + Guid.NewGuid().ToString("N"));
        StandInServer _server;

        public ServerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The server is stopped before the URL setting is restored, so nothing keeps serving
            // on the port the setting pointed at.
            _server?.Dispose();
            AppConfig.MistrzPozycjonowaniaWwwMainUrl = _mainUrlBefore;
            // The licence and the id are static and set by some tests, so they are reset here for
            // the tests that follow.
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
            // The setting is changed before the server is built, so the addresses derived from it
            // (such as AppUrl.UrlCheckAppNewVersion) point at this server.
            AppConfig.MistrzPozycjonowaniaWwwMainUrl = FreeUrl();
            _server = new StandInServer(AppConfig.MistrzPozycjonowaniaWwwMainUrl, installerPath, version);
            _server.Start();
            return _server;
        }

        [Fact]
        public async Task UpdateReadsTheVersionFileAndDownloadsTheInstallerWithItsMd5AndTellsAWrongMd5Apart()
        {
            string installer = Path.Combine(_dir, "setup.2.0.4.0.exe");
            // The bytes are a non-uniform pattern so that the byte comparison and the MD5 check
            // mean something. For example, i = 37 gives 259, which is stored as 3.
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

            // The download address is the single listed URL followed by the file name. Single
            // fails if the version file lists more or fewer URLs.
            Assert.True(await Download.FileFromUrl(fileUrls.Single().Trim() + fileName, pathUpdaterFile));
            Assert.Equal(File.ReadAllBytes(installer), File.ReadAllBytes(pathUpdaterFile));
            // The case is ignored because the hash in the version file and the computed hash may
            // differ in letter case.
            Assert.Equal(fileHash.Trim(), Crypto.MD5forFile(pathUpdaterFile), ignoreCase: true);

            // The file on the server no longer matches the hash its version file names.
            File.WriteAllBytes(installer, new byte[] { 1, 2, 3 });
            // The download still reports success, so only the hash comparison shows that the file
            // is not the one the version file describes.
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
            // The answer echoes the licence's id_software_license_key (42) back as the string
            // "42".
            Assert.Equal("42", result.ServerReportDataResult.Id_slk);
            JObject report = _server.Reports.Single().Report;
            Assert.Equal("ReportProjects", (string)report["ReportSymbol"]);
            Assert.Equal(new[] { "http://www.firma.pl", "https://sklep.pl/" }, report["Urls"].ToObject<string[]>());
            Assert.Equal("Jan Kowalski", (string)report["LicenseOwner"]);
            Assert.Equal("test-key-placeholder", (string)report["LicenseKey1"]);
            // JSON integers are read back as long.
            Assert.Equal(42L, (long)report["id_software_license_key"]);
            Assert.Equal("abc123", (string)report["MelverenEidep"]);
            Assert.True((bool)report["AppVerIsFree"]);
        }

        [Fact]
        public async Task ReportToAServerThatDoesNotAnswerGivesAConnectionError()
        {
            // Nothing listens on the freed port, so the send fails to connect instead of getting
            // an answer.
            AppConfig.MistrzPozycjonowaniaWwwMainUrl = FreeUrl();

            ServerReportResult result = await ServerReportSender.Send(new ServerReportProjects { Urls = new[] { "http://www.firma.pl" } });

            Assert.False(result.IsConnectionSuccess);
            Assert.False(string.IsNullOrEmpty(result.ConnectionError));
            // A failed connection carries an error text and no parsed answer.
            Assert.Null(result.ServerReportDataResult);
        }

        /// <summary>
        /// MainViewModel.sendReportProjects, as MainWindowLoadedCommand calls it (async void, so it is
        /// started off the test's thread), until the watched project's stored send status is the one
        /// expected.
        /// </summary>
        static async Task SendReportProjects(SqliteDataService ds, Project watched, long expectedStatus)
        {
            MainViewModel vm = LicenceTests.MainViewModelOn(ds);
            // The method is private and async void. Invoke returns at its first await, so the send
            // has not finished when this line completes. The polling below waits for it.
            await Task.Run(() => typeof(MainViewModel).GetMethod("sendReportProjects", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null));
            // The loop polls through a new data service, so it sees the stored status and not
            // cached objects. It gives up after 200 × 50 ms = 10 s and leaves the failure to the
            // caller's asserts.
            for (int i = 0; i < 200 && new SqliteDataService().GetEntities<Project>(p => p.ProjectId == watched.ProjectId).Single().ServerReportSendStatus != expectedStatus; i++)
            {
                await Task.Delay(50);
            }
        }

        [Fact]
        public async Task ProjectsReportPostsTheValidUnsentUrlsOnceAndStoresEachProjectsSendStatus()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            Project unsent = TestDatabase.AddProject(ds, "http://www.firma.pl");
            ProjectGroup group = ds.GetProjectGroup(unsent.ProjectGroupId);
            Project failedBefore = TestDatabase.AddProject(ds, "http://www.firma.pl", group, 2);
            Project invalid = TestDatabase.AddProject(ds, "firma bez adresu", group);
            Project sent = TestDatabase.AddProject(ds, "http://sklep.pl", group, 1);
            Project inactive = TestDatabase.AddProject(ds, "http://stary.pl", group, isActive: false);
            StartServer();

            await SendReportProjects(ds, unsent, 1);
            await SendReportProjects(ds, unsent, 1);

            // The two projects at the same address appear once in the report. Both are still
            // marked as sent.
            Assert.Equal(new[] { "http://www.firma.pl" }, _server.Reports.Single().Report["Urls"].ToObject<string[]>());
            var reread = new SqliteDataService();
            // The project stored with status 2 is sent again. The invalid address and the inactive
            // project are left at 0, and the project already sent keeps 1.
            Assert.Equal(new long?[] { 1, 1, 0, 1, 0 }, new[] { unsent, failedBefore, invalid, sent, inactive }.Select(p => reread.GetEntities<Project>(x => x.ProjectId == p.ProjectId).Single().ServerReportSendStatus));

            // With the server down the project is marked with a connection error and sent again later.
            Project added = TestDatabase.AddProject(ds, "http://nowa-firma.pl", group);
            _server.Dispose();
            // The field is cleared so that Dispose does not dispose the server a second time.
            _server = null;
            await SendReportProjects(ds, added, (long)ServerReportSendStatus.SendedButConnectionError);
            reread = new SqliteDataService();
            Assert.Equal((long)ServerReportSendStatus.SendedButConnectionError, reread.GetEntities<Project>(x => x.ProjectId == added.ProjectId).Single().ServerReportSendStatus);
            // A project with a connection error stays in the list of projects to send.
            Assert.Contains(reread.GetProjectsToSendAsServerReportProjects(), p => p.ProjectId == added.ProjectId);
        }

        [Fact]
        public void InstallSourceReportIsQueuedAtTheFirstStartWithTheSetupFilesId()
        {
            SqliteDataService ds = TestDatabase.Fresh();
            // The id is taken from the setup file's name: "setup.abc123.exe" gives "abc123".
            File.WriteAllText(Paths.FileInitializeSetupInfo, "{\"fileName\": \"setup.abc123.exe\"}");
            try
            {
                // As MainViewModel.initializeApp does on the first start (no AppUpdate yet); the
                // queue is not sent here: its address is outside this machine.
                var melveren = new Melveren(ds);
                Assert.Equal("abc123", melveren.MelverenEidep);
                // No stored AppUpdate is what makes this count as the first start.
                Assert.Null(ds.GetLastAppUpdate());
                melveren.AppRun();

                ServerMelverenReport queued = ds.GetServerMelverenReportsToSend().Single();
                Assert.Equal("abc123", queued.Eidep);
                Assert.Equal("FIRST_RUN_FREE_VERSION", queued.ActionName);
                Assert.Equal(AppVer.ApplicationVersion, queued.ActionDetails);
                // Status 0 means the report is queued and not yet sent.
                Assert.Equal(0L, queued.ServerReportSendStatus);
            }
            finally
            {
                // The setup-info path is shared, so the file is removed even when an assert fails.
                // Otherwise later tests would pick up the id.
                File.Delete(Paths.FileInitializeSetupInfo);
            }
            // The next start, without the setup file, keeps the stored id.
            Assert.Equal("abc123", new Melveren(new SqliteDataService()).MelverenEidep);
        }
    }
}
