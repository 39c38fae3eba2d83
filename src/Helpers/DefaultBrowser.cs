namespace CefSharp.Wpf.Example.Helpers
{
  using System;
  using Microsoft.Win32;

  // Класс для получения сведений о браузере по умолчанию.
  public static class DefaultBrowser
  {
    // Получаем имя иконки браузера по умолчанию.
    public static string GetIconName()
    {
      // Fallback icon, used when the registry key or the Progid value is missing or not
      // recognised.
      string iconName = "IconMediaControl23";

      // Получить информацию о браузере, который открывает веб-сайты (по умолчанию) в текущей учетной записи пользователя.
      const string regKeypath = @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";

      using (RegistryKey regKeyDefaultBrowser = Registry.CurrentUser.OpenSubKey(regKeypath))
      {
        if (regKeyDefaultBrowser != null)
        {
          object progId = regKeyDefaultBrowser.GetValue(@"Progid");

          if (progId != null)
          {
            string defaultBrowser = progId.ToString().ToLower();

            // Checks run in order on the lower-cased ProgId. "ie" is a loose substring, so it must
            // stay after the more specific names.
            if (defaultBrowser.Contains("chrome"))
              iconName = "IconChrome1";
            else if (defaultBrowser.Contains("firefox"))
              iconName = "IconFirefox1";
            else if (defaultBrowser.Contains("opera"))
              iconName = "IconOpera1";
            else if (defaultBrowser.Contains("appxq0"))
              iconName = "IconEdge1";
            else if (defaultBrowser.Contains("ie"))
              iconName = "IconInternetExplorer1";
            else
              iconName = "IconMediaControl23";
            }
        }
      }
      return iconName;
    }
  }
}
