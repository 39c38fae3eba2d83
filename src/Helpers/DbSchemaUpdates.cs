namespace CefSharp.Wpf.Example.Helpers
{
	using System.Collections.Generic;

  /// <summary>
  /// Содержит скрипты обновления схемы базы данных по версиям.
  /// Формат имени файла "v[\d+]_step_[\d+].sql".
  /// </summary>
	public class DbSchemaUpdates
	{
    /// <summary>
    /// Key is the schema version. Versions are numbered from 1 in the order scripts were added.
    /// </summary>
    private Dictionary<int, IList<string>> _scripts { get; set; } = new Dictionary<int, IList<string>>();

    private IList<string> _steps = new List<string>();

    public DbSchemaUpdates()
    {
      AddUpdateScripts(new List<string>()
      {"v1_step_1.sql" });
    }

    public IList<string> GetSteps(int verDbSchema)
    {
      // Throws KeyNotFoundException for a version with no scripts, including 0.
      return _scripts[verDbSchema];
    }

    /// <summary>
    /// Order of calls matters: each call takes the next version number.
    /// </summary>
    private void AddUpdateScripts(IList<string> steps)
    {
      _scripts.Add(_scripts.Count+1, steps);
    }

  }
}
