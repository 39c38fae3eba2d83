/*
 * Fetches a URL with a GET request, using no proxy and the user's default credentials, and either
 * saves the body to a file or returns it as text. Both methods first ask InternetChecker and
 * report failure through their return value rather than by throwing.
 */
namespace CefSharp.Wpf.Example.Helpers
{
  using System;
  using System.IO;
  using System.Net;
  using System.Text;
  using System.Threading.Tasks;

  /// <summary>
  /// Класс для скачивания файлов и текста с удаленного ресурса.
  /// </summary>
  class Download
  {
		//Скачивание файла по адресу в указанный путь.
		public async static Task<bool> FileFromUrl(string url, string destinationPathFile)
    {
      // Being offline and a failed download both give false, so the caller cannot tell them apart.
      if (InternetChecker.IsInternetAvaliable())
      {
				HttpWebRequest 
				httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				httpWebRequest.Proxy = null;
      
				httpWebRequest.Method = "GET";
				httpWebRequest.Credentials 
				= CredentialCache.DefaultCredentials;
      
				try
				{        

					using ( WebResponse response = await httpWebRequest.GetResponseAsync() )
					{        
						// Запись содержимого ответа в файл
						using ( FileStream
						fileToDownload = new FileStream(destinationPathFile, FileMode.Create, FileAccess.ReadWrite) )
						using ( Stream responseStream = response.GetResponseStream() )
						{
							// The file was opened with FileMode.Create, so an existing file at the
							// destination path is overwritten.
							await responseStream.CopyToAsync(fileToDownload);
							return true;
						}
					}
        }
        catch
        {
          return false;
        }
      }
      return false;
    }

		// Получение текста по адресу.
		public static async Task<string> TextFromUrl(string url )
		{
			if (InternetChecker.IsInternetAvaliable())
			{
				HttpWebRequest 
				httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				httpWebRequest.Proxy = null;

				httpWebRequest.Method = "GET";
				httpWebRequest.Credentials 
				= CredentialCache.DefaultCredentials;

				try
				{
					using ( WebResponse response = await httpWebRequest.GetResponseAsync() )
					using ( Stream responseStream = response.GetResponseStream() )
					using ( StreamReader textReader = new StreamReader(responseStream, Encoding.UTF8, true) )
					{
						// The reader honours a byte order mark and falls back to UTF-8 when there
						// is none.
						return await textReader.ReadToEndAsync();
					}
				}
				catch
				{
					// An empty string stands both for a network error and for an empty body.
					return string.Empty;
				}
			}
			return string.Empty;
		}
	}
}
