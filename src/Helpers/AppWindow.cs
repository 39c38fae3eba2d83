namespace CefSharp.Wpf.Example.Helpers
{
  using System.Windows;

  //Класс для работы с окнами.
  public static class AppWindow
  {
    //Показывает окно (если оно свернуто или скрыто), выводит его на передний план.
    
    public static void BringToForeground(Window window)
    {
      // Show and Normal restore a minimised or hidden window before activating it.
      if (window.WindowState == WindowState.Minimized || window.Visibility == Visibility.Hidden)
      {
        window.Show();
        window.WindowState = WindowState.Normal;
      }

      window.Activate();
      // Toggling Topmost on then off brings the window above others without leaving it permanently
      // on top.
      window.Topmost = true;

      window.Topmost = false;

      window.Focus();
    }
  }
}
