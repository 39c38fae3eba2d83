/*
 * Central table of file and folder locations. Installed files (dictionaries, Init seed files,
 * config and key files) sit beside the entry executable. Per-machine data (database, favicons,
 * log) and the browser cache live under a folder in the shared Common Documents location. Most
 * values are computed once when the class first loads, while FileDataBase is recomputed on each
 * read. CreateDirectories must run before favicons or cache files are written.
 */
using System;
using System.IO;
using System.Reflection;
using CefSharp.Wpf.Example.Models;
using Directory = System.IO.Directory;

namespace CefSharp.Wpf.Example.Helpers
{
	public static class Paths
	{
		/// <summary>
		/// Paths based on the entry executable's folder (the program's own folder under a host without one, as a test
		/// runner) point at installed, bundled files.
		/// </summary>
		public static string DirAppLocation { get; } = Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? typeof(Paths).Assembly).Location);
		public static string DirLocalApplication { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Mistrz Pozycjonowania");
		public static string DirLocalApplicationData { get; } = Path.Combine(DirLocalApplication, "Data");
		public static string DirDictionaries { get; } = Path.Combine(DirAppLocation, "Dictionaries");
		public static string DirFavicons { get; } = Path.Combine(DirLocalApplicationData, "Favicons");
		public static string DirBrowserCache { get; } = Path.Combine(DirLocalApplication, "Cache");
		public static string DirTemporary { get; } = Path.GetTempPath();
		public static string DirInitialize { get; } = Path.Combine(DirAppLocation, "Init");
		/// <summary>
		/// Shares the file name db.s3db with FileDataBase, which sits under the Data folder.
		/// </summary>
		public static string FileInitializeEmptyDataBase { get; } = Path.Combine(DirInitialize, "db.s3db");
		public static string FileInitializeSitesInfo { get; } = Path.Combine(DirInitialize, AppUrl.SitesNewVersionFileName);
		public static string FileInitializeSettingsInfo { get; } = Path.Combine(DirInitialize, AppUrl.SettingsNewVersionFileName);
		public static string FileInitializeSetupInfo { get; } = Path.Combine(DirInitialize, "setup.nfo");
		public static string FileDataBase { get => Path.Combine(DirLocalApplicationData, "db.s3db"); }
		public static string FileExceptionLog { get; } = Path.Combine(DirLocalApplicationData, "log.txt");
		public static string FileConfig { get; } = Path.Combine(DirAppLocation, "conf.txt");
		public static string FileTextToHiglight { get; } = Path.Combine(DirAppLocation, "textToHighlight.txt");
		public static string FileConfigEnc { get; } = Path.Combine(DirAppLocation, "confEnc.txt");
		public static string FileRegisteredKey { get; } = Path.Combine(DirAppLocation, "registeredTo.txt");

		/// <summary>
		/// Directory.CreateDirectory also creates missing parents, so Favicons brings Data and the
		/// base folder with it. Folders that already exist are left alone, so repeated calls do no
		/// harm.
		/// </summary>
		public static void CreateDirectories()
		{
			Directory.CreateDirectory(DirFavicons);
			Directory.CreateDirectory(DirBrowserCache);
		}
	}
}
