using System;
using System.Data.SQLite;

namespace CefSharp.Wpf.Example.Helpers
{
  public static class SqliteDbEncrypter
  {
    public static bool ChangePassword(string dbFilePath, string oldPassword, string newPassword)
    {
      bool successfull = true;
      var connectionStringBuilder = new SQLiteConnectionStringBuilder();
      connectionStringBuilder.DataSource = dbFilePath;
      connectionStringBuilder.Version = 3;
      connectionStringBuilder.Password = oldPassword ?? string.Empty;
      string connectionString = connectionStringBuilder.ConnectionString;
      SQLiteConnection cnn = new SQLiteConnection(connectionString);
      try
      {
        cnn = new SQLiteConnection(connectionString);
        cnn.Open();
        cnn.ChangePassword(newPassword);
      }
      catch (Exception ex)
      {
        successfull = false;
        Console.WriteLine(ex.Message);
      }
      finally
      {
        cnn.Close();
      }
      return successfull;
    }

    public static bool TogglePassword(string dbFilePath, string oldPassword, string newPassword)
    {
      bool successfull;
      if (!(successfull = ChangePassword(dbFilePath, oldPassword, newPassword)))
      {
        // using other password didn't work, try other
        successfull = ChangePassword(dbFilePath, newPassword, oldPassword);
      }
      return successfull;
    }
  }
}
