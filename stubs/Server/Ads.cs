// 广告接口的替身（stand-in）：代替渠道的广告统计服务。记下每次启动事件，回答一个广告码
// （渠道名加事件序号），程序把它存到设置 adCode。
using System.Text.Json.Nodes;

static class Ads
{
    static readonly List<JsonObject> events = new();

    public static void Map(WebApplication app)
    {
        app.MapPost("/bizad/ad/{channel}/adEvent", (string channel, JsonObject body) =>
        {
            lock (events)
            {
                events.Add(new JsonObject
                {
                    ["channel"] = channel,
                    ["appId"] = (string?)body["appId"],
                    ["machineId"] = (string?)body["machineId"],
                    ["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                });
                return new JsonObject { ["status"] = "0", ["adCode"] = channel + "-" + events.Count };
            }
        });
    }
}
