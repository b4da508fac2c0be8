// Stand-in of the partner's (Welteza's) HTTP server, which can't be had: it answers the game's register, auth, score,
// missions, start and rewards requests (dk.Taltalio.WeltezaServers) from its own store, on this machine's loopback.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WeltezaServer
{
    /// <summary>
    /// Listens at the address and port of the game's serverConfig.xml, on the paths it names. Players, used captchas,
    /// scores and started missions are kept in store.json in the store folder; the offered missions come from the
    /// missions file. A signed request (Auth-Signature, HMAC-SHA1 keyed with the player's token) must carry the
    /// signature of what it sends; GET /admin/done?mission_id=ID[&amp;player_id=P] marks a started mission completed.
    /// GET /ping answers "pong".
    /// </summary>
    public class PartnerServer
    {
        #region Settings

        private readonly Dictionary<string, string> config = new Dictionary<string, string>();
        private readonly string storeFile;
        private readonly JArray missions;
        private TcpListener listener;
        private Thread thread;

        /// <summary>The config's IP and HTTPPort.</summary>
        public string Endpoint { get { return "http://" + config["IP"] + ":" + config["HTTPPort"]; } }

        public PartnerServer(string configFile, string storeDir, string missionsFile)
        {
            foreach (XElement e in XDocument.Load(configFile).Root.Elements())
            {
                config[e.Name.LocalName] = e.Value.Trim();
            }
            Directory.CreateDirectory(storeDir);
            storeFile = Path.Combine(storeDir, "store.json");
            missions = JArray.Parse(File.ReadAllText(missionsFile));
        }

        #endregion

        #region Store

        private class Player
        {
            public string Email;
            public bool Contact;
            public string Country;
            public string Token;
            public DateTime Expires;
            public float Level, Coins, Reputation;
            /// <summary>Mission id to STARTED or COMPLETED.</summary>
            public Dictionary<string, string> Missions = new Dictionary<string, string>();
        }

        private class Store
        {
            public Dictionary<string, Player> Players = new Dictionary<string, Player>();
            public List<string> UsedCaptchas = new List<string>();
        }

        private Store store;

        private void Save()
        {
            File.WriteAllText(storeFile, JsonConvert.SerializeObject(store, Formatting.Indented));
        }

        #endregion

        #region Listening

        /// <summary>Starts listening on a background thread.</summary>
        public void Start()
        {
            store = File.Exists(storeFile) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(storeFile)) : new Store();
            listener = new TcpListener(IPAddress.Parse(config["IP"]), int.Parse(config["HTTPPort"], CultureInfo.InvariantCulture));
            listener.Start();
            thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                using (client)
                {
                    try
                    {
                        Serve(client.GetStream());
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        /// <summary>Reads one request (request line, headers, a Content-Length body) and writes the answer.</summary>
        private void Serve(NetworkStream stream)
        {
            string requestLine = ReadLine(stream);
            if (string.IsNullOrEmpty(requestLine))
            {
                return;
            }
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (string line = ReadLine(stream); !string.IsNullOrEmpty(line); line = ReadLine(stream))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            byte[] body = new byte[0];
            string length;
            if (headers.TryGetValue("Content-Length", out length))
            {
                body = new byte[int.Parse(length, CultureInfo.InvariantCulture)];
                for (int read = 0; read < body.Length;)
                {
                    int n = stream.Read(body, read, body.Length - read);
                    if (n <= 0) break;
                    read += n;
                }
            }

            string[] parts = requestLine.Split(' ');
            string target = parts.Length > 1 ? parts[1] : "/";
            // As the proxy of a run whose setting sends outside addresses here: the path of an absolute URL is served,
            // a tunnel (CONNECT) is refused.
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                target = new Uri(target).PathAndQuery;
            }
            int question = target.IndexOf('?');
            string path = question < 0 ? target : target.Substring(0, question);
            string query = question < 0 ? "" : target.Substring(question + 1);
            string signature;
            headers.TryGetValue("Auth-Signature", out signature);

            Reply reply;
            lock (this)
            {
                reply = Answer(parts[0], path, query, body, signature);
            }
            Console.WriteLine(parts[0] + " " + path + " -> " + reply.Status);
            byte[] content = Encoding.UTF8.GetBytes(reply.Text);
            if (reply.Bytes != null) content = reply.Bytes;
            string head = "HTTP/1.1 " + reply.Status + "\r\nContent-Type: " + reply.ContentType + "\r\nContent-Length: "
                + content.Length + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(content, 0, content.Length);
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r') sb.Append((char)b);
            }
            return sb.ToString();
        }

        #endregion

        #region Answers

        private class Reply
        {
            public string Status = "200 OK";
            public string ContentType = "application/json";
            public string Text = "";
            public byte[] Bytes;
        }

        private static Reply Error(string status, string message)
        {
            return new Reply { Status = status, ContentType = "text/plain", Text = message };
        }

        private static Reply Json(object o)
        {
            return new Reply { Text = JsonConvert.SerializeObject(o) };
        }

        private Reply Answer(string method, string path, string query, byte[] body, string signature)
        {
            if (path == config["Register"] && method == "POST") return Register(body, signature);
            if (path == config["Auth"] && method == "POST") return Auth(body);
            if (path == config["Score"] && method == "POST") return Score(body, signature);
            if (path == config["Missions"] && method == "GET") return Missions(query, signature);
            if (path == config["Start"] && method == "GET") return StartMission(query);
            if (path == config["Rewards"] && method == "GET") return Rewards(query, signature);
            if (method == "CONNECT") return Error("403 Forbidden", "no tunnels here");
            if (path == "/admin/done") return Done(HttpUtility.ParseQueryString(query));
            if (path == "/ping") return new Reply { ContentType = "text/plain", Text = "pong" };
            if (path.StartsWith("/logos/")) return new Reply { ContentType = "image/png", Bytes = Logo };
            return Error("404 Not Found", "no such path: " + path);
        }

        /// <summary>A new player, or with a signature (signed with the player's token) new details for one.</summary>
        private Reply Register(byte[] body, string signature)
        {
            var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
            foreach (string field in new[] { "player_id", "email", "contact_preference", "country_code", "captcha" })
            {
                if (string.IsNullOrEmpty(form[field])) return Error("400 Bad Request", "missing " + field);
            }
            if (!Regex.IsMatch(form["email"], @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return Error("400 Bad Request", "bad email");
            Player player;
            bool known = store.Players.TryGetValue(form["player_id"], out player);
            if (signature != null ? Signed(form["player_id"], body, signature) == null : known) return Error("401 Unauthorized", "already registered");
            Reply refused = UseCaptcha(form["captcha"]);
            if (refused != null) return refused;
            if (!known)
            {
                player = new Player();
                store.Players[form["player_id"]] = player;
            }
            player.Email = form["email"];
            player.Contact = form["contact_preference"] == "True";
            player.Country = form["country_code"];
            return NewToken(player);
        }

        private Reply Auth(byte[] body)
        {
            var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
            Player player;
            if (form["player_id"] == null || !store.Players.TryGetValue(form["player_id"], out player)) return Error("401 Unauthorized", "unknown player");
            Reply refused = UseCaptcha(form["captcha"]);
            return refused ?? NewToken(player);
        }

        /// <summary>A captcha answer counts once, as reCAPTCHA's do; an empty or used one is refused.</summary>
        private Reply UseCaptcha(string captcha)
        {
            if (string.IsNullOrEmpty(captcha) || store.UsedCaptchas.Contains(captcha)) return Error("403 Forbidden", "captcha refused");
            store.UsedCaptchas.Add(captcha);
            return null;
        }

        private Reply NewToken(Player player)
        {
            player.Token = Guid.NewGuid().ToString("N");
            player.Expires = DateTime.Now.AddDays(1);
            Save();
            return Json(new { token = player.Token, expires = player.Expires.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) });
        }

        private Reply Score(byte[] body, string signature)
        {
            var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
            Player player = Signed(form["player_id"], body, signature);
            if (player == null) return Error("401 Unauthorized", "bad signature");
            float.TryParse(form["current_level"], NumberStyles.Float, CultureInfo.InvariantCulture, out player.Level);
            float.TryParse(form["total_coins"], NumberStyles.Float, CultureInfo.InvariantCulture, out player.Coins);
            float.TryParse(form["level_reputation"], NumberStyles.Float, CultureInfo.InvariantCulture, out player.Reputation);
            Save();
            return Json(new { available_missions = Offers(player).Any() });
        }

        /// <summary>The missions of the missions file that have not expired, fit the player's level and are not started.</summary>
        private IEnumerable<JObject> Offers(Player player)
        {
            return missions.Cast<JObject>().Where(m => !player.Missions.ContainsKey((string)m["mission_id"])
                && (float)m["min_level"] <= player.Level
                && DateTime.Parse((string)m["expires"], CultureInfo.InvariantCulture) > DateTime.Now);
        }

        private Reply Missions(string query, string signature)
        {
            var form = HttpUtility.ParseQueryString(query);
            Player player = Signed(form["player_id"], Encoding.UTF8.GetBytes(Uri.UnescapeDataString(query)), signature);
            if (player == null) return Error("401 Unauthorized", "bad signature");
            List<object> offers = new List<object>();
            foreach (JObject m in Offers(player))
            {
                offers.Add(new
                {
                    mission_id = (string)m["mission_id"],
                    title = (string)m["title"],
                    logo_url = Endpoint + (string)m["logo"],
                    description = (string)m["description"],
                    expires = (string)m["expires"],
                    reward = m["reward"]
                });
            }
            return Json(new { missions = offers });
        }

        /// <summary>The page the game opens in the browser; the signature is the query's last field, over what precedes it.</summary>
        private Reply StartMission(string query)
        {
            int at = query.IndexOf("&Auth-Signature=", StringComparison.Ordinal);
            if (at < 0) return Error("401 Unauthorized", "no signature");
            var form = HttpUtility.ParseQueryString(query);
            Player player = Signed(form["player_id"], Encoding.UTF8.GetBytes(Uri.UnescapeDataString(query.Substring(0, at))), form["Auth-Signature"]);
            if (player == null) return Error("401 Unauthorized", "bad signature");
            string id = form["mission_id"];
            if (!missions.Any(m => (string)m["mission_id"] == id)) return Error("404 Not Found", "no such mission");
            if (!player.Missions.ContainsKey(id)) player.Missions[id] = "STARTED";
            Save();
            return new Reply { ContentType = "text/html", Text = "<html><body>Mission " + id + " started</body></html>" };
        }

        private Reply Rewards(string query, string signature)
        {
            var form = HttpUtility.ParseQueryString(query);
            Player player = Signed(form["player_id"], Encoding.UTF8.GetBytes(Uri.UnescapeDataString(query)), signature);
            if (player == null) return Error("401 Unauthorized", "bad signature");
            List<object> rewards = new List<object>();
            foreach (string id in (form["mission_ids"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string status;
                if (player.Missions.TryGetValue(id, out status)) rewards.Add(new { mission_id = id, status = status });
            }
            return Json(new { rewards = rewards });
        }

        private Reply Done(System.Collections.Specialized.NameValueCollection form)
        {
            int count = 0;
            foreach (KeyValuePair<string, Player> p in store.Players)
            {
                if ((form["player_id"] == null || form["player_id"] == p.Key) && p.Value.Missions.ContainsKey(form["mission_id"] ?? ""))
                {
                    p.Value.Missions[form["mission_id"]] = "COMPLETED";
                    count++;
                }
            }
            Save();
            return new Reply { ContentType = "text/plain", Text = "completed for " + count + " player(s)\n" };
        }

        #endregion

        #region Signatures

        /// <summary>The player, when the signature is that of the data with the player's unexpired token; else null.</summary>
        private Player Signed(string playerID, byte[] data, string signature)
        {
            Player player;
            if (playerID == null || !store.Players.TryGetValue(playerID, out player) || player.Token == null) return null;
            return player.Expires > DateTime.Now && signature == Sign(player.Token, data) ? player : null;
        }

        /// <summary>As the game signs (config AuthAlgorithm HMACSHA1): Base64 of the HMAC-SHA1 of the data, keyed with the UTF-8 key.</summary>
        public static string Sign(string key, byte[] data)
        {
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(data));
            }
        }

        #endregion

        /// <summary>A 1x1 PNG, the logo of every mission.</summary>
        private static readonly byte[] Logo = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
    }
}
