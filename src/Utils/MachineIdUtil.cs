/*
 * A missing registry key or value makes getMNum throw NullReferenceException, so callers must
 * catch it.
 */
using Microsoft.Win32;

namespace ixsator.Utils
{
    public class MachineIdUtil
    {
        /// <summary>
        /// 机器码：Windows 安装时生成的 MachineGuid。读不到时抛出异常，App 改用随机 Id
        /// </summary>
        public static string getMNum()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
            {
                return key.GetValue("MachineGuid").ToString();
            }
        }
    }
}
