/*
 * Imports the sites list shipped in a zip into the database through the base class's versioned
 * update flow. Start passes two callbacks to IsNewVersion. The first runs when no finished Sites
 * update exists yet: it extracts the zip, parses sites.txt using the column names in sites.map,
 * and writes the import counts. The second runs when the file's verChanges version is newer and
 * only extracts the zip. The base class creates the update record before either callback and saves
 * it afterwards, so the counts written here are stored by that save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.Enums;

namespace CefSharp.Wpf.Example.Helpers {
	public class SitesLoadFromFile : DataLoadFromFile {
		/// <summary>
		/// The base class compares verChanges from the info JSON with the last finished update's
		/// version to choose the update branch.
		/// </summary>
		protected override string FileInfoPath => Paths.FileInitializeSitesInfo;
        protected override string VersionAtFileJsonPropertyName => "verChanges";
        protected override DataDatabaseUpdateTypeId DataDatabaseUpdateTypeId => DataDatabaseUpdateTypeId.Sites;

		public SitesLoadFromFile(IDataService dataService, AppConfig appConfig) : base (dataService, appConfig) { }

		/// <summary>
		/// Derived from DataLoadFromFile Start method.
		/// </summary>
		public override void Start() {
			IsNewVersion(() => {
				ExtractDataFile();
				string fileSitesPath = Path.Combine(_zipExtractDirectory, "sites.txt");
				string fileMapSitesPath = Path.Combine(_zipExtractDirectory, "sites.map");

				// These files come from ExtractDataFile; if the zip was missing, it only showed a
				// message, and opening these paths then throws.
				SitesImportStats resultSites = importFromCSV(fileSitesPath, fileMapSitesPath, _isEncrypted);

				this._curentDataDatabaseUpdate.NewRecordsCount = resultSites.DataImportStats.NewRecordsCount;
				this._curentDataDatabaseUpdate.UpdatedRecordsCount = resultSites.DataImportStats.UpdatedRecordsCount;
				this._curentDataDatabaseUpdate.TotalRecordsCount = resultSites.DataImportStats.TotalRecordsCount;
			}, () => {
				ExtractDataFile();
			});
		}

		public SitesImportStats importFromCSV(string filePath, string fileMapPath, bool isEncrypted = false) {
			// Only the first line of the map is read: a comma-separated list of column names that
			// gives each field its meaning by position. First() throws on an empty map file.
			string csv = File.ReadLines(fileMapPath).First();
			if (isEncrypted) {
				csv = Crypto.DecryptRJ256Base64(csv, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
			}
			List<string> fileMap = csv.Split(',').ToList();

			// Data lines use '|' between fields, and the encryption flag is passed on so each data
			// line is decrypted too.
			return importFromCSV(filePath, fileMap, '|', isEncrypted);
		}

		public SitesImportStats importFromCSV(string filePath, List<string> fileMap, char separator, bool isEncrypted) {
			SitesImportStats result = new SitesImportStats();
			int countColumnsInFileMap = fileMap.Count();

			List<Site> sitesList = new List<Site>();

			
			using (StreamReader sr = new StreamReader(filePath)) {
				while (sr.EndOfStream == false) {
					string line = sr.ReadLine();


					// Each line is decrypted on its own before it is split, so an encrypted file
					// holds one encrypted string per row.
					if (isEncrypted) {
						line = Crypto.DecryptRJ256Base64(line, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
					}

					String[] columnsData = line.Split(separator);

					

					// A row is used only when its field count equals the number of mapped columns.
					// For example, with 20 names in the map, a line that splits into 19 or 21
					// fields is skipped and not counted.
					if (1 <= countColumnsInFileMap && countColumnsInFileMap == columnsData.Count()) {

						bool isNotBroken = true;
						// Counted before any field is checked, so rows later dropped for a bad
						// type or a missing url still raise TotalRecordsCount.
						result.DataImportStats.TotalRecordsCount++;

						Site site = new Site();
						
						for (int i = 0; i < countColumnsInFileMap; i++) {

							string prop = fileMap[i];
							string value = columnsData[i];
							site.CreateDate = DateTime.Now;
							site.CreateUserId = _appConfig.User.UserId;
							// Column names not listed below fall to default and are ignored, and
							// empty text leaves optional string fields unset instead of storing an
							// empty string.
							switch (prop) {
								case "id_site_type":
									// A site type that doesn't parse as a long marks the row
									// invalid, and the row is dropped below.
									if (long.TryParse(value, out long idTypeVal))
										site.SiteTypeId = idTypeVal;
									else
										isNotBroken = false;
									break;
								case "id_site":
									if (long.TryParse(value, out long extIdVal))
										site.ext_id_site = extIdVal;
									break;

								case "url":
									// The url is stored after Url.RemoveProtocol, with every
									// trailing slash trimmed.
									value = Url.RemoveProtocol(value);
									value = value.TrimEnd('/');
									site.Url = value;
									break;
								case "url_unified":
									site.UrlUnified = value;
									break;
								case "url_add":
									if (value != String.Empty)
										site.UrlAdd = value;
									break;
								case "url_edit":
									if (value != String.Empty)
										site.UrlEdit = value;
									break;
								case "url_search":
									if (value != String.Empty)
										site.UrlSearch = value;
									break;
								case "url_login":
									if (value != String.Empty)
										site.UrlLogin = value;
									break;
								case "url_register":
									if (value != String.Empty)
										site.UrlRegister = value;
									break;

								case "comments":
									if (value != String.Empty)
										site.Comment = value;
									break;

								case "is_paid":
									if (ParseBool.TryParse(value, out bool isPaid))
										site.IsPaid = isPaid;
									break;
								case "is_backlink_needed":
									if (ParseBool.TryParse(value, out bool isBacklinkNeeded))
										site.IsBacklinkRequired = isBacklinkNeeded;
									break;
								case "is_moderated":
									if (ParseBool.TryParse(value, out bool isModerated))
										site.IsModerated = isModerated;
									break;
								case "is_login_needed":
									if (ParseBool.TryParse(value, out bool isLoginNeeded))
										site.IsLoginRequired = isLoginNeeded;
									break;
								case "is_erotic_accept":
									if (ParseBool.TryParse(value, out bool isEroticAccept))
										site.IsEroticAccept = isEroticAccept;
									break;
								case "is_unique_text_needed":
									if (ParseBool.TryParse(value, out bool isUniqueTextNeeded))
										site.IsUniqueTextRequired = isUniqueTextNeeded;
									break;
								case "is_available_in_free_app":
									if (ParseBool.TryParse(value, out bool isFreeApp))
										site.IsAvailableInFreeApp = isFreeApp;
									break;
								case "is_new_site_url_protocol_required":
									// Unlike the other flags, an unparsable value here sets true
									// instead of leaving the property untouched.
									if (ParseBool.TryParse(value, out bool isNewSiteProtocol))
										site.IsNewSiteUrlProtocolRequired = isNewSiteProtocol;
									else
										site.IsNewSiteUrlProtocolRequired = true;
									break;
								case "is_deep_linking_accept":
									if (ParseBool.TryParse(value, out bool isDeepLinking))
										site.IsDeepLinkingAccept = isDeepLinking;
									break;
								case "is_friend":
									if (ParseBool.TryParse(value, out bool isFriend))
										site.IsFriend = isFriend;
									break;
								case "has_own_form_fields_selectors":
									if (ParseBool.TryParse(value, out bool hasOwnFormFieldSelectors))
										site.HasOwnFormFieldsSelectors = hasOwnFormFieldSelectors;
									break;
								case "site_theme_description_symbol":
									if (value != String.Empty)
										site.Theme = value;
									break;

								case "script_name":
									if (value != String.Empty)
										site.Script = value;
									break;

								case "id_site_status":
									// Only the exact text "0" marks a site as broken, and
									// BrokenCount rises even if the row is dropped later.
									if (value == "0") {
										site.IsBroken = true;
										result.BrokenCount++;
									}
									else {
										site.IsBroken = false;
									}
									break;

								case "timestamp_update":
									if (value != String.Empty)
										site.TimestampUpdate = value;
									break;
								default:
									break;
							}
						}
						// A row is kept only when the url column set Url and the site type parsed.
						if (site.Url != null && isNotBroken == true) {
							sitesList.Add(site);
						}
					}

				}

				// Only the rows AddRecordsBulk inserted are new; nothing is counted as updated.
				result.DataImportStats.NewRecordsCount = _dataService.AddRecordsBulk(sitesList, "Sites", true).NewRecordsCount;
			}

			return result;
		}

	}
}
