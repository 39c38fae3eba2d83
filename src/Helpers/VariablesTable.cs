namespace CefSharp.Wpf.Example.Helpers
{
  using System;
  using CefSharp.Wpf.Example.Enums;
  using CefSharp.Wpf.Example.Models;

  public static class VariablesTable
  {
    /// <summary>
    /// Init must run before MelverenEidep is first read, otherwise _dataService is null and the read
    /// throws.
    /// </summary>
    private static IDataService _dataService;

    public static void Init(IDataService dataService)
    {
      _dataService = dataService;
    }

    private static string _melverenEidep;

    public static string MelverenEidep
    {
      get
      {
        // Loaded once and cached. A missing variable is cached as an empty string, so no second
        // lookup happens.
        if (_melverenEidep == null)
        {
          var settingMelverenEiDep = _dataService.GetVariable(Enum.GetName(typeof(VariableSymbol), VariableSymbol.MelverenEidep));
          _melverenEidep = settingMelverenEiDep != null ? settingMelverenEiDep.Value : String.Empty;
        }

        return _melverenEidep;
      }
    }
  }
}
