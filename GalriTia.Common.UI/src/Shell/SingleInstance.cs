using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;
using GalriTia.Common.Base;

namespace GalriTia.Common.UI.Shell
{
    /// <summary>
    /// Keeps one instance of the application per user. The first instance owns a named mutex and
    /// listens on a named pipe; a later instance sends its command-line arguments there and quits.
    /// The first instance hands them to SignalExternalCommandLineArgs on its UI thread, holding
    /// back those that arrive before StartupDone.
    /// </summary>
    public static class SingleInstance<TApp> where TApp : Application, ISingleInstanceApp
    {
        #region Fields

        private static readonly object _lock = new object();
        private static readonly List<string[]> _pendingArgs = new List<string[]>();
        private static Mutex _mutex;
        private static string _pipeName;
        private static bool _startupDone;

        #endregion

        #region Methods

        /// <summary>
        /// True for the first instance. Otherwise the arguments go to the first instance and the
        /// result is false.
        /// </summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string name = uniqueName + Environment.UserName;
            _pipeName = name + ".Pipe";
            // The shell splits the command line; the first entry is the program itself.
            string[] args = NativeMethods.CommandLineToArgvW(Environment.CommandLine).Skip(1).ToArray();

            bool firstInstance;
            _mutex = new Mutex(true, name, out firstInstance);
            if (firstInstance)
            {
                new Thread(Listen) { IsBackground = true, Name = "SingleInstance" }.Start();
            }
            else
            {
                SignalFirstInstance(args);
            }
            return firstInstance;
        }

        /// <summary>
        /// Delivers the arguments received so far; later ones are delivered as they come.
        /// </summary>
        public static void StartupDone()
        {
            string[][] pending;
            lock (_lock)
            {
                _startupDone = true;
                pending = _pendingArgs.ToArray();
                _pendingArgs.Clear();
            }
            foreach (string[] args in pending)
                Deliver(args);
        }

        public static void Cleanup()
        {
            if (_mutex == null)
                return;
            _mutex.Close();
            _mutex = null;
        }

        private static void SignalFirstInstance(string[] args)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out))
                {
                    pipe.Connect(5000);
                    var writer = new BinaryWriter(pipe);
                    writer.Write(args.Length);
                    foreach (string arg in args)
                        writer.Write(arg);
                    writer.Flush();
                }
            }
            catch (Exception ex)
            {
                Singleton<Logger>.Instance.Error("Could not pass the arguments to the running instance.", ex);
            }
        }

        private static void Listen()
        {
            while (true)
            {
                try
                {
                    using (var pipe = new NamedPipeServerStream(_pipeName, PipeDirection.In))
                    {
                        pipe.WaitForConnection();
                        var reader = new BinaryReader(pipe);
                        var args = new string[reader.ReadInt32()];
                        for (int i = 0; i < args.Length; i++)
                            args[i] = reader.ReadString();

                        lock (_lock)
                        {
                            if (!_startupDone)
                            {
                                _pendingArgs.Add(args);
                                continue;
                            }
                        }
                        Deliver(args);
                    }
                }
                catch (IOException ex)
                {
                    Singleton<Logger>.Instance.Error("Could not read the arguments of another instance.", ex);
                }
            }
        }

        private static void Deliver(string[] args)
        {
            Application application = Application.Current;
            application.Dispatcher.BeginInvoke(new Action(() => ((TApp)application).SignalExternalCommandLineArgs(args)));
        }

        #endregion
    }
}
