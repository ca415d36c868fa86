using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace MisaVia.Core
{
    /// <summary>
    /// Carries the command line of a second copy of the program.
    /// </summary>
    public class SingleInstanceEventArgs : EventArgs
    {
        public SingleInstanceEventArgs(IList<string> args)
        {
            this.Args = args;
        }

        /// <summary>
        /// The second copy's command line; the program path comes first.
        /// </summary>
        public IList<string> Args { get; private set; }
    }

    /// <summary>
    /// Keeps one copy of the program per user. The first copy owns a named mutex and listens on a
    /// named pipe; a later copy sends its command line down that pipe and ends, and the first
    /// raises SingleInstanceActivated on the thread that initialized it.
    /// </summary>
    public static class SingleInstance
    {
        #region Fields

        private static Mutex mutex;
        private static NamedPipeServerStream pipeServer;
        private static SynchronizationContext context;

        #endregion

        public static event EventHandler<SingleInstanceEventArgs> SingleInstanceActivated;

        public static bool IsFirstInstance { get; private set; }

        /// <summary>
        /// Returns true in the first copy. In a later copy, hands its command line to the first and
        /// returns false.
        /// </summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string name = uniqueName + Environment.UserName;
            bool createdNew;
            var instanceMutex = new Mutex(true, name, out createdNew);
            if (!createdNew)
            {
                instanceMutex.Close();
                SignalFirstInstance(name, Environment.GetCommandLineArgs());
                return false;
            }

            mutex = instanceMutex;
            IsFirstInstance = true;
            context = SynchronizationContext.Current;
            var listener = new Thread(Listen) { IsBackground = true };
            listener.Start(name);
            return true;
        }

        /// <summary>
        /// Releases the mutex and stops listening.
        /// </summary>
        public static void Cleanup()
        {
            if (pipeServer != null)
            {
                pipeServer.Dispose();
                pipeServer = null;
            }

            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
                mutex = null;
            }
        }

        private static void SignalFirstInstance(string pipeName, IEnumerable<string> args)
        {
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
            {
                client.Connect(5000);
                using (var writer = new StreamWriter(client))
                {
                    foreach (string arg in args)
                    {
                        writer.WriteLine(arg);
                    }
                }
            }
        }

        /// <summary>
        /// Takes one command line per connection until Cleanup disposes the pipe.
        /// </summary>
        private static void Listen(object pipeName)
        {
            try
            {
                while (true)
                {
                    pipeServer = new NamedPipeServerStream((string)pipeName, PipeDirection.In, 1);
                    pipeServer.WaitForConnection();
                    var args = new List<string>();
                    using (var reader = new StreamReader(pipeServer))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            args.Add(line);
                        }
                    }

                    if (context != null)
                    {
                        context.Post(state => OnActivated(args), null);
                    }
                    else
                    {
                        OnActivated(args);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (IOException)
            {
            }
        }

        private static void OnActivated(IList<string> args)
        {
            EventHandler<SingleInstanceEventArgs> handler = SingleInstanceActivated;
            if (handler != null)
            {
                handler(null, new SingleInstanceEventArgs(args));
            }
        }
    }
}
