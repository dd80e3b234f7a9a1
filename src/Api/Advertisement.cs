/*
 * Posts to BaseUrl_advertisement with only Request's shared identity fields and saves a returned
 * adCode to settings; a null reply or a missing adCode changes nothing.
 */
using ixsator.Common;
using System.Threading.Tasks;

namespace ixsator.Api
{
    public class Advertisement
    {
        /// <summary>
        /// 向广告接口上报启动（带 appId 和 machineId），把回复的广告码存到设置 adCode。
        /// 失败时什么也不做，不影响启动
        /// </summary>
        public static async Task GetAdCode()
        {
            var obj = await Request.Post(APP.BaseUrl_advertisement, null);

            if (obj != null && obj["adCode"] != null)
            {
                UserInfo.UpdateSettingString("adCode", obj["adCode"].ToString());
            }
        }
    }
}
