namespace CefSharp.Wpf.Example.Helpers
{
  using System;
  using System.IO;
  using System.Reflection;
  using System.Threading;
  using System.Windows;

  /// <summary>
  /// Класс-расширение дл работы с приложением.
  /// </summary>
  public static class ExtensionApplication
  {
    //хранит состояние mutex
    private static Mutex _mutex;

    //событие перевода приложение в "в первом потоке"
    private static EventWaitHandle _eventWaitHandle;

    //Из этого потока вызывается событие перевода приложение "в первом потоке"
    private static RegisteredWaitHandle _registeredWaitHandle;

    /// <summary>
    /// Запускает экземпляр приложения только один раз, если вызывается повторно, то переходит в первый экземпляр
    /// </summary>
    /// <returns></returns>
    public static bool IsItFirstInstance(this Application application
        , Action doInFirstInstanceApplication
        , string uniqueMutexName = null)
    {

      // The default name combines machine, user and entry assembly, so each user on a machine gets
      // their own instance.
      if (uniqueMutexName == null)
      {
        string assemblyName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
        //пример получаемого имени "HOST-01_User_App"
        uniqueMutexName = $"{Environment.MachineName}_{Environment.UserName}_{assemblyName}";
      }
      string nameEvent = $"{uniqueMutexName}_event";

      // Registered before the mutex exists. The handler relies on _mutex having been assigned by
      // the time Exit fires.
      application.Exit += (sender, e) =>
      {
        _mutex.Close();
        _mutex.Dispose();
        if (_registeredWaitHandle != null)
        {
          _registeredWaitHandle.Unregister(_eventWaitHandle);
        }
        if (_eventWaitHandle != null)
        {
          _eventWaitHandle.Dispose();
        }
      };

      bool createdNew;
      // initiallyOwned is true, so the first instance holds the mutex. createdNew tells whether
      // another instance already existed.
      _mutex = new Mutex(true, uniqueMutexName, out createdNew);
      _eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, nameEvent);
      if (createdNew)
      {
        // Waits forever (timeout -1) and re-arms after each signal. Because the event auto-resets,
        // each signal triggers one callback.
        _registeredWaitHandle = ThreadPool.RegisterWaitForSingleObject(_eventWaitHandle
        , (object o, bool e) =>
        {
          // The callback arrives on a thread-pool thread, so the UI action is marshalled to the
          // dispatcher.
          application.Dispatcher.BeginInvoke(doInFirstInstanceApplication);
        }, null, -1, false);
      }
      else
      {
        // Wakes the first instance, then this second instance shuts down and the method returns
        // false.
        _eventWaitHandle.Set();
        application.Shutdown();
      }
      return createdNew;
    }

  }
}
