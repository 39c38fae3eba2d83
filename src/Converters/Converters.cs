using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CefSharp.Wpf.Example.Helpers;

namespace CefSharp.Wpf.Example.Converters
{
    /// <summary>
    /// An LNG_ key to its interface text: the ConverterParameter when given, else the bound value.
    /// </summary>
    public class LangTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = (parameter ?? value) as string;
            return key == null ? null : LangTexts.GetTranslateText(key);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// An icon name, such as a ComboBoxIconItem's IconName, to the icon resource of that key.
    /// </summary>
    public class IconNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : Application.Current.TryFindResource(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
