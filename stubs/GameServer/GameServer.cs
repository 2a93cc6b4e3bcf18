// Stands in for the game's remote config host and its ranking server (Def.get_net_url()), which
// are not reachable here. A plain stand-in: an HTTP server on loopback. GET of any path ending in
// "config.json" answers the config file kept beside this file (read at each request); a form POST
// to "/mgo" answers the rank API (pg=rank_bestscore, pg=rank_realnumber) from ranks kept in a JSON
// file (read at the start, written when a score arrives; a missing or empty file means no ranks).
// The request carries no country: an entry gets the region of the machine that runs the server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
    private class RankEntry
    {
        public string nickname;
        public decimal point;
        public long order;
        public string country;
    }

    public string base_url;

    private HttpListener listener_;
    private Thread thread_;
    private string config_path_;
    public string ranks_path;
    private Dictionary<string, RankEntry> ranks_ = new Dictionary<string, RankEntry>();
    private static readonly JsonSerializerOptions json_options_ = new JsonSerializerOptions { IncludeFields = true };

    public static GameServer start(string _config_path, string _ranks_path, int _port = 0)
    {
        GameServer server = new GameServer();
        server.config_path_ = Path.GetFullPath(_config_path);
        server.ranks_path = Path.GetFullPath(_ranks_path);
        string saved = File.Exists(server.ranks_path) ? File.ReadAllText(server.ranks_path) : string.Empty;
        if (0 < saved.Trim().Length)
            server.ranks_ = JsonSerializer.Deserialize<Dictionary<string, RankEntry>>(saved, json_options_);
        // HttpListener cannot bind port 0, so a free loopback port is taken from a TcpListener.
        if (0 == _port)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        server.base_url = "http://127.0.0.1:" + _port;
        server.listener_ = new HttpListener();
        server.listener_.Prefixes.Add(server.base_url + "/");
        server.listener_.Start();
        server.thread_ = new Thread(server.serve) { IsBackground = true, Name = "GameServer" };
        server.thread_.Start();
        return server;
    }

    public void stop()
    {
        try { listener_.Close(); } catch (Exception) { }
        thread_.Join(2000);
    }

    private void serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener_.GetContext(); }
            catch (Exception) { return; }
            try { handle(ctx); }
            catch (Exception e) { Console.WriteLine("[GameServer] error: " + e.Message); try { ctx.Response.StatusCode = 500; } catch (Exception) { } }
            try { ctx.Response.Close(); } catch (Exception) { }
        }
    }

    private void handle(HttpListenerContext _ctx)
    {
        string path = _ctx.Request.Url.AbsolutePath;
        if ("GET" == _ctx.Request.HttpMethod && path.EndsWith("config.json") && File.Exists(config_path_))
        {
            write(_ctx, File.ReadAllBytes(config_path_));
        }
        else if ("POST" == _ctx.Request.HttpMethod && path.EndsWith("/mgo"))
        {
            string body;
            using (StreamReader reader = new StreamReader(_ctx.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                fields[WebUtility.UrlDecode(kv[0])] = 2 == kv.Length ? WebUtility.UrlDecode(kv[1]) : string.Empty;
            }
            write(_ctx, JsonSerializer.SerializeToUtf8Bytes(answer_rank_api(fields)));
        }
        else
        {
            _ctx.Response.StatusCode = 404;
        }
    }

    private Dictionary<string, object> answer_rank_api(Dictionary<string, string> _fields)
    {
        Func<string, string> field = (string _key) => _fields.TryGetValue(_key, out string v) ? v : string.Empty;
        // Points are sent as text so "123.45" prints as given (a decimal keeps its digits).
        Func<decimal, string> point_text = (decimal _point) => _point.ToString(CultureInfo.InvariantCulture);
        string pg = field("pg"), gsn = field("gsn");
        decimal point;
        int number;

        lock (ranks_)
        {
            if ("rank_bestscore" == pg &&
                decimal.TryParse(field("point"), NumberStyles.Float, CultureInfo.InvariantCulture, out point))
            {
                RankEntry entry;
                if (false == ranks_.TryGetValue(gsn, out entry))
                    ranks_.Add(gsn, entry = new RankEntry { point = point, order = ranks_.Count });
                else if (entry.point < point)
                    entry.point = point;
                entry.nickname = field("nickname");
                entry.country = RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLowerInvariant();
                File.WriteAllText(ranks_path, JsonSerializer.Serialize(ranks_, json_options_));
                return new Dictionary<string, object> { { "result", "success" } };
            }
            else if ("rank_realnumber" == pg)
            {
                int.TryParse(field("number"), out number);
                // Best point first; an equal point keeps the order of first arrival.
                List<KeyValuePair<string, RankEntry>> sorted = ranks_.OrderByDescending(kv => kv.Value.point)
                    .ThenBy(kv => kv.Value.order).ToList();
                int mine = sorted.FindIndex(kv => kv.Key == gsn);
                List<object> top = new List<object>();
                for (int i = 0; i < Math.Min(number, sorted.Count); i++)
                {
                    top.Add(new Dictionary<string, object> { { "rank", i + 1 }, { "nickname", sorted[i].Value.nickname },
                        { "accPoint", point_text(sorted[i].Value.point) }, { "country", sorted[i].Value.country } });
                }
                Dictionary<string, object> data = new Dictionary<string, object> { { "rank", mine + 1 },
                    { "accPoint", mine < 0 ? "0" : point_text(sorted[mine].Value.point) }, { "top", top } };
                return new Dictionary<string, object> { { "result", "success" }, { "data", data } };
            }
        }
        return new Dictionary<string, object> { { "result", "fail" } };
    }

    private static void write(HttpListenerContext _ctx, byte[] _body)
    {
        _ctx.Response.StatusCode = 200;
        _ctx.Response.ContentType = "application/json; charset=utf-8";
        _ctx.Response.ContentLength64 = _body.Length;
        _ctx.Response.OutputStream.Write(_body, 0, _body.Length);
    }
}
