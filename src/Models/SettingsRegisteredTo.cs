/*
 * Bindable holder for registration data: who the program is registered to, an unblock key and a
 * modulo number, all kept as strings.
 */
namespace CefSharp.Wpf.Example.Models
{
  using GalaSoft.MvvmLight;

  public class SettingsRegisteredTo : ObservableObject
  {
    #region Поля класса.
    private string registeredTo;
    private string unblockKey;
    private string moduloNumber;

    private const string key = "12345678";
    private const string fileName = "reg.cfg";
    #endregion

    #region Свойства класса.

    public string RegisteredTo
    {
      get
      {
        return registeredTo;
      }
      set
      {
        // Each setter raises notifications only when the text actually changes; null and empty
        // count as different values.
        if (!string.Equals(registeredTo, value))
        {
          Set(() => this.RegisteredTo, ref registeredTo, value);
          RaisePropertyChanged("RegisteredTo");
        }
      }
    }
    public string UnblockKey
    {
      get
      {
        return unblockKey;
      }
      set
      {
        if (!string.Equals(unblockKey, value))
        {
          Set(() => this.UnblockKey, ref unblockKey, value);
          RaisePropertyChanged("UnblockKey");
        }
      }
    }
    /// <summary>
    /// Kept as a string, so no numeric range or format is enforced here.
    /// </summary>
    public string ModuloNumber
    {
      get
      {
        return moduloNumber;
      }
      set
      {
        if (!string.Equals(moduloNumber, value))
        {
          Set(() => this.ModuloNumber, ref moduloNumber, value);
          RaisePropertyChanged("ModuloNumber");
        }
      }
    }
    #endregion

  }
}
