using CefSharp.Wpf.Example.Handlers;
using System;
using System.Linq;

namespace CefSharp.Wpf.Example.Helpers
{
  public static class RegCodes
  {
    public static string CalculatedUnblockKey { get; private set; }
    public static string CalculateUnblockKey1Steps { get; private set; }

    public static string CalculateUnblockKey1(string registeredTo, string sKodProg, string sKodSzfr, int maxDlKodu)
    {
      CalculateUnblockKey1Steps = string.Empty;
      string s;
      int sNazwa_klienta_dl = registeredTo.Length;
      s = Crypto.Rot13(registeredTo) + sKodProg + Crypto.Rot13(sKodSzfr) + maxDlKodu.ToString() + sNazwa_klienta_dl.ToString();
      s = Crypto.MD5forString(s);
      s = Crypto.Rot13(s);
      s = s.Substring(0, maxDlKodu);
      s = s.Substring(4);
      s = Crypto.MD5forString(s).Substring(0, 4) + s;
      s = s.ToUpper();
      return s;
    }

    private static void calculateUnblockKey2(string orderDate, int sDlWaznKodu, string sKodProg, string sNrZamow, int maxDlKodu)
    {
      string s = orderDate + (sDlWaznKodu * 6).ToString();
      System.Collections.Generic.Dictionary<char, char> replacementDictionary = new System.Collections.Generic.Dictionary<char, char>();
      replacementDictionary.Add('0', 'H');
      replacementDictionary.Add('1', 'F');
      replacementDictionary.Add('2', 'G');
      replacementDictionary.Add('3', 'Q');
      replacementDictionary.Add('4', 'J');
      replacementDictionary.Add('5', 'S');
      replacementDictionary.Add('6', 'T');
      replacementDictionary.Add('7', 'R');
      replacementDictionary.Add('8', 'Z');
      replacementDictionary.Add('9', 'B');

      s = string.Join(string.Empty, s.Select(c => replacementDictionary.TryGetValue(c, out var replacement) ? replacement : c));
      s = Crypto.Rot13(s);
    }
  }
}
