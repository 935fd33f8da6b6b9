// Stand-in for the game's activation server (the page ActivityCodeBox posts to, /ygys/activate): it takes the
// form fields c (code) and u (device id) and answers {"errno":0,"data":{"type","num","memo"}} for a code in
// codes.txt (lines "code,type,num,memo"; type 1 unlocks levels 5-8, type 2 gives num coins), or errno 1 with an
// errmsg for an unknown code. A code used again is refused by the game itself, which remembers it.
// Usage: dotnet run --project stubs/ActivationServer PORT
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

int port = int.Parse(args[0]);
Dictionary<string, string[]> codes = new Dictionary<string, string[]>();
foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "codes.txt")))
{
    string[] f = line.Split(',', 4);
    if (f.Length == 4)
    {
        codes[f[0].Trim()] = f;
    }
}
HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
while (true)
{
    HttpListenerContext ctx = listener.GetContext();
    HttpListenerRequest req = ctx.Request;
    object answer;
    if (req.HttpMethod != "POST" || req.Url.AbsolutePath != "/ygys/activate")
    {
        ctx.Response.StatusCode = 404;
        ctx.Response.Close();
        continue;
    }
    string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
    NameValueCollection form = HttpUtility.ParseQueryString(body);
    string code = (form["c"] ?? "").Trim();
    string device = form["u"] ?? "";
    if (!codes.TryGetValue(code, out string[] row))
    {
        answer = new { errno = 1, errmsg = "激活码无效" };
    }
    else
    {
        answer = new { errno = 0, data = new { type = int.Parse(row[1]), num = int.Parse(row[2]), memo = row[3].Trim() } };
    }
    string json = JsonSerializer.Serialize(answer);
    Console.WriteLine("activate c=" + code + " u=" + device + " -> " + json);
    byte[] bytes = Encoding.UTF8.GetBytes(json);
    ctx.Response.ContentType = "application/json; charset=utf-8";
    ctx.Response.ContentLength64 = bytes.Length;
    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
    ctx.Response.Close();
}
