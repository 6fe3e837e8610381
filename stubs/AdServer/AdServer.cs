// Stand-in for the game's ad-settings server, on this machine at the address that the AD_SERVER
// setting names: it answers the ad-info GET with the ad info that its JSON file holds for the app
// id, takes the heartbeat GET and the ad-log POST, and prints what it receives.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public static class AdServer
{
    public static void Main(string[] args)
    {
        string file = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "adinfo.json");
        Start(Environment.GetEnvironmentVariable("AD_SERVER") ?? "http://localhost:8089", file);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string address, string file)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(address.TrimEnd('/') + "/");
        listener.Start();
        Console.WriteLine("ad-settings server on " + address + ", ad info from " + file);
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try { Answer(listener.GetContext(), file); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { return; }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, string file)
    {
        var request = context.Request;
        string uuid = request.QueryString["uuid"], answer = "ok";
        switch (request.Url.AbsolutePath)
        {
            case "/adinfo":
                string appid = request.QueryString["appid"];
                JsonNode info = JsonNode.Parse(File.ReadAllText(file))[appid];
                Console.WriteLine("ad info asked by " + uuid + " for " + appid);
                answer = new JsonObject
                {
                    ["status"] = info == null ? 1 : 0,
                    ["data"] = info?.DeepClone(),
                    ["msg"] = info == null ? "unknown app " + appid : "ok",
                }.ToJsonString();
                break;
            case "/active":
                Console.WriteLine("heartbeat from " + uuid);
                break;
            case "/adlog":
                using (var reader = new StreamReader(request.InputStream))
                    Console.WriteLine("ad log: " + WebUtility.UrlDecode(reader.ReadToEnd()));
                break;
            default:
                context.Response.StatusCode = 404;
                answer = "not found";
                break;
        }
        byte[] body = Encoding.UTF8.GetBytes(answer);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
