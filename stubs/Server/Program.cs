// Replacement of the game's web server (api/mohuan) and of the time server it asks:
// an HttpListener on 127.0.0.1 keeping its records in memory and doing the real work for
// NetworkMgr's and NetworkTime's calls.
// Run: dotnet run --project stubs/Server -- [port=5080] [secretKey=""] [prizeName]
// The secret key must be the client's NetworkMgr.SecretKey. A line `days N` on its input moves its
// clock (and the time server's answer) N days on, so this week's points become last week's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace StubServer
{
    public class GameServer
    {
        // The server's clock; a test may move it to another week.
        public Func<DateTimeOffset> Clock = () => DateTimeOffset.UtcNow;

        // A small PNG (4 x 4, orange) served as the prize image.
        static readonly byte[] prizeImage = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEUlEQVR4nGP4f0ABjhiI4wAAGLEd8bIiTekAAAAASUVORK5CYII=");
        static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            IncludeFields = true
        };

        class User
        {
            public int id;
            public string userid;
            public string name = "";
            public string channel = "";
            public string phone;
            public string address;
            public int coin;
            public int point;
        }

        // One row of a leaderboard, as RankResponse's RankList reads it.
        class RankRow
        {
            public int id;
            public string userid;
            public string name;
            public string channel;
            public int point;
            public int coin;
            public int week_point;
        }

        readonly string secretKey;
        readonly string prizeName;
        readonly object gate = new object();
        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        // Monday of a week (China time) -> userid -> points gained that week.
        readonly Dictionary<string, Dictionary<string, int>> weeks = new Dictionary<string, Dictionary<string, int>>();
        HttpListener listener;

        public GameServer(string secretKey, string prizeName)
        {
            this.secretKey = secretKey ?? "";
            this.prizeName = prizeName;
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        async Task Serve()
        {
            HttpListener serving = listener;
            while (serving.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await serving.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            int status = 200;
            string contentType = "application/json; charset=utf-8";
            byte[] answer;
            try
            {
                lock (gate)
                {
                    answer = Answer(request.HttpMethod + " " + request.Url.AbsolutePath, body, request.Url.Authority, ref contentType);
                }
                if (answer == null)
                {
                    status = 404;
                    answer = Json(new { status = 0, msg = "not found" });
                }
            }
            catch (JsonException)
            {
                status = 400;
                answer = Json(new { status = 0, msg = "bad json" });
            }
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        byte[] Answer(string route, string body, string authority, ref string contentType)
        {
            DateTimeOffset now = Clock();
            switch (route)
            {
                case "POST /api/mohuan/userInfo":
                    return UserInfo(JsonDocument.Parse(body).RootElement, now);
                case "POST /api/mohuan/setCantact":
                    return SetContact(JsonDocument.Parse(body).RootElement);
                case "GET /api/mohuan/leaderboard":
                    return Json(new { status = 1, msg = "ok", userList = Board(WeekOf(now)) });
                case "GET /api/mohuan/lastWeek":
                    return Json(new { status = 1, msg = "ok", userList = Board(WeekOf(now.AddDays(-7))) });
                case "GET /api/mohuan/prize":
                    return Prize(now, authority);
                case "GET /prize.png":
                    contentType = "image/png";
                    return prizeImage;
                case "GET /cgi-bin/gts/time5a.pr":
                    contentType = "text/plain";
                    return Encoding.UTF8.GetBytes("0=" + now.ToUnixTimeMilliseconds());
            }
            return null;
        }

        // NetworkMgr.UserInfo: coin changes by `coin` (type 1 adds it, as SyncUserInfo sets type 1
        // for add; otherwise it is taken away, not below 0); point and this week's point grow by `point`.
        byte[] UserInfo(JsonElement info, DateTimeOffset now)
        {
            string userid = Text(info, "userid");
            if (!SecretOk(info, userid))
            {
                return Json(new { status = 0, msg = "bad secret", coin = 0, point = 0 });
            }
            User user = Find(userid);
            user.name = Text(info, "name") ?? user.name;
            user.channel = Text(info, "channel") ?? user.channel;
            int coin = Number(info, "coin");
            user.coin = Number(info, "type") == 1 ? user.coin + coin : Math.Max(0, user.coin - coin);
            int point = Number(info, "point");
            user.point += point;
            Dictionary<string, int> week;
            if (!weeks.TryGetValue(WeekOf(now), out week))
            {
                week = new Dictionary<string, int>();
                weeks[WeekOf(now)] = week;
            }
            int before;
            week.TryGetValue(userid, out before);
            week[userid] = before + point;
            return Json(new { status = 1, msg = "ok", coin = user.coin, point = user.point });
        }

        // NetworkMgr.RewardContent: the prize winner's phone and address.
        byte[] SetContact(JsonElement content)
        {
            string userid = Text(content, "userid");
            if (!SecretOk(content, userid))
            {
                return Json(new { status = 0, msg = "bad secret" });
            }
            User user = Find(userid);
            user.phone = Text(content, "phone");
            user.address = Text(content, "address");
            return Json(new { status = 1, msg = "ok" });
        }

        byte[] Prize(DateTimeOffset now, string authority)
        {
            List<RankRow> lastWeek = Board(WeekOf(now.AddDays(-7)));
            if (lastWeek.Count == 0)
            {
                return Json(new { status = 0, msg = "no winner last week", winner = "", name = prizeName, image = "" });
            }
            return Json(new { status = 1, msg = "ok", winner = lastWeek[0].name, name = prizeName, image = "http://" + authority + "/prize.png" });
        }

        // Users of that week, best first (the earlier user first on a tie), at most 100.
        List<RankRow> Board(string weekKey)
        {
            Dictionary<string, int> week;
            if (!weeks.TryGetValue(weekKey, out week))
            {
                return new List<RankRow>();
            }
            return week.OrderByDescending(p => p.Value).ThenBy(p => users[p.Key].id).Take(100)
                .Select(p => Row(users[p.Key], p.Value)).ToList();
        }

        static RankRow Row(User user, int weekPoint)
        {
            return new RankRow
            {
                id = user.id,
                userid = user.userid,
                name = user.name,
                channel = user.channel,
                point = user.point,
                coin = user.coin,
                week_point = weekPoint
            };
        }

        User Find(string userid)
        {
            User user;
            if (!users.TryGetValue(userid, out user))
            {
                user = new User { id = users.Count + 1, userid = userid };
                users[userid] = user;
            }
            return user;
        }

        // secret = MD5(key + userid + time), 32 lowercase hex digits, as NetUtil makes it.
        bool SecretOk(JsonElement message, string userid)
        {
            if (string.IsNullOrEmpty(userid))
            {
                return false;
            }
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(secretKey + userid + Number(message, "time")));
            return Convert.ToHexStringLower(hash) == Text(message, "secret");
        }

        // Monday of the week holding that moment, in China time (UTC+8), as the game's players see it.
        static string WeekOf(DateTimeOffset moment)
        {
            DateTime day = moment.ToOffset(TimeSpan.FromHours(8)).Date;
            return day.AddDays(-(((int)day.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
        }

        static string Text(JsonElement message, string field)
        {
            JsonElement value;
            return message.TryGetProperty(field, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        static int Number(JsonElement message, string field)
        {
            JsonElement value;
            int number;
            return message.TryGetProperty(field, out value) && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out number) ? number : 0;
        }

        static byte[] Json(object answer)
        {
            return JsonSerializer.SerializeToUtf8Bytes(answer, answer.GetType(), json);
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            string key = args.Length > 1 ? args[1] : "";
            string prize = args.Length > 2 ? args[2] : "限量版陀螺";
            GameServer server = new GameServer(key, prize);
            double days = 0;
            server.Clock = () => DateTimeOffset.UtcNow.AddDays(days);
            server.Start(port);
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 2 && words[0] == "days")
                    {
                        days += double.Parse(words[1]);
                        Console.WriteLine("clock " + server.Clock().ToString("u"));
                    }
                }
            }) { IsBackground = true }.Start();
            Console.WriteLine("Game server and time server on http://127.0.0.1:" + port + "/ (Ctrl+C stops)");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
        }
    }
}
