/*
 * Holds the application's options as bindable properties and fills them with defaults on
 * construction. Each setter compares the new value with the field first, so assigning the same
 * value raises no change notification. SetDefault goes through the same setters, so it notifies
 * listeners for anything it changes. Default paths come from Paths and the skin name from the
 * InterfaceSkin enum.
 */
namespace CefSharp.Wpf.Example.Models
{
  using CefSharp.Wpf.Example.Enums;
  using CefSharp.Wpf.Example.Helpers;
  using GalaSoft.MvvmLight;

  #region Класс Settings
  /// <summary>
  /// Класс для хранения параметров приложения.
  /// </summary>
  public class Settings : ObservableObject
  {
    #region Поля класса.

    private bool checkActualizationAfterStartup;
    private bool doBackupAfterExit;
    private string pathBackup;
    private bool showTips;
    private string pathSettingsApp;
    private string skinName;

    #endregion


    #region Конструктор класса

    public Settings()
    {
      // Fields start as false or null, so DoBackupAfterExit and ShowTips already equal their
      // defaults and their setters raise nothing here.
      SetDefault();
    }
    #endregion

    #region Свойства класса.
    public bool CheckActualizationAfterStartup
    {
      get
      {
        return checkActualizationAfterStartup;
      }
      set
      {
        if (checkActualizationAfterStartup != value)
        {
          Set(() => this.CheckActualizationAfterStartup, ref checkActualizationAfterStartup, value);
          RaisePropertyChanged("CheckActualizationAfterStartup");
        }
      }
    }
    public bool DoBackupAfterExit
    {
      get
      {
        return doBackupAfterExit;
      }
      set
      {
        if (doBackupAfterExit != value)
        {
          Set(() => this.DoBackupAfterExit, ref doBackupAfterExit, value);
          RaisePropertyChanged("DoBackupAfterExit");
        }
      }
    }
    public string PathBackup
    {
      get
      {
        return pathBackup;
      }
      set
      {
        // The static string.Equals compares text and handles null on either side, so setting null
        // over a value counts as a change.
        if (!string.Equals(pathBackup, value))
        {
          Set(() => this.PathBackup, ref pathBackup, value);
          RaisePropertyChanged("PathBackup");
        }
      }
    }
    public bool ShowTips
    {
      get
      {
        return showTips;
      }
      set
      {
        if (showTips != value)
        {
          Set(() => this.ShowTips, ref showTips, value);
          RaisePropertyChanged("ShowTips");
        }
      }
    }
    public string PathSettingsApp
    {
      get
      {
        return pathSettingsApp;
      }
      set
      {
        // On strings, != compares values, which is the same test as string.Equals in the other
        // string setters.
        if (pathSettingsApp != value)
        {
          Set(() => this.PathSettingsApp, ref pathSettingsApp, value);
          RaisePropertyChanged("PathSettingsApp");
        }
      }
    }

    public string SkinName
    {
      get
      {
        return skinName;
      }
      set
      {
        if (!string.Equals(skinName, value))
        {
          Set(() => this.SkinName, ref skinName, value);
          RaisePropertyChanged("SkinName");
        }
      }
    }
    #endregion

    #region Методы класса

    //Устанавливает параметры по умолчанию.
    public void SetDefault()
    {
      CheckActualizationAfterStartup = true;
      DoBackupAfterExit = false;
      PathBackup = Paths.DirLocalApplicationData;
      ShowTips = false;
      PathSettingsApp = Paths.FileConfig;
      // The skin is stored by its name, for example "SkinDark", not as the enum value.
      SkinName = InterfaceSkin.SkinDark.ToString();
    }
    #endregion
  }
  #endregion
}
