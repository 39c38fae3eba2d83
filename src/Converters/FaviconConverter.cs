using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using CefSharp.Wpf.Example.Helpers;

namespace CefSharp.Wpf.Example.Converters
{
    /// <summary>
    /// A site's address to the favicon Favicon.GetPngIcon stored for it, or null while there is none.
    /// </summary>
    public class UrlFaviconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string url = value as string;
            string filePath = String.IsNullOrEmpty(url) ? null : Favicon.MakeFilePath(url);
            if (filePath == null || !File.Exists(filePath))
            {
                return null;
            }

            // Read at once, so the file stays free for the next download of the icon; a file that
            // is no image shows none.
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(filePath);
                image.EndInit();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
