/*
 * GetInt keeps only digits, and UploadImage blocks its calling thread while the upload runs on the
 * thread pool.
 */
using ixsator.Api;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ixsator.Utils
{
    public class Tools
    {
        /// <summary>
        /// 优惠券文字取整数，如 "20.00" 得 20；没有数字得 0
        /// </summary>
        public static int GetInt(string text)
        {
            // Only the first run of digits counts: "-5" gives 5, "1,200" gives 1, and a run too
            // long for int fails TryParse and gives 0.
            int.TryParse(Regex.Match(text, @"\d+").Value, out int value);
            return value;
        }

        /// <summary>
        /// 选一张图片上传，返回它的地址；取消或上传失败返回 ""。
        /// 上传在线程池上进行，界面线程只等结果，不会等一个要回到界面线程的 await
        /// </summary>
        public static string UploadImage()
        {
            var dialog = new OpenFileDialog { Filter = "图片|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
            if (dialog.ShowDialog() != true)
            {
                return "";
            }
            var obj = Task.Run(() => RequestApi.UploadImage(dialog.FileName)).Result;
            return obj?["url"]?.ToString() ?? "";
        }
    }
}
