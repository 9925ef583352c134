// Stand-in for the Android main looper thread (the host's part): one thread, its message queue and SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.StandIn
{
    /// <summary>
    /// The app's main thread. Everything UI runs here; async continuations come back through its
    /// SynchronizationContext, which also counts the async void methods still running so that the
    /// host can wait until the app is idle.
    /// </summary>
    internal static class MainThread
    {
        private static readonly object gate = new object();
        private static readonly Queue<Action> queue = new Queue<Action>();
        private static readonly List<(long Due, long Seq, Action Action)> delayed = new List<(long, long, Action)>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static Thread thread;
        private static bool busy;
        private static bool frameRequested;
        private static int outstanding;
        private static int background;
        private static int running;
        private static long sequence;
        private static long lastMessageAt;

        /// <summary>
        /// An async void method still running while nothing else happens (no message for this long,
        /// no HTTP request or browser fetch in flight, no other thread running work started on the
        /// looper) is waiting for the user, so the app counts as idle.
        /// </summary>
        internal static readonly long QuietMillis = 250;

        /// <summary>Delayed posts due within this horizon keep the app from counting as idle.</summary>
        internal static readonly long IdleHorizonMillis = 3000;

        /// <summary>
        /// Set on the looper, so every piece of work started from it (Task.Run, continuations with
        /// ConfigureAwait(false), HTTP completions) carries it in its ExecutionContext; its change
        /// notifications count the other threads running such work.
        /// </summary>
        private static readonly AsyncLocal<object> startedOnLooper = new AsyncLocal<object>(OnContextChanged);

        [ThreadStatic]
        private static bool runningHere;

        internal static readonly List<Exception> Errors = new List<Exception>();

        internal static event Action<Exception> Error;

        /// <summary>Run on the looper when the queue is empty and a frame was requested (layout pass).</summary>
        internal static Action Frame;

        internal static bool IsCurrent => thread != null && Thread.CurrentThread == thread;

        internal static SynchronizationContext Context { get; } = new LooperSynchronizationContext();

        internal static void EnsureStarted()
        {
            lock (gate)
            {
                if (thread != null) return;
                HttpTracker.Start();
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }
        }

        internal static void Post(Action action)
        {
            EnsureStarted();
            lock (gate)
            {
                queue.Enqueue(action);
                Volatile.Write(ref lastMessageAt, clock.ElapsedMilliseconds);
                Monitor.PulseAll(gate);
            }
        }

        internal static void PostDelayed(Action action, long delayMillis)
        {
            if (delayMillis <= 0)
            {
                Post(action);
                return;
            }
            EnsureStarted();
            lock (gate)
            {
                delayed.Add((clock.ElapsedMilliseconds + delayMillis, sequence++, action));
                Monitor.PulseAll(gate);
            }
        }

        internal static void RequestFrame()
        {
            EnsureStarted();
            lock (gate)
            {
                if (frameRequested) return;
                frameRequested = true;
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Work the app is surely waiting for (an HTTP request, a browser fetch).</summary>
        internal static void BackgroundStarted()
        {
            Interlocked.Increment(ref background);
        }

        internal static void BackgroundCompleted()
        {
            lock (gate)
            {
                background--;
                Volatile.Write(ref lastMessageAt, clock.ElapsedMilliseconds);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>A thread other than the looper enters or leaves the context of work started on the looper.</summary>
        private static void OnContextChanged(AsyncLocalValueChangedArgs<object> args)
        {
            if (!args.ThreadContextChanged || IsCurrent) return;
            var inside = args.CurrentValue != null;
            if (inside == runningHere) return;
            runningHere = inside;
            if (inside)
            {
                Interlocked.Increment(ref running);
            }
            else
            {
                Volatile.Write(ref lastMessageAt, clock.ElapsedMilliseconds);
                Interlocked.Decrement(ref running);
            }
        }

        internal static void OperationStarted()
        {
            Interlocked.Increment(ref outstanding);
        }

        internal static void OperationCompleted()
        {
            lock (gate)
            {
                outstanding--;
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs the action on the looper and waits for it; exceptions reach the caller.</summary>
        internal static T Invoke<T>(Func<T> func)
        {
            if (IsCurrent) return func();
            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        internal static void Invoke(Action action)
        {
            Invoke<object>(() => { action(); return null; });
        }

        /// <summary>
        /// Waits until nothing is queued, no frame is pending, no HTTP request or browser fetch is in
        /// flight, no other thread runs work started on the looper, no async void method started on
        /// the looper is still running and no delayed post is due soon. False when the timeout passed first.
        /// </summary>
        internal static bool WaitIdle(TimeSpan timeout)
        {
            if (IsCurrent) throw new InvalidOperationException("WaitIdle cannot run on the main thread.");
            EnsureStarted();
            var deadline = clock.ElapsedMilliseconds + (long)timeout.TotalMilliseconds;
            var quietSince = -1L;
            var cpuAtStart = TimeSpan.Zero;
            lock (gate)
            {
                while (true)
                {
                    var now = clock.ElapsedMilliseconds;
                    var settled = queue.Count == 0 && !busy && !frameRequested && Volatile.Read(ref background) <= 0
                        && Volatile.Read(ref running) <= 0 && !delayed.Exists(d => d.Due <= now + IdleHorizonMillis);
                    if (!settled)
                    {
                        quietSince = -1;
                    }
                    else if (quietSince < 0)
                    {
                        quietSince = now;
                        cpuAtStart = CpuTime();
                    }
                    else if (Volatile.Read(ref outstanding) <= 0)
                    {
                        // Stay settled for a moment, so work handed between threads is not missed.
                        if (now - quietSince >= 30) return true;
                    }
                    else if (now - quietSince >= QuietMillis && now - Volatile.Read(ref lastMessageAt) >= QuietMillis)
                    {
                        // An async void method is still running: it waits for the user when the process
                        // stays without CPU work and queued thread-pool items for a whole window.
                        var cpu = (CpuTime() - cpuAtStart).TotalMilliseconds;
                        if (cpu < (now - quietSince) * 0.2 && ThreadPool.PendingWorkItemCount == 0) return true;
                        quietSince = now;
                        cpuAtStart = CpuTime();
                    }
                    if (now >= deadline) return false;
                    Monitor.Wait(gate, 10);
                }
            }
        }

        private static TimeSpan CpuTime()
        {
            using (var process = Process.GetCurrentProcess()) return process.TotalProcessorTime;
        }

        internal static int Outstanding => Volatile.Read(ref outstanding);

        private static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            startedOnLooper.Value = Context;
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    while (next == null)
                    {
                        var now = clock.ElapsedMilliseconds;
                        if (delayed.Count > 0)
                        {
                            delayed.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Seq.CompareTo(b.Seq));
                            while (delayed.Count > 0 && delayed[0].Due <= now)
                            {
                                queue.Enqueue(delayed[0].Action);
                                delayed.RemoveAt(0);
                            }
                        }
                        if (queue.Count > 0)
                        {
                            next = queue.Dequeue();
                        }
                        else if (frameRequested)
                        {
                            frameRequested = false;
                            next = () => Frame?.Invoke();
                        }
                        else
                        {
                            busy = false;
                            Monitor.PulseAll(gate);
                            var wait = delayed.Count > 0 ? (int)Math.Max(1, Math.Min(1000, delayed[0].Due - now)) : 1000;
                            Monitor.Wait(gate, wait);
                        }
                    }
                    busy = true;
                }
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    Report(e);
                }
                Volatile.Write(ref lastMessageAt, clock.ElapsedMilliseconds);
            }
        }

        internal static void Report(Exception e)
        {
            lock (Errors)
            {
                Errors.Add(e);
            }
            Error?.Invoke(e);
        }

        /// <summary>Counts the HttpClient requests in flight through the runtime's diagnostic events.</summary>
        private sealed class HttpTracker : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            private static bool started;

            internal static void Start()
            {
                if (started) return;
                started = true;
                DiagnosticListener.AllListeners.Subscribe(new HttpTracker());
            }

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut", StringComparison.Ordinal));
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start") BackgroundStarted();
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop") BackgroundCompleted();
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => MainThread.Invoke(() => d(state));

            public override void OperationStarted() => MainThread.OperationStarted();

            public override void OperationCompleted() => MainThread.OperationCompleted();

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
