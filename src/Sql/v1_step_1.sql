-- Schema version 1: every table of the model, and the rows the program needs to exist.
-- Runs inside a transaction (ExecuteSqlCommand): no BEGIN/COMMIT/VACUUM here. Dates are ISO text.
-- Init/db.s3db already holds DatabaseSchemaUpdates (same statement), hence IF NOT EXISTS there.

CREATE TABLE "AppUpdates" (
  "AppUpdateId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "UpdateUserId" integer NOT NULL,
  "CreateDate" datetime NOT NULL,
  "Version" nvarchar,
  "IsFreeVersion" bit NOT NULL,
  "IsUpdatedByUpdater" bit NOT NULL,
  "UpdaterFilePath" nvarchar,
  "UpdaterLogFilePath" nvarchar,
  "IsFinished" bit NOT NULL,
  "EndUpdateDate" datetime
);
CREATE TABLE "Categories" (
  "CategoryId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "LangId" integer,
  "Name" nvarchar,
  "id_category" integer,
  "TimestampUpdate" nvarchar,
  "IsUserCreated" bit,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsActive" bit NOT NULL
);
CREATE TABLE "Countries" (
  "CountryId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Name" nvarchar,
  "LangId" integer NOT NULL,
  "Symbol" nvarchar,
  "LanguageSymbol" nvarchar,
  "CultureInfoName" nvarchar,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "DataDatabaseUpdateTypes" (
  "DataDatabaseUpdateTypeId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Name" nvarchar
);
CREATE TABLE "FavouritePages" (
  "FavouritePageId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Url" nvarchar,
  "Name" nvarchar,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "UseCount" integer NOT NULL,
  "LastUseDate" datetime,
  "IsActive" bit NOT NULL
);
CREATE TABLE "Licenses" (
  "LicenseId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "UserId" integer,
  "Owner" nvarchar,
  "Key1" nvarchar,
  "Key2" nvarchar,
  "id_software_license_key" integer,
  "CreateDate" datetime,
  "ModifyDate" datetime
);
CREATE TABLE "ProjectAddresses" (
  "ProjectAddressId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectId" integer,
  "Url" nvarchar,
  "Name" nvarchar,
  "Title" nvarchar,
  "Shortcut" nvarchar,
  "CreateDate" datetime NOT NULL,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "ProjectDescriptions" (
  "ProjectDescriptionId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectDescriptionGroupId" integer REFERENCES "ProjectDescriptionGroups" ("ProjectDescriptionGroupId"),
  "Text" nvarchar,
  "IsArticle" bit NOT NULL,
  "UseCount" integer,
  "IsUsed" bit NOT NULL,
  "Weight" integer NOT NULL,
  "SynonymsMinTextLength" integer,
  "SynonymsMaxTextLength" integer,
  "SynonymsCombinationCount" integer,
  "IsValid" bit,
  "LastUseDate" datetime,
  "CreateDate" datetime NOT NULL,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "ProjectGroups" (
  "ProjectGroupId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Name" nvarchar,
  "Description" nvarchar,
  "Color" nvarchar,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit,
  "IsActive" bit NOT NULL
);
CREATE TABLE "ProjectSites" (
  "ProjectSiteId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectId" integer NOT NULL,
  "SiteId" integer NOT NULL,
  "ProjectSiteStatusId" integer NOT NULL,
  "ProjectTitleId" integer,
  "ProjectDescriptionId" integer,
  "CreateDate" datetime,
  "ListAddedDate" datetime,
  "ListLaterDate" datetime,
  "ListUselessDate" datetime,
  "StatusChangeDate" datetime
);
CREATE TABLE "ProjectSiteStatuses" (
  "ProjectSiteStatusId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Description" nvarchar
);
CREATE TABLE "ProjectUserCreatedFormFieldGroups" (
  "ProjectUserCreatedFormFieldGroupId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectId" integer,
  "FormFieldGroupId" integer REFERENCES "FormFieldGroups" ("FormFieldGroupId"),
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit,
  "IsActive" bit NOT NULL
);
CREATE TABLE "ProjectUserCreatedFormFieldTexts" (
  "ProjectUserCreatedFormFieldTextId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectUserCreatedFormFieldGroupId" integer REFERENCES "ProjectUserCreatedFormFieldGroups" ("ProjectUserCreatedFormFieldGroupId"),
  "Text" nvarchar,
  "UseCount" integer,
  "IsUsed" bit NOT NULL,
  "Weight" integer NOT NULL,
  "SynonymsMinTextLength" integer,
  "SynonymsMaxTextLength" integer,
  "SynonymsCombinationCount" integer,
  "IsValid" bit,
  "LastUseDate" datetime,
  "CreateDate" datetime NOT NULL,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "ServerMelverenReports" (
  "ServerMelverenReportId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Eidep" nvarchar,
  "ActionName" nvarchar,
  "ActionDetails" nvarchar,
  "CreateDate" datetime NOT NULL,
  "SendDate" datetime,
  "ServerReportSendStatus" integer NOT NULL,
  "SendError" nvarchar,
  "IsActive" bit NOT NULL
);
CREATE TABLE "Settings" (
  "SettingId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "UserId" integer REFERENCES "Users" ("UserId"),
  "ModifyDate" datetime,
  "SkinName" nvarchar,
  "ShowTips" bit NOT NULL,
  "AppAutoUpdates" bit NOT NULL,
  "SitesAutoUpdates" bit NOT NULL,
  "HighlightProjectCategories" bit NOT NULL,
  "ProjectCategoriesHighlightColor" nvarchar
);
CREATE TABLE "SiteBrokenReasons" (
  "SiteBrokenReasonId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ShowOrder" integer NOT NULL,
  "Description" nvarchar,
  "IsActive" bit NOT NULL
);
CREATE TABLE "SiteColVisibilityCountries" (
  "SiteColVisibilityCountryId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "CountryId" integer NOT NULL,
  "SiteColVisibilityId" integer NOT NULL
);
CREATE TABLE "SiteVisualLists" (
  "SiteVisualListId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Symbol" nvarchar
);
CREATE TABLE "Users" (
  "UserId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "UserHash" nvarchar
);
CREATE TABLE "Variables" (
  "VariableId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Symbol" nvarchar,
  "Value" nvarchar,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsActive" bit NOT NULL
);
CREATE TABLE IF NOT EXISTS "DatabaseSchemaUpdates" (
  "DatabaseSchemaUpdateId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "UpdateUserId" integer,
  "Version" int NOT NULL,
  "MinAppVersion" nvarchar,
  "CreateDate" datetime NOT NULL,
  "IsFinished" bit NOT NULL,
  "EndUpdateDate" datetime
);
CREATE TABLE "SiteColVisibilityUsers" (
  "SiteColVisibilityUserId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "UserId" integer NOT NULL,
  "SiteColVisibilityId" integer NOT NULL,
  "SiteVisualListId" integer NOT NULL
);
CREATE TABLE "ProjectCategories" (
  "ProjectCategoryId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectId" integer NOT NULL,
  "Name" nvarchar,
  "OrderNo" integer NOT NULL,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "LastProjectGroups" (
  "LastProjectGroupId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "UserId" integer NOT NULL,
  "LastSelectedProjectGroupId" integer NOT NULL,
  "ChangeDate" datetime
);
CREATE TABLE "LastProjects" (
  "LastProjectId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "UserId" integer NOT NULL,
  "ProjectGroupId" integer NOT NULL,
  "LastSelectedProjectId" integer NOT NULL,
  "ChangeDate" datetime
);
CREATE TABLE "SiteColVisibilities" (
  "SiteColVisibilityId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "SiteTypeId" bit NOT NULL,
  "IsPaid" bit NOT NULL,
  "IsModerated" bit NOT NULL,
  "IsBacklinkRequired" bit NOT NULL,
  "IsEroticAccept" bit NOT NULL,
  "IsUniqueTextRequired" bit NOT NULL,
  "IsLoginRequired" bit NOT NULL,
  "IsDeepLinkingAccept" bit NOT NULL,
  "IsNewSiteUrlProtocolRequired" bit NOT NULL,
  "MinDescriptionLength" bit NOT NULL,
  "MaxDescriptionLength" bit NOT NULL,
  "EntryPrice" bit NOT NULL,
  "Script" bit NOT NULL,
  "Theme" bit NOT NULL,
  "Comment" bit NOT NULL,
  "GoogleSite" bit NOT NULL,
  "GoogleBacklinks" bit NOT NULL,
  "DomainAuthority" bit NOT NULL,
  "UserComment" bit NOT NULL,
  "UserRank" bit NOT NULL
);
CREATE TABLE "ProjectDescriptionGroups" (
  "ProjectDescriptionGroupId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectId" integer NOT NULL,
  "Name" nvarchar,
  "IsUsed" bit NOT NULL,
  "Weight" integer NOT NULL,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit,
  "IsActive" bit NOT NULL
);
CREATE TABLE "ProjectTitles" (
  "ProjectTitleId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectId" integer,
  "Text" nvarchar,
  "UseCount" integer,
  "IsUsed" bit NOT NULL,
  "Weight" integer NOT NULL,
  "SynonymsMinTextLength" integer,
  "SynonymsMaxTextLength" integer,
  "SynonymsCombinationCount" integer,
  "IsValid" bit,
  "LastUseDate" datetime,
  "CreateDate" datetime NOT NULL,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "Projects" (
  "ProjectId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ProjectGroupId" integer NOT NULL REFERENCES "ProjectGroups" ("ProjectGroupId"),
  "Url" nvarchar,
  "IsValid" bit,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL,
  "IsSecuredUrlProtocol" bit NOT NULL,
  "UserName" nvarchar,
  "Email" nvarchar,
  "Login" nvarchar,
  "Password" nvarchar,
  "BackLinkUrl" nvarchar,
  "Keywords" nvarchar,
  "FirmName" nvarchar,
  "FirmNameDisplay" nvarchar,
  "FirmPostCode" nvarchar,
  "FirmTown" nvarchar,
  "FirmStreet" nvarchar,
  "FirmProvince" nvarchar,
  "FirmRegistrationNo" nvarchar,
  "FirmTaxNo" nvarchar,
  "FirmTel" nvarchar,
  "DailySitesAddedLimit" integer NOT NULL,
  "TotalSitesAddedLimit" integer NOT NULL,
  "TodaySitesAddedCount" integer NOT NULL,
  "TodaySitesAddedDate" datetime,
  "SitesFilter" nvarchar,
  "LastProjectDescriptionGroupId" integer,
  "LastProjectDescriptionId" integer,
  "LastProjectTitleId" integer,
  "SelectionItemMethodIdProjectTitle" integer NOT NULL,
  "SelectionItemMethodIdProjectDescriptionGroup" integer NOT NULL,
  "SelectionItemMethodIdProjectDescription" integer NOT NULL,
  "SelectionItemMethodIdProjectFormFieldGroupUserCreatedText" integer NOT NULL,
  "IsSitesToAddFilteredDynamic" bit NOT NULL,
  "ServerReportSendStatus" integer
);
CREATE TABLE "FormFieldGroups" (
  "FormFieldGroupId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "SiteTypeId" integer REFERENCES "SiteTypes" ("SiteTypeId"),
  "LangId" integer,
  "Name" nvarchar,
  "Order" int NOT NULL,
  "TimestampUpdate" nvarchar,
  "IsUserCreated" bit NOT NULL,
  "ext_id_form_field_group" integer NOT NULL,
  "ext_id_form_field_group_site_type" integer NOT NULL,
  "ext_id_site_type" integer NOT NULL,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "HighlightTextGroups" (
  "HighlightTextGroupId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "LangId" integer,
  "Name" nvarchar,
  "Color" nvarchar,
  "ext_id_highlight_text_group" integer,
  "TimestampUpdate" nvarchar,
  "IsUserCreated" bit NOT NULL,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "HighlightTexts" (
  "HiglightTextId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "HighlightTextGroupId" integer REFERENCES "HighlightTextGroups" ("HighlightTextGroupId"),
  "Text" nvarchar,
  "ext_id_highlight_text" integer,
  "TimestampUpdate" nvarchar,
  "CreateDate" datetime,
  "IsUserCreated" bit NOT NULL,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "FormFields" (
  "FormFieldId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "FormFieldGroupId" integer REFERENCES "FormFieldGroups" ("FormFieldGroupId"),
  "SiteId" integer REFERENCES "Sites" ("SiteId"),
  "CSSSelector" nvarchar,
  "ext_id_form_field_group_site_type" integer NOT NULL,
  "ext_id_form_field" integer,
  "ext_id_site" integer,
  "TimestampUpdate" nvarchar,
  "IsUserCreated" bit NOT NULL,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "SiteTypes" (
  "SiteTypeId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "Description" nvarchar,
  "id_site_type" integer,
  "IsUserCreated" bit NOT NULL,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "ModifyDate" datetime,
  "ModifyUserId" integer,
  "DeleteDate" datetime,
  "DeleteUserId" integer,
  "IsEnabled" bit NOT NULL,
  "IsActive" bit NOT NULL
);
CREATE TABLE "Sites" (
  "SiteId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "SiteTypeId" integer REFERENCES "SiteTypes" ("SiteTypeId"),
  "SiteBrokenReasonId" integer REFERENCES "SiteBrokenReasons" ("SiteBrokenReasonId"),
  "Url" nvarchar,
  "UrlUnified" nvarchar,
  "UrlAdd" nvarchar,
  "UrlEdit" nvarchar,
  "UrlSearch" nvarchar,
  "UrlLogin" nvarchar,
  "UrlRegister" nvarchar,
  "IsNewSiteUrlProtocolRequired" bit NOT NULL,
  "IsPaid" bit,
  "IsModerated" bit,
  "IsBacklinkRequired" bit,
  "IsEroticAccept" bit,
  "IsUniqueTextRequired" bit,
  "IsLoginRequired" bit,
  "IsDeepLinkingAccept" bit,
  "IsAvailableInFreeApp" bit,
  "IsFriend" bit,
  "HasOwnFormFieldsSelectors" bit,
  "MinDescriptionLength" integer,
  "MaxDescriptionLength" integer,
  "EntryPrice" real,
  "Script" nvarchar,
  "Theme" nvarchar,
  "Comment" nvarchar,
  "SpecificationDate" datetime,
  "GoogleSite" integer,
  "GoogleBacklinks" integer,
  "DomainAuthority" integer,
  "RankDate" datetime,
  "ext_id_site" integer,
  "UserComment" nvarchar,
  "UserRank" integer,
  "IsBroken" bit NOT NULL,
  "BrokenDate" datetime,
  "BrokenComment" nvarchar,
  "IsBrokenSetByUser" bit,
  "BrokenDateSetByUser" datetime,
  "IsUnbrokenSetByUser" bit,
  "UnbrokenDateSetByUser" datetime,
  "IsCreatedByUser" bit,
  "TimestampUpdate" nvarchar,
  "CreateDate" datetime,
  "CreateUserId" integer,
  "IsModifiedByUser" bit,
  "ModifyDate" datetime,
  "ModifyUserId" integer
);
CREATE TABLE "DataDatabaseUpdates" (
  "DataDatabaseUpdateId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
  "ParentDataDatabaseUpdateId" integer,
  "DataDatabaseUpdateTypeId" integer NOT NULL,
  "UpdateUserId" integer,
  "CreateDate" datetime NOT NULL,
  "Version" nvarchar,
  "VersionChanges" nvarchar,
  "UpdateFilePath" nvarchar,
  "UpdateUncompresedFilesDir" nvarchar,
  "TotalRecordsCount" integer NOT NULL,
  "NewRecordsCount" integer NOT NULL,
  "UpdatedRecordsCount" integer NOT NULL,
  "IsFinished" bit NOT NULL,
  "EndUpdateDate" datetime
);

INSERT INTO "Countries" ("CountryId", "Name", "LangId", "Symbol", "LanguageSymbol", "CultureInfoName", "CreateDate", "IsEnabled", "IsActive")
VALUES (1, 'Polska', 1, 'PL', 'pl', 'pl-PL', '2020-01-01 00:00:00', 1, 1);

INSERT INTO "SiteColVisibilities" ("SiteColVisibilityId", "SiteTypeId", "IsPaid", "IsModerated", "IsBacklinkRequired", "IsEroticAccept",
  "IsUniqueTextRequired", "IsLoginRequired", "IsDeepLinkingAccept", "IsNewSiteUrlProtocolRequired", "MinDescriptionLength",
  "MaxDescriptionLength", "EntryPrice", "Script", "Theme", "Comment", "GoogleSite", "GoogleBacklinks", "DomainAuthority",
  "UserComment", "UserRank")
VALUES (1, 1, 1, 1, 1, 0, 0, 1, 0, 0, 0, 0, 0, 1, 1, 1, 1, 0, 1, 1, 1);
INSERT INTO "SiteColVisibilityCountries" ("CountryId", "SiteColVisibilityId") VALUES (1, 1);

INSERT INTO "SiteVisualLists" ("SiteVisualListId", "Symbol") VALUES
  (1, 'MANAGE_LIST'), (2, 'PROJECT_TO_ADD'), (3, 'PROJECT_ADDED'), (4, 'PROJECT_LATER'), (5, 'PROJECT_USELESS'), (6, 'PROJECT_BROKEN');

INSERT INTO "SiteTypes" ("SiteTypeId", "Description", "id_site_type", "IsUserCreated", "CreateDate", "IsEnabled", "IsActive") VALUES
  (1, 'Katalog stron', 1, 0, '2020-01-01 00:00:00', 1, 1),
  (2, 'Serwis z artykułami', 2, 0, '2020-01-01 00:00:00', 1, 1),
  (3, 'Katalog firm', 3, 0, '2020-01-01 00:00:00', 1, 1);

INSERT INTO "DataDatabaseUpdateTypes" ("DataDatabaseUpdateTypeId", "Name") VALUES
  (1, 'Settings'), (2, 'HighlightTexts'), (3, 'FormFields'), (4, 'Categories'), (10, 'Sites');

INSERT INTO "ProjectSiteStatuses" ("ProjectSiteStatusId", "Description") VALUES
  (-1, 'Niedziałająca'), (0, 'Do dodania'), (1, 'Dodana'), (2, 'Później'), (3, 'Bezużyteczna');

INSERT INTO "SiteBrokenReasons" ("SiteBrokenReasonId", "ShowOrder", "Description", "IsActive") VALUES
  (1, 1, 'Strona nie działa', 1),
  (2, 2, 'Brak formularza dodawania', 1),
  (3, 3, 'Dodawanie tylko płatne', 1),
  (4, 4, 'Katalog zamknięty lub przeniesiony', 1),
  (5, 5, 'Inny powód', 1);
