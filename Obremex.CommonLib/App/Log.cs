/*
 * Collects timestamped messages in three separate queues, which a reader drains in batches; each
 * get call removes what it returns. Each queue is locked on itself, so writers and readers on
 * different threads can share one Log. When the IsLogDebug setting is on, debug messages can also
 * be appended to a daily file in a log folder under the program directory.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Obremex.CommonLib.App
{
    /// <summary>
    /// 日志: 信息、调试、结果三个队列，供日志页取走
    /// </summary>
    public class Log
    {
        private readonly Queue<string> infos = new Queue<string>();
        private readonly Queue<string> debugs = new Queue<string>();
        private readonly Queue<string> results = new Queue<string>();

        public void AddInfo(string message)
        {
            add(infos, message);
        }

        public void AddResult(string message)
        {
            add(results, message);
        }

        /// <summary>
        /// toFile为true且配置IsLogDebug打开时，同时写入 log\yyyyMMdd.log
        /// </summary>
        public void AddDebug(string message, bool toFile)
        {
            add(debugs, message);
            // The setting is read on every call, so turning IsLogDebug on takes effect without a
            // restart. With toFile false, the message stays in memory only.
            if (toFile && Global.config.getBoolValue("IsLogDebug", false))
            {
                string folder = Path.Combine(Global.StartupPath, "log");
                Directory.CreateDirectory(folder);
                // Locking on the debug queue serializes appends from different threads to the same
                // daily file.
                lock (debugs)
                {
                    // The file name is the current date in yyyyMMdd form, so a new file starts
                    // each day. Each line is prefixed with the time of writing.
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"), string.Format("{0:HH:mm:ss} {1}\r\n", DateTime.Now, message));
                }
            }
        }

        public List<string> getInfo(int count)
        {
            return take(infos, count);
        }

        public List<string> getDebug(int count)
        {
            return take(debugs, count);
        }

        public List<string> getResult(int count)
        {
            return take(results, count);
        }

        private static void add(Queue<string> queue, string message)
        {
            lock (queue) queue.Enqueue(string.Format("{0:HH:mm:ss} {1}", DateTime.Now, message));
        }

        private static List<string> take(Queue<string> queue, int count)
        {
            List<string> list = new List<string>();
            lock (queue)
            {
                // Removes at most count entries, oldest first. A count of zero or less returns an
                // empty list and leaves the queue untouched.
                while (queue.Count > 0 && list.Count < count)
                    list.Add(queue.Dequeue());
            }
            return list;
        }
    }
}
