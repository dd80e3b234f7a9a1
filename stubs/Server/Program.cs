// 后台的替身（stand-in）：本机没有真正的后台，这个小程序代替它回答 ixsator 的请求，
// 默认在 http://localhost:5000。这里是灰度控制、优惠券、意见反馈和图片上传；
// AI写作见 Chat.cs，登录、支付和使用记录见 Account.cs，广告接口见 Ads.cs。
// 版本号和优惠券价格是 appsettings.json 里的设置。
using Microsoft.Extensions.FileProviders;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var config = app.Configuration;
var data = Path.Combine(Path.GetTempPath(), "ixsator-stand-in");
var uploads = Path.Combine(data, "uploads");
Directory.CreateDirectory(uploads);

app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(uploads), RequestPath = "/uploads" });

app.MapPost("/control", () => new JsonObject
{
    ["status"] = "0",
    ["TxRecordKey"] = config["TxRecordKey"],
    ["TxRecordID"] = config["TxRecordID"],
    ["newversioncode"] = config["NewVersionCode"],
});

app.MapPost("/coupon", () =>
{
    var coupo = new JsonArray();
    if (!string.IsNullOrEmpty(config["CouponPrice"]))
    {
        coupo.Add(new JsonObject { ["price"] = config["CouponPrice"] });
    }
    return new JsonObject { ["coupo"] = coupo };
});

// 举报和意见反馈逐行存进 advice.jsonl
app.MapPost("/advice", (JsonObject body) =>
{
    lock (data)
    {
        File.AppendAllText(Path.Combine(data, "advice.jsonl"), body.ToJsonString() + "\n");
    }
    return new JsonObject { ["status"] = "0", ["message"] = "举报成功" };
});

app.MapPost("/upload", async (HttpRequest request) =>
{
    var file = (await request.ReadFormAsync()).Files["file"];
    if (file == null)
    {
        return Results.BadRequest();
    }
    var name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
    using (var stream = File.Create(Path.Combine(uploads, name)))
    {
        await file.CopyToAsync(stream);
    }
    return Results.Json(new JsonObject { ["status"] = "0", ["url"] = $"{request.Scheme}://{request.Host}/uploads/{name}" });
});

Account.Map(app);
Chat.Map(app);
Ads.Map(app);

app.Run();
