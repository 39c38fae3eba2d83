namespace CefSharp.Wpf.Example.Models
{
  using GalaSoft.MvvmLight;

  // Класс используется для сохранения перечня фрагментов с подсвеченным текстом.
  // Класс сопоставляет один фрагмент подсвеченнного текста (Text) с заданным цветом (Color).
  public class TextToHighlight : ObservableObject
  {
    // Поля класса
    private string _text;
    private string _color;
    private bool _isUserDefined;
    private string _progVer; // Версия плагина wellavio от которой используются слова для подсветки

    // Свойства класса
    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        if (!string.Equals(_text, value))
        {
          Set(() => this.Text, ref _text, value);
          RaisePropertyChanged("Text");
        }
      }
    }

    public string Color
    {
      get
      {
        return _color;
      }
      set
      {
        if (!string.Equals(_color, value))
        {
          Set(() => this.Color, ref _color, value);
          RaisePropertyChanged("Color");
        }
      }
    }

    /// <summary>
    /// Distinguishes entries the user added from entries supplied with the program.
    /// </summary>
    public bool IsUserDefined
    {
      get
      {
        return _isUserDefined;
      }
      set
      {
        if (_isUserDefined != value)
        {
          Set(() => this.IsUserDefined, ref _isUserDefined, value);
          RaisePropertyChanged("IsUserDefined");
        }
      }
    }

    /// <summary>
    /// Compared as a string, so version ordering is not numeric.
    /// </summary>
    public string ProgVer
    {
      get
      {
        return _progVer;
      }
      set
      {
        if (!string.Equals(_progVer, value))
        {
          Set(() => this.ProgVer, ref _progVer, value);
          RaisePropertyChanged("ProgVer");
        }
      }
    }
  }
}
