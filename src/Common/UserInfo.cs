/*
 * Settings live in one JSON object file beside the program; each get re-reads and parses the whole
 * file and each update rewrites it, under one lock so concurrent updates in this process keep each
 * other's keys.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace ixsator.Common
{
    /// <summary>
    /// 本地设置，存在程序旁的 settings.json 里，随程序带着默认值
    /// </summary>
    public class UserInfo
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "settings.json");
        static readonly object locker = new object();

        /// <summary>
        /// 没有这个键时返回 ""
        /// </summary>
        public static string GetSettingString(string key)
        {
            lock (locker)
            {
                return Load()[key]?.ToString() ?? "";
            }
        }

        public static void UpdateSettingString(string key, string value)
        {
            lock (locker)
            {
                var settings = Load();
                settings[key] = value;
                File.WriteAllText(path, settings.ToString());
            }
        }

        static JObject Load()
        {
            // A corrupt file makes Parse throw out of every get and update.
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }
    }
}
