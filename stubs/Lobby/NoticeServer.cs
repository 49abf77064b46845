// Stand-in for the lobby's web server: at the address it is started on, it serves the info of the
// players the host gave it to a GET with ?uid= as {"result":"ok","body":{"bagMoney","bankMoney",
// "level","vipLevel"}} ({"result":"unknown player"} for another uid), and the notices the host gave
// it as {"result":"ok","body":[{"title","time","url"}...]} to any other GET.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

public class NoticeServer
{
    public class Notice
    {
        public string title, time, url;
    }

    public class Player
    {
        public string bagMoney, bankMoney;
        public int level, vipLevel;
    }

    public readonly List<Notice> notices = new List<Notice>();
    /// <summary>The players' info by uid.</summary>
    public readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    private readonly HttpListener listener = new HttpListener();

    /// <summary>Serves at the prefix, e.g. "http://127.0.0.1:8765/", until Stop.</summary>
    public NoticeServer(string prefix)
    {
        listener.Prefixes.Add(prefix);
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Serve(System.IAsyncResult ar)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(ar);
            listener.BeginGetContext(Serve, null);
        }
        catch (System.ObjectDisposedException)
        {
            return;
        }
        catch (HttpListenerException)
        {
            return;
        }
        string body;
        string uid = context.Request.QueryString["uid"];
        Player player;
        if (uid != null)
            lock (players)
                body = players.TryGetValue(uid, out player) ? JsonConvert.SerializeObject(new { result = "ok", body = player })
                    : JsonConvert.SerializeObject(new { result = "unknown player " + uid });
        else
            lock (notices)
                body = JsonConvert.SerializeObject(new { result = "ok", body = notices.ToList() });
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
