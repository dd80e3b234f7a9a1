// 登录与支付的替身（stand-in）：代替手机号登录服务和支付服务。登录给出一个用户，
// 不是会员，也没有试用次数；支付一律回答未支付。使用记录是已登录用户每次 AI 写作的记录。
using System.Text.Json.Nodes;

static class Account
{
    static readonly Dictionary<string, JsonObject> users = new();
    static readonly Dictionary<string, string> sessions = new();
    static readonly Dictionary<string, JsonArray> records = new();

    public static void Map(WebApplication app)
    {
        app.MapPost("/login", (JsonObject body) =>
        {
            var phone = ((string?)body["phone"] ?? "").Trim();
            if (phone == "")
            {
                return new JsonObject { ["status"] = "1", ["message"] = "请输入手机号" };
            }
            lock (users)
            {
                if (!users.TryGetValue(phone, out var user))
                {
                    user = new JsonObject
                    {
                        ["userid"] = (100000 + users.Count + 1).ToString(),
                        ["userName"] = phone.Length > 7 ? phone[..3] + "****" + phone[^4..] : phone,
                        ["userImage"] = "",
                        ["telephone"] = phone,
                        ["vipstatus"] = "0",
                        ["vipendtime"] = "",
                        ["coins"] = "0",
                    };
                    users[phone] = user;
                }
                var reply = (JsonObject)user.DeepClone();
                reply["status"] = "0";
                reply["sid"] = sessions[(string)user["userid"]!] = Guid.NewGuid().ToString("N");
                return reply;
            }
        });

        app.MapPost("/pay", () => new JsonObject { ["status"] = "0", ["paystatus"] = "0", ["message"] = "未支付，会员没有开通" });

        app.MapPost("/records", (JsonObject body) =>
        {
            var userid = SignedIn(body);
            lock (users)
            {
                if (userid == null)
                {
                    return new JsonObject { ["status"] = "1", ["message"] = "请先登录", ["records"] = new JsonArray() };
                }
                var list = records.TryGetValue(userid, out var found) ? found.DeepClone() : new JsonArray();
                return new JsonObject { ["status"] = "0", ["records"] = list };
            }
        });
    }

    /// <summary>请求里的 userid 和 sid 对得上时返回 userid</summary>
    static string? SignedIn(JsonObject body)
    {
        var userid = (string?)body["userid"] ?? "";
        lock (users)
        {
            return sessions.TryGetValue(userid, out var sid) && sid == (string?)body["sid"] ? userid : null;
        }
    }

    /// <summary>记下已登录用户的一次 AI 写作</summary>
    public static void Record(JsonObject body, string content)
    {
        var userid = SignedIn(body);
        if (userid == null)
        {
            return;
        }
        lock (users)
        {
            if (!records.TryGetValue(userid, out var list))
            {
                records[userid] = list = new JsonArray();
            }
            list.Add(new JsonObject
            {
                ["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ["promptId"] = (string?)body["promptId"] ?? "",
                ["content"] = content,
            });
        }
    }
}
