using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace CefSharp.Wpf.Example.Helpers
{
  public static class ResourcesManager
  {
    public static List<string> GetPathNames()
    {
      var assembly = Assembly.GetExecutingAssembly();
      var resourcesName = assembly.GetName().Name + ".g.resources";
      using (var stream = assembly.GetManifestResourceStream(resourcesName))
      using (var reader = new ResourceReader(stream))
      {
        return reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();
      }
    }

    public static List<string> GetPathNames(string path)
    {
      return GetPathNames().Where(p => p.StartsWith(path.ToLower())).ToList();
    }

    public static List<string> GetNames()
    {
      return GetPathNames().Select(entry => Path.GetFileNameWithoutExtension(entry)).ToList();
    }


    public static List<string> GetNames(string path)
    {
      return GetPathNames(path).Select(entry => Path.GetFileNameWithoutExtension(entry)).ToList();
    }

    public static List<string> GetKeysFromResourceFile(string resourceFileName)
    {
      Uri resourceLocater = new Uri(resourceFileName, UriKind.Relative);
      ResourceDictionary resDictionary = new ResourceDictionary { Source = resourceLocater };
      return ((resDictionary.GetType().GetProperty("Keys").GetValue(resDictionary, null)) as object[]).Cast<string>().ToList();
    }

    public static Stream GetEmbeddedResourceStreamByFullName(string resourceName)
    {
      return Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
    }

    public static Stream GetEmbeddedResourceStream(string resourcePath)
    {
      var assembly = Assembly.GetExecutingAssembly();

      var resources = new List<string>(assembly.GetManifestResourceNames());


      resourcePath = resourcePath.Replace("/", ".");
      resourcePath = resources.FirstOrDefault(r => r == resourcePath || r.EndsWith("." + resourcePath));

      if (resourcePath == null)
      {
        throw new FileNotFoundException("Resource not found");
      }

      return assembly.GetManifestResourceStream(resourcePath);
    }

    public static string GetTextFromEmbededTextFile(string resourceName)
    {
      string text = string.Empty;
      using (StreamReader steamReader = new StreamReader(ResourcesManager.GetEmbeddedResourceStream(resourceName),
                System.Text.Encoding.UTF8))
      {
        text = steamReader.ReadToEnd();
      }
      return text;
    }
  }
}
