/*
 * These tests check that settings are stored and read back, that the shipped templateDatas cover
 * types 1 to 8 with titles, and that Log.log writes timestamped lines.
 */
using ixsator.Common;
using ixsator.Models;
using ixsator.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xunit;

namespace ixsator.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingIsReadBackAndAbsentIsEmpty()
        {
            UserInfo.UpdateSettingString("ExternalIp", "203.0.113.7");

            Assert.Equal("203.0.113.7", UserInfo.GetSettingString("ExternalIp"));
            // A key that was never saved reads as an empty string, not null.
            Assert.Equal("", UserInfo.GetSettingString("noSuchKey"));
        }

        /// <summary>
        /// MainWindow 按 type 分组，哪组为空就抛异常
        /// </summary>
        [Fact]
        public void ShippedTemplatesFillEveryType()
        {
            var templates = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));

            // Types are compared as strings "1" through "8".
            for (int type = 1; type <= 8; type++)
            {
                Assert.Contains(templates, template => template.type == type.ToString());
            }
            Assert.All(templates, template => Assert.NotEqual("", template.title));
        }

        [Fact]
        public void LogAppendsATimestampedEntry()
        {
            Log.log("（1）发生了一个错误！");

            // The entry is the last line of log.txt in the test output folder, with a "yyyy-MM-dd
            // HH:mm:ss " prefix before the message.
            var last = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "log.txt")).Last();
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d （1）发生了一个错误！$", last);
        }
    }
}
