using System;
using System.ComponentModel;
#region ApplicationCountrySymbols
namespace CefSharp.Wpf.Example.Enums
{
    public enum ApplicationCountrySymbol
    {
      PL,
      DE,
      UK,
      IT,
    }

    public enum ApplicationLogo
    {
      Number1,
      Man,
    }
}
#endregion
#region ApplicationEnums
namespace CefSharp.Wpf.Example.Enums
{
    public enum ApplicationSymbol
    {
      SK,
      ZP,
      MP,
    }

    public enum ApplicationType
    {
      Standard,
      PRO,
      ULTIMATE,
    }
}
#endregion
#region CefSharp.Wpf.Example.Models
namespace CefSharp.Wpf.Example.Models
{
  public static class AppConsts
  {
    /// <summary>
    /// Placeholders are filled in order: {0} is the database file path and {1} the password.
    /// DateTime values are stored as Unix epoch seconds in UTC, and foreign key constraints are
    /// switched on for each connection.
    /// </summary>
    public const string ConnectionString = @"data source={0};Version=3;password={1};datetime format=UnixEpoch;datetime kind=Utc;foreign keys=True;";
  }
}
#endregion
#region CefSharp.Wpf.Example.Enums
namespace CefSharp.Wpf.Example.Enums
{
    /// <summary>
    /// Values are stored as longs and must stay stable once written. Sites is 10, not 5, so the gap
    /// 5–9 belongs to no member.
    /// </summary>
    public enum DataDatabaseUpdateTypeId : long
    {
      Settings = 1,
      HighlightTexts = 2,
      FormFields = 3,
      Categories = 4,
      Sites = 10,
    }

    public enum DialogBoxMode
    {
      NewItem,
      EditItem,
    }

    public enum DialogBoxResult
    {
      Add,
      Save,
      Delete,
      Cancel,
    }

    /// <summary>
    /// Values 1–9 must keep matching the SiteDirectory_* entries of id_form_field_group_site_type,
    /// which share these numbers.
    /// </summary>
    public enum Id_form_field_group : long
    {
      UserCreated = 0,
      Title = 1,
      Description = 2,
      Keywords = 3,
      Backlink = 4,
      Email = 5,
      Login = 6,
      Password = 7,
      Url = 8,
      Category = 9,
    }

    public enum InterfaceSkin
    {
      SkinLight,
      SkinDark,
    }

    /// <summary>
    /// Broken is -1, so ToAdd starts at 0, then Added 1, Later 2, Useless 3. Adding a member before
    /// ToAdd shifts every later value.
    /// </summary>
    public enum ProjectSiteStatusId
    {
      Broken = -1,
      ToAdd,
      Added,
      Later,
      Useless,
    }

    /// <summary>
    /// Editions, the index of AppName.AppTypeNames.
    /// </summary>
    public enum AppTypeId
    {
      standard,
      growth,
      professional,
    }

    internal enum MelverenAction
    {
      FIRST_RUN_FREE_VERSION,
      FIRST_RUN_PAID_VERSION,
      FIRST_RUN_ULTIMATE_VERSION,
    }

    /// <summary>
    /// Numbering starts at 1, so a default of 0 names no method.
    /// </summary>
    public enum SelectionItemMethodId : long
    {
      Random = 1,
      RandomWithWeight,
      Sequential,
      SequentialOnce,
    }

    /// <summary>
    /// The selection methods SelectionItemMethodManager knows, with SelectionItemMethodId values.
    /// </summary>
    public enum SelectionItemMethod : long
    {
      RANDOM = SelectionItemMethodId.Random,
      BY_SORT_USAGE = SelectionItemMethodId.Sequential,
    }

    public enum ServerReportSendStatus
    {
      /// <summary>
      /// raport nie był jeszcze nigdy wysyłany
      /// </summary>
      NotSended,
      /// <summary>
      /// raport został całkowicie poprawnie wysłany do serwera i odpowiedź jest akceptowana
      /// </summary>
      SendedProperly,
      /// <summary>
      /// raport w trakcie wysyłania lub podczas połączenia wystąpił błąd
      /// </summary>
      SendedButConnectionError,
      /// <summary>
      /// raport poprawnie wysłany lecz w odpowiedzi serwer zwrócił informację o błędzie w danych, wymagane ponowne wysłanie
      /// </summary>
      SendedButDataError,
      /// <summary>
      /// raport był już wysyłany
      /// ale dane na raporcie zostały zmienione (więc trzeba go ponownie wysłać)
      /// </summary>
      NotSendedDataChanged,
      /// <summary>
      /// serwer zgłosił błąd danych zatem nie wysyłano go ponownie
      /// i nie ma sensu wysyłać go ponownie
      /// </summary>
      NotSendedBecauseDataError,
    }

    public enum SiteTypeId : long
    {
      SiteDirectory = 1,
      ArticleSite = 2,
      FirmDirectory = 3,
    }

    /// <summary>
    /// The numbers here differ from ProjectSiteStatusId: PROJECT_BROKEN is 5 while Broken is -1,
    /// and PROJECT_TO_ADD is 1 while ToAdd is 0. A cast between the two enums will not map them.
    /// </summary>
    public enum SiteVisualListSymbol
    {
      MANAGE_LIST = 0,
      PROJECT_TO_ADD = 1,
      PROJECT_ADDED = 2,
      PROJECT_LATER = 3,
      PROJECT_USELESS = 4,
      PROJECT_BROKEN = 5,
    }

    public enum SplashScreenCloseAnimation
    {
      DecreaseOpacity,
      DecreaseWindow,
    }

    public enum SplashScreenLoadAnimation
    {
      Number1AnimatedWings,
      GrowingWindow,
    }
}
#endregion
#region CefSharp.Wpf.Example.Enums
namespace CefSharp.Wpf.Example.Enums
{
    /// <summary>
    /// Tabs in XAML marked as "ProjectTabs"
    /// </summary>
    public enum TabProjects : long
    {
      /// <summary>
      /// Members without an explicit value continue from the previous one, so Categories is 3 and
      /// CustomInputs is 6. Reordering them moves the tab indices.
      /// </summary>
      General = 0,
      Titles,
      Descriptions = 2,
      Categories,
      Sites,
      Addresses,
      CustomInputs,
    }

    internal enum VariableSymbol
    {
      MelverenEidep
    }

    /// <summary>
    /// FirmDirectory_* entries 10–26 carry no Backlink member, so they do not line up one-to-one
    /// with Id_form_field_group.
    /// </summary>
    public enum id_form_field_group_site_type : long
    {
      UserCreated = 0,
      SiteDirectory_Title = 1,
      SiteDirectory_Description = 2,
      SiteDirectory_Keywords = 3,
      SiteDirectory_Backlink = 4,
      SiteDirectory_Email = 5,
      SiteDirectory_Login = 6,
      SiteDirectory_Password = 7,
      SiteDirectory_Url = 8,
      SiteDirectory_Category = 9,
      FirmDirectory_Title = 10,
      FirmDirectory_Description = 11,
      FirmDirectory_Keywords = 12,
      FirmDirectory_Email = 13,
      FirmDirectory_Login = 14,
      FirmDirectory_Password = 15,
      FirmDirectory_Url = 16,
      FirmDirectory_Category = 17,
      FirmDirectory_FirmName = 18,
      FirmDirectory_AddressPostCode = 19,
      FirmDirectory_AddressTown = 20,
      FirmDirectory_AddressStreet = 21,
      FirmDirectory_AddressProvince = 22,
      FirmDirectory_FirmRegistrationNo = 23,
      FirmDirectory_FirmTaxNo = 24,
      FirmDirectory_FirmNameDisplayed = 25,
      FirmDirectory_Tel = 26,
    }
}
#endregion
