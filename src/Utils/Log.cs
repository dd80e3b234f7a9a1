/*
 * Appends one timestamped line to log.txt beside the program, creating the file if absent; write
 * errors propagate to the caller.
 */
using System;
using System.IO;

namespace ixsator.Utils
{
    public class Log
    {
        /// <summary>
        /// 在程序旁的 log.txt 末尾追加一条带时间的记录
        /// </summary>
        public static void log(string message)
        {
            File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "log.txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
