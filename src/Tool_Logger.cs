using System;
using System.Linq;
using System.IO;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;

namespace CalsaRix
{
    /// <summary>
    /// Callers enqueue lines and one background thread writes them to smclog.txt in the working
    /// directory.
    /// </summary>
    public static class Tool_Logger
    {
        /// <summary>
        /// Static field initializers run before this body, so LogTask already exists here.
        /// </summary>
        static Tool_Logger()
        {
            LogTask.Start();
        }

        private static readonly Thread LogTask = new Thread(new ThreadStart(Log));
        private static readonly System.Collections.Concurrent.ConcurrentQueue<string> LogColQueue = new ConcurrentQueue<string>();
        private static readonly System.Threading.ManualResetEvent ExitEvent = new ManualResetEvent(false);
        private static readonly int WaitTime = 1000;//ms
        private static int logLevel = GlobalValue.LOG_LEVEL;
        private static FileStream fs;
        private static bool fileCreated=false;
        /// <summary>
        /// logger default output level 2
        /// </summary>
        public static void WriteLog(string log)
        {
            // 1b 1w 2i 3d  , default level info
            WriteLog(log, LogLevel.Info);
        }

        public static void WriteLog(string log, int level)
        {
            // Level 0 turns logging off. Otherwise, with logLevel 2, levels 1 and 2 are kept and 3
            // is dropped.
            if (logLevel > 0 && level <= logLevel)
            {
                string value = System.DateTime.Now.ToString() + " " + log;
                LogColQueue.Enqueue(value);
            }
        }

        public static void Log()
        {
            while (true)
            {
                StreamWriter wr = null;
                string tmp_log = null;
                while (LogColQueue.TryDequeue(out tmp_log))
                {
                    // The first message of the process truncates the file and later ones append.
                    // The file is reopened and closed for every message.
                    if(!fileCreated)
                    {
                        fs = new FileStream("smclog.txt", FileMode.Create);
                        fileCreated = true;
                    }
                    else
                    {
                        fs = new FileStream("smclog.txt", FileMode.Append);
                    }
                    wr = new StreamWriter(fs, System.Text.Encoding.Default);
                    wr.WriteLine(tmp_log);
                    wr.Flush();
                    wr.Close();
                }

                // Waits up to WaitTime (1000 ms) between passes and returns only after Close has
                // set ExitEvent (it stays set) and the queue is empty, so lines logged during that
                // wait, just before Close, are still written.
                if (ExitEvent.WaitOne(WaitTime) && LogColQueue.IsEmpty)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Blocks until the writer thread has returned.
        /// </summary>
        public static void Close()
        {
            ExitEvent.Set();
            LogTask.Join();

        }
    }
}
