// AI 写作的替身（stand-in）：代替文字大模型。回复由请求的 promptId 和 conditions/content 拼成，
// 分成几段，一段一段写出并立即发送，像大模型那样流式回答。
using System.Text;
using System.Text.Json.Nodes;

static class Chat
{
    public static void Map(WebApplication app)
    {
        app.MapPost("/chat", async (HttpContext context) =>
        {
            var body = await context.Request.ReadFromJsonAsync<JsonObject>() ?? new JsonObject();
            var reply = Compose(body);
            Account.Record(body, reply);
            context.Response.ContentType = "text/plain; charset=utf-8";
            for (int i = 0; i < reply.Length; )
            {
                int end = Math.Min(i + 16, reply.Length);
                if (char.IsHighSurrogate(reply[end - 1]) && end < reply.Length)
                {
                    end++;
                }
                await context.Response.WriteAsync(reply[i..end]);
                await context.Response.Body.FlushAsync();
                await Task.Delay(20);
                i = end;
            }
        });
    }

    static string Compose(JsonObject body)
    {
        var promptId = (string?)body["promptId"];
        var text = new StringBuilder(promptId == null ? "【自由创作】" : $"【模板 {promptId}】").Append('\n');
        foreach (var condition in body["conditions"] as JsonArray ?? new JsonArray())
        {
            var value = condition?.ToString() ?? "";
            if (value != "")
            {
                text.Append("· ").Append(value).Append('\n');
            }
        }
        var content = (string?)body["content"] ?? "";
        if (content != "")
        {
            text.Append("原文：").Append(content).Append('\n');
        }
        return text.Append("以上要求已按顺序写入这篇回复。").ToString();
    }
}
