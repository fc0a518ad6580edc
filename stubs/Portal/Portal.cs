// Stands in for the game's portal server: phone login, team registration and email login, on this machine, with the accounts in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class Portal
{
    public const string Prefix = "http://127.0.0.1:18080/";
    // phone, email, password
    static readonly List<string[]> accounts = new List<string[]>();

    public static void Main()
    {
        Start();
        Console.WriteLine("portal stand-in listening on " + Prefix);
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Start()
    {
        foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "accounts.txt")))
            accounts.Add(line.Split(' '));
        var listener = new HttpListener();
        listener.Prefixes.Add(Prefix);
        listener.Start();
        new Thread(() =>
        {
            while (true)
                Answer(listener.GetContext());
        }) { IsBackground = true }.Start();
    }

    static void Answer(HttpListenerContext context)
    {
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        object answer = Answer(context.Request.Url.AbsolutePath, body);
        if (answer == null)
        {
            context.Response.StatusCode = 404;
            answer = new { msg = "not found" };
        }
        byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    static object Answer(string path, string body)
    {
        switch (path)
        {
            case "/portal/api/dangerous/info/login":
                var form = HttpUtility.ParseQueryString(body);
                var byPhone = accounts.Find(a => a[0] == form["phone"]);
                return new { msg = byPhone == null ? "手机号不存在" : byPhone[2] == form["password"] ? "1" : "密码错误" };
            case "/portal/api/register":
                var registration = JsonDocument.Parse(body).RootElement;
                string email = registration.GetProperty("email").GetString();
                if (accounts.Exists(a => a[1] == email))
                    return new { msg = "该邮箱已注册" };
                accounts.Add(new[] { "", email, registration.GetProperty("password").GetString() });
                return new { msg = "注册成功" };
            case "/portal/api/login":
                var login = JsonDocument.Parse(body).RootElement;
                string loginEmail = login.GetProperty("email").GetString(), password = login.GetProperty("password").GetString();
                if (accounts.Exists(a => a[1] == loginEmail && a[2] == password))
                    return new { msg = "success", token = Guid.NewGuid().ToString("N") };
                return new { msg = "邮箱或密码错误" };
            default:
                return null;
        }
    }
}
