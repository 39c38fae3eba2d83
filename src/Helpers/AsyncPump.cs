/*
 * Runs an async delegate to completion on the calling thread. It installs a single-threaded
 * SynchronizationContext, so continuations posted from awaits go into its queue, and then drains
 * that queue on the same thread until the queue is marked complete. Completion comes when the
 * operation count of an async void delegate falls to zero, or when the returned Task finishes. The
 * previous context is restored even when the delegate throws.
 */
namespace CefSharp.Wpf.Example.Helpers
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Threading;
  using System.Threading.Tasks;

  /// <summary>
  /// Класс для выполнения асинхронных методов в однопоточном контексте синхронизации.
  /// </summary>
  public static class AsyncPump
  {
    
    /// <summary>
    /// Очередь для синхронизации методов
    /// </summary>
    private sealed class SingleThreadSynchronizationContext : SynchronizationContext
    {
      /// <summary>
      /// Posted callbacks wait here; GetConsumingEnumerable blocks while the queue is empty and
      /// ends only after CompleteAdding, so a Post after Complete throws.
      /// </summary>
      private readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> m_queue = new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();
      private readonly Thread m_thread = Thread.CurrentThread;
      private readonly bool m_trackOperations;
      private int m_operationCount;

      internal SingleThreadSynchronizationContext(bool trackOperations) => m_trackOperations = trackOperations;

      public override void Post(SendOrPostCallback d, object state)
      {
        if (d == null) throw new ArgumentNullException(nameof(d));
        m_queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
      }

      public override void Send(SendOrPostCallback d, object state)
      {
        // Any caller of Send on this context gets NotSupportedException.
        throw new NotSupportedException("Synchronously sending is not supported.");
      }

      public void RunOnCurrentThread()
      {
        // Callbacks run one at a time, in posting order, on the thread that called this method.
        foreach (var workItem in m_queue.GetConsumingEnumerable())
          workItem.Key(workItem.Value);
      }

      public void Complete() => m_queue.CompleteAdding();

      public override void OperationStarted()
      {
        if (m_trackOperations) Interlocked.Increment(ref m_operationCount);
      }

      public override void OperationCompleted()
      {
        if (m_trackOperations && Interlocked.Decrement(ref m_operationCount) == 0)
          Complete();
      }
    }

    public static void Run(Action asyncMethod)
    {
      if (asyncMethod == null) throw new ArgumentNullException(nameof(asyncMethod));

      var prevCtx = SynchronizationContext.Current;
      try
      {
        var syncCtx = new SingleThreadSynchronizationContext(true);
        SynchronizationContext.SetSynchronizationContext(syncCtx);

        // The extra start keeps the count above zero while asyncMethod runs synchronously: an
        // async void method raises it to 2 on entry, this completion drops it to 1, and the
        // method's own completion brings it to 0 and completes the queue.
        syncCtx.OperationStarted();
        asyncMethod();
        syncCtx.OperationCompleted();

        syncCtx.RunOnCurrentThread();
      }
      finally { SynchronizationContext.SetSynchronizationContext(prevCtx); }
    }

    public static void Run(Func<Task> asyncMethod)
    {
      if (asyncMethod == null) throw new ArgumentNullException(nameof(asyncMethod));

      var prevCtx = SynchronizationContext.Current;
      try
      {
        var syncCtx = new SingleThreadSynchronizationContext(false);
        SynchronizationContext.SetSynchronizationContext(syncCtx);

        var t = asyncMethod();
        if (t == null) throw new InvalidOperationException("No task provided.");
        // Completion is signalled from the thread pool because this thread is busy pumping;
        // faulted and cancelled tasks also end the pump.
        t.ContinueWith(_ => syncCtx.Complete(), TaskScheduler.Default);

        syncCtx.RunOnCurrentThread();

        // GetResult rethrows the task's own exception rather than an AggregateException.
        t.GetAwaiter().GetResult();
      }
      finally { SynchronizationContext.SetSynchronizationContext(prevCtx); }
    }

    public static T Run<T>(Func<Task<T>> asyncMethod)
    {
      if (asyncMethod == null) throw new ArgumentNullException(nameof(asyncMethod));

      var prevCtx = SynchronizationContext.Current;
      try
      {
        var syncCtx = new SingleThreadSynchronizationContext(false);
        SynchronizationContext.SetSynchronizationContext(syncCtx);

        var t = asyncMethod();
        if (t == null) throw new InvalidOperationException("No task provided.");
        t.ContinueWith(_ => syncCtx.Complete(), TaskScheduler.Default);

        syncCtx.RunOnCurrentThread();

        return t.GetAwaiter().GetResult();
      }
      finally { SynchronizationContext.SetSynchronizationContext(prevCtx); }
    }
  }
}
