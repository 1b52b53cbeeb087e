// Stand-in for the game's server: the HTTP API that APIManager and SelriLixApiManager call.
// Listens on 127.0.0.1 and localhost at one port; a route is ROOT/<ROUTE>, where ROOT may end in
// "/api". API routes answer a ResultData-shaped JSON object
//   { "resultState": n, "encrypt": false, "data": "<json text>", "message": "", "bannMessage": "" }
// with the game's state codes (SUCCESS 100, FAIL 200, SERVER_DOWN 400, BANNED 500,
// NONE_MEMBER 1100, RE_CONNECT 1200). Fields come from the query string or a urlencoded body.
// Members, received letters, ranks, cloud saves, Google match keys and partner-game clicks are
// kept in memory; letters, bans, partner games and balance rows come from the Seed.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Requests are served one at a time on the single Loop thread, so all the in-memory tables are
    /// touched only by that thread. ClickCount, which other threads may call, is the one exception
    /// and takes the clicks lock.
    /// </summary>
    public sealed class ApiServer
    {
        const int SUCCESS = 100, FAIL = 200, SERVER_DOWN = 400, BANNED = 500, NONE_MEMBER = 1100, RE_CONNECT = 1200;
        /// <summary>
        /// Nickname length bounds in UTF-16 characters, inclusive. A Hangul syllable counts as one,
        /// so 2 to 8 syllables or letters pass.
        /// </summary>
        const int NICK_MIN = 2, NICK_MAX = 8;
        /// <summary>
        /// Rows per rank reply. Boss ranks page through results with it, while travel and stage
        /// ranks only ever return the first page.
        /// </summary>
        const int PAGE_SIZE = 100;
        const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        // 1x1 PNG served for every partner-game icon.
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// <summary>
        /// idx is the creation order starting at 1. loginKey is the current session key, and
        /// oldKeys holds every key it replaced, so Session can tell a superseded key from an
        /// unknown one. cloud stays null until the first CLOUD/SAVE.
        /// </summary>
        sealed class Member
        {
            public int idx, provider, store;
            public string game_id, token, loginKey, game_code, nick, platform, nation, push_key;
            public List<string> oldKeys = new List<string>();
            public JObject cloud;
        }

        sealed class Score
        {
            public string nick;
            public long score;
        }

        /// <summary>
        /// googleId starts empty and is filled only when the web login page is submitted with an
        /// id. Until then, GOOGLE/MATCH_CHECK answers NOT_MATCH.
        /// </summary>
        sealed class Match
        {
            public int idx;
            public string matchKey, googleId = "", registDate, matchDate = "";
        }

        readonly Seed seed;
        readonly HttpListener listener = new HttpListener();
        Thread thread;

        readonly List<Member> members = new List<Member>();
        /// <summary>
        /// Maps a request's game id to the letter idx values already taken, so Letters hides them
        /// for that id only.
        /// </summary>
        readonly Dictionary<string, HashSet<int>> received = new Dictionary<string, HashSet<int>>();
        readonly Dictionary<string, Score> travelRank = new Dictionary<string, Score>();
        /// <summary>
        /// Keyed by stage number, then by game id. Inner tables are created on first use by Table.
        /// </summary>
        readonly Dictionary<int, Dictionary<string, Score>> stageRank = new Dictionary<int, Dictionary<string, Score>>();
        /// <summary>
        /// Keyed by the DayIdx of the day the time attack ran, then by game id.
        /// </summary>
        readonly Dictionary<int, Dictionary<string, Score>> timeAttackRank = new Dictionary<int, Dictionary<string, Score>>();
        readonly Dictionary<string, Score> bossRushRank = new Dictionary<string, Score>();
        readonly Dictionary<string, Match> matches = new Dictionary<string, Match>();
        /// <summary>
        /// Written by the request thread in GameClick and read by ClickCount from other threads, so
        /// both access it under lock.
        /// </summary>
        readonly Dictionary<string, int> clicks = new Dictionary<string, int>();

        public ApiServer(int port, Seed seed)
        {
            this.seed = seed;
            // Both host names are registered so a client using either one reaches the same
            // listener on the same port.
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
        }

        public void Start()
        {
            listener.Start();
            // A background thread does not keep the process alive, so the program can exit without
            // calling Stop.
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer.Api" };
            thread.Start();
        }

        public void Stop()
        {
            // Stopping the listener makes the blocked GetContext in Loop throw. That ends the
            // loop, so the Join below returns.
            listener.Stop();
            listener.Close();
            if (thread != null) thread.Join();
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // listener stopped
                }
                // Each request is handled inline before the next GetContext, so a slow handler
                // delays every later request.
                Handle(ctx);
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            int status = 200;
            string type;
            byte[] body;
            try
            {
                // For example, "/api/MEMBER/SYNC/" becomes "MEMBER/SYNC". Only one leading "api/"
                // is removed, and route names match case-sensitively.
                string route = ctx.Request.Url.AbsolutePath.Trim('/');
                if (route.StartsWith("api/", StringComparison.Ordinal)) route = route.Substring(4);

                // Any path under Icon/ gets the same blank PNG, whatever file it names, and is
                // served even while the seed marks the server down.
                if (route.StartsWith("Icon/", StringComparison.Ordinal))
                {
                    type = "image/png";
                    body = BlankPng;
                }
                else
                {
                    string text;
                    (status, type, text) = Route(route, ReadFields(ctx.Request));
                    body = Encoding.UTF8.GetBytes(text);
                }
            }
            catch (Exception e)
            {
                // Any exception from reading fields or from a handler becomes a 500 with the
                // exception message as plain text, not a ResultData reply. For example, a missing
                // idx makes int.Parse throw.
                status = 500;
                type = "text/plain; charset=utf-8";
                body = Encoding.UTF8.GetBytes(e.Message);
            }

            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static NameValueCollection ReadFields(HttpListenerRequest req)
        {
            // Query fields are read first. Body fields with the same name are added to them, so
            // f[name] then returns both values joined with a comma.
            NameValueCollection f = HttpUtility.ParseQueryString(req.Url.Query);
            if (req.HasEntityBody)
            {
                // The body is read as UTF-8 and parsed as urlencoded, whatever Content-Type the
                // request declares.
                using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
                {
                    f.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
                }
            }
            return f;
        }

        (int, string, string) Route(string route, NameValueCollection f)
        {
            const string TEXT = "text/plain; charset=utf-8", HTML = "text/html; charset=utf-8", JSON = "application/json; charset=utf-8";

            // These four routes answer even while the server is marked down. They reply with plain
            // text or HTML rather than a ResultData object.
            switch (route)
            {
                case "REVIEW": return (200, TEXT, "Review page of the " + f["market"] + " store");
                case "GOOGLE/LOGIN": return (200, HTML, GoogleLogin(f));
                case "SELRILIX/LIST": return (200, TEXT, GameList());
                case "SELRILIX/CLICK": return (200, TEXT, GameClick(f));
            }

            // Any non-null ServerDown text, even an empty one, blocks every later route. This
            // includes unknown routes, which then get SERVER_DOWN instead of 404.
            if (seed.ServerDown != null) return (200, JSON, Reply(SERVER_DOWN, null, seed.ServerDown));

            string reply;
            switch (route)
            {
                case "MEMBER/REGIST": reply = Regist(f); break;
                case "MEMBER/JOIN_AUTH": reply = JoinAuth(f); break;
                case "MEMBER/SYNC": reply = Sync(f); break;
                case "MEMBER/NICK_CHECK": reply = NickCheck(f); break;
                case "MEMBER/NICK_UPDATE": reply = NickUpdate(f); break;
                case "PING": reply = Ping(f); break;
                case "TIME": reply = Reply(SUCCESS, new { time = DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture) }); break;
                case "CLOUD/SAVE": reply = CloudSave(f); break;
                case "GOOGLE/MATCH": reply = GoogleMatch(); break;
                case "GOOGLE/MATCH_CHECK": reply = GoogleMatchCheck(f); break;
                // The letter routes take game_id straight from the request and do not check a
                // login key.
                case "LETTER/COUNT": reply = Reply(SUCCESS, new { count = Letters(f["game_id"]).Count() }); break;
                case "LETTER/LIST": reply = Reply(SUCCESS, new { List = Letters(f["game_id"]).ToList() }); break;
                case "LETTER/RECEIVE": reply = LetterReceive(f); break;
                case "RANK/TRAVEL": reply = Rank(travelRank, f); break;
                // stage must parse as an int. If it is missing, int.Parse throws and the reply
                // becomes a 500.
                case "RANK/STAGE": reply = Rank(Table(stageRank, int.Parse(f["stage"])), f); break;
                case "TIMEATTACK/INFO": reply = TimeAttackInfo(f); break;
                // week_day is compared with today's DayOfWeek, where Sunday is 0 and Saturday is
                // 6. Any other value answers FAIL with FINISHED.
                case "TIMEATTACK/CONFIRM": reply = int.Parse(f["week_day"]) == (int)DateTime.Now.DayOfWeek ? Reply(SUCCESS) : Reply(FAIL, null, "FINISHED"); break;
                case "TIMEATTACK/RANK": reply = BossRank(Table(timeAttackRank, int.Parse(f["rank_idx"])), f); break;
                case "TIMEATTACK/REGIST": reply = TimeAttackRegist(f); break;
                case "BOSSRUSH/RANK": reply = BossRank(bossRushRank, f); break;
                // Unlike TIMEATTACK/REGIST, boss rush registration has no day check. The player's
                // best score is kept across all time.
                case "BOSSRUSH/REGIST": reply = BossRegist(bossRushRank, JObject.Parse(f["data"]), f["nick"]); break;
                case "BALANCE/LIST": reply = RowList(seed.Balance); break;
                case "BALANCE/DATA": reply = RowData(seed.Balance, f); break;
                case "SKILL/LIST": reply = RowList(seed.Skill); break;
                case "SKILL/DATA": reply = RowData(seed.Skill, f); break;
                case "WEAPON/LIST": reply = RowList(seed.Weapon); break;
                case "WEAPON/DATA": reply = RowData(seed.Weapon, f); break;
                default: return (404, TEXT, "NOT_FOUND");
            }
            return (200, JSON, reply);
        }

        /// <summary>data goes out as JSON text; a string is taken as JSON text already.</summary>
        static string Reply(int state, object data = null, string message = "", string bannMessage = "")
        {
            // A string is passed through unchanged, so the text {"a":1} and the object new { a = 1
            // } produce the same data field. null gives an empty string, so data is always a
            // string.
            string d = data == null ? "" : data as string ?? JsonConvert.SerializeObject(data);
            return JsonConvert.SerializeObject(new { resultState = state, encrypt = false, data = d, message, bannMessage });
        }

        static string Now()
        {
            return DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        #region Members
        JObject BanOf(Member m)
        {
            // A seed entry bans the member when any one of game_id, token or loginKey matches.
            // Same ignores missing seed fields and empty member values, so blanks never match.
            return seed.Banned.Find(b => Same(b["game_id"], m.game_id) || Same(b["token"], m.token) || Same(b["loginKey"], m.loginKey));
        }

        static bool Same(JToken t, string v)
        {
            return t != null && !string.IsNullOrEmpty(v) && (string)t == v;
        }

        /// <summary>
        /// The member holding the request's login key. A key replaced by a later login answers
        /// RE_CONNECT, an unknown key NONE_MEMBER and a banned member BANNED.
        /// </summary>
        Member Session(NameValueCollection f, out string error)
        {
            string key = f["login_key"];
            Member m = string.IsNullOrEmpty(key) ? null : members.Find(x => x.loginKey == key);
            error = null;
            if (m == null)
            {
                // A key found in any member's oldKeys was replaced by a later Regist, so the
                // caller gets RE_CONNECT. An empty key, or one never issued, gets NONE_MEMBER.
                bool replaced = !string.IsNullOrEmpty(key) && members.Exists(x => x.oldKeys.Contains(key));
                error = replaced ? Reply(RE_CONNECT, null, "다른 기기에서 접속하였습니다") : Reply(NONE_MEMBER, null, "NONE_MEMBER");
            }
            else if (BanOf(m) is JObject ban)
            {
                error = Reply(BANNED, null, "BANNED", (string)ban["message"]);
                m = null;
            }
            return m;
        }

        string NickError(string nick, Member self)
        {
            // Only Latin letters, Hangul syllables, Hangul compatibility jamo, underscore and
            // hyphen pass. Digits, spaces and a null nick give WRONG_FORMAT before any length
            // check.
            if (nick == null || !Regex.IsMatch(nick, "^[A-Za-z\uAC00-\uD7A3\u3131-\u318E_-]+$")) return "WRONG_FORMAT";
            // For example, "a" gives MIN_2 and a nine-letter name gives MAX_8.
            if (nick.Length < NICK_MIN) return "MIN_" + NICK_MIN;
            if (nick.Length > NICK_MAX) return "MAX_" + NICK_MAX;
            foreach (string w in seed.ForbiddenWords)
            {
                // A forbidden word matches anywhere in the nick, ignoring case. The first word
                // found is named in the error.
                if (nick.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0) return "NOT_WORD_" + w;
            }
            // self is excluded so a member keeping its own nick is not told USED. The comparison
            // ignores case, so "Abc" clashes with "abc".
            if (members.Exists(x => x != self && string.Equals(x.nick, nick, StringComparison.OrdinalIgnoreCase))) return "USED";
            return null;
        }

        /// <summary>
        /// Login: finds the member by provider token, game id or login key (or makes one), issues
        /// a new login key unless the request holds the current one, and takes the chosen nickname
        /// when it is valid and free.
        /// </summary>
        string Regist(NameValueCollection f)
        {
            // data must hold JSON, or the request fails with a 500. The member is looked up by
            // token first, then game_id, then loginKey, so a known provider token wins over the
            // other two.
            JObject d = JObject.Parse(f["data"]);
            string token = f["token"], gameId = (string)d["game_id"], key = (string)d["loginKey"], nick = f["nick"];

            Member m = null;
            if (!string.IsNullOrEmpty(token)) m = members.Find(x => x.token == token);
            if (m == null && !string.IsNullOrEmpty(gameId)) m = members.Find(x => x.game_id == gameId);
            if (m == null && !string.IsNullOrEmpty(key)) m = members.Find(x => x.loginKey == key);
            if (m == null)
            {
                // Members are never removed here, so Count + 1 gives each new member a distinct
                // idx. game_code is the first 8 hex characters of a new Guid, uppercased.
                m = new Member { idx = members.Count + 1, game_code = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant() };
                members.Add(m);
            }

            if (!string.IsNullOrEmpty(token)) m.token = token;
            if (!string.IsNullOrEmpty(gameId)) m.game_id = gameId;
            // A missing provider or store falls back to 0. platform, nation and push_key are
            // overwritten on every login, with null when absent.
            m.provider = (int?)d["provider"] ?? 0;
            m.store = (int?)d["store"] ?? 0;
            m.platform = (string)d["platform"];
            m.nation = (string)d["nation"];
            m.push_key = (string)d["push_key"];
            // A request that holds the member's current key keeps it. Any other key, including an
            // empty one, gets a fresh key, and the previous key moves to oldKeys so later use of
            // it answers RE_CONNECT.
            if (string.IsNullOrEmpty(key) || m.loginKey != key)
            {
                if (m.loginKey != null) m.oldKeys.Add(m.loginKey);
                m.loginKey = Guid.NewGuid().ToString("N");
            }

            string nickMessage = "";
            // A rejected nick leaves the old one in place. The rejection message is sent only
            // while the member still has no nick.
            if (!string.IsNullOrEmpty(nick) && nick != m.nick)
            {
                string err = NickError(nick, m);
                if (err == null) m.nick = nick;
                else if (err == "USED") nickMessage = "이미 사용 중인 기사단 이름입니다. 새 이름을 정해주세요";
                else nickMessage = "사용할 수 없는 기사단 이름입니다. 새 이름을 정해주세요";
            }
            bool nickChange = string.IsNullOrEmpty(m.nick);
            if (nickChange && nickMessage == "") nickMessage = "기사단 이름을 정해주세요";

            JObject ban = BanOf(m);
            // bannState is "0" for a banned member and "1" otherwise. The login itself still
            // answers SUCCESS with the ban message; only the session routes refuse banned members.
            // The currency fields are always 0.
            return Reply(SUCCESS, new
            {
                idx = m.idx,
                platform = m.platform,
                store = m.store,
                provider = m.provider,
                game_id = m.game_id,
                game_nick = m.nick ?? "",
                game_code = m.game_code,
                nation = m.nation,
                push_key = m.push_key,
                loginKey = m.loginKey,
                gold = 0, weapon = 0, enchant = 0, key = 0, diamond = 0,
                bannState = ban != null ? "0" : "1",
                bannMessage = ban != null ? (string)ban["message"] ?? "" : "",
                nickChange,
                nickMessage = nickChange ? nickMessage : ""
            });
        }

        string JoinAuth(NameValueCollection f)
        {
            string token = f["token"];
            // Only a known provider token passes; no member is created here.
            Member m = string.IsNullOrEmpty(token) ? null : members.Find(x => x.token == token);
            if (m == null) return Reply(FAIL, null, "NOT_MEMBER");
            return Reply(SUCCESS, new { idx = m.idx, provider = m.provider, gameNick = m.nick ?? "" });
        }

        string Sync(NameValueCollection f)
        {
            Member m = Session(f, out string error);
            if (m == null) return error;
            // Answers NONE_DATA until the member's first CLOUD/SAVE.
            if (m.cloud == null) return Reply(FAIL, null, "NONE_DATA");
            // The saved object is sent as JSON text, so Reply places it into data without encoding
            // it again.
            return Reply(SUCCESS, m.cloud.ToString(Formatting.None));
        }

        /// <summary>Sections sent with text replace the kept ones; empty sections are left alone.</summary>
        string CloudSave(NameValueCollection f)
        {
            Member m = Session(f, out string error);
            if (m == null) return error;
            if (m.cloud == null) m.cloud = new JObject();
            foreach (JProperty p in JObject.Parse(f["data"]).Properties())
            {
                // Only non-empty string values are stored. For example, {"hero":"x","item":""}
                // replaces hero and keeps the old item; numbers and objects are skipped.
                if (p.Value.Type == JTokenType.String && (string)p.Value != "") m.cloud[p.Name] = p.Value;
            }
            return Reply(SUCCESS);
        }

        string NickCheck(NameValueCollection f)
        {
            // With no self to exclude, a nick held by any member, the caller included, answers
            // USED.
            string err = NickError(f["nick"], null);
            return err == null ? Reply(SUCCESS) : Reply(FAIL, null, err);
        }

        string NickUpdate(NameValueCollection f)
        {
            Member m = Session(f, out string error);
            if (m == null) return error;
            string err = NickError(f["nick"], m);
            if (err != null) return Reply(FAIL, null, err);
            m.nick = f["nick"];
            return Reply(SUCCESS);
        }

        string Ping(NameValueCollection f)
        {
            Member m = Session(f, out string error);
            if (m == null) return error;
            // The count is of letters still visible to the session member's game id, the same
            // figure LETTER/COUNT gives.
            return Reply(SUCCESS, new { count = Letters(m.game_id).Count() });
        }
        #endregion

        #region Google web login
        string GoogleMatch()
        {
            // Match keys never expire. idx is the count of matches so far plus 1.
            Match m = new Match { idx = matches.Count + 1, matchKey = Guid.NewGuid().ToString("N"), registDate = Now() };
            matches[m.matchKey] = m;
            return Reply(SUCCESS, m);
        }

        /// <summary>
        /// The web login page: with googleId it ties the match key to that account, without it
        /// shows the form asking for one.
        /// </summary>
        string GoogleLogin(NameValueCollection f)
        {
            // A missing matchKey becomes "", which is never a key, so the page answers Unknown
            // match key.
            string key = f["matchKey"] ?? "", googleId = f["googleId"];
            if (!matches.TryGetValue(key, out Match m)) return "<html><body>Unknown match key</body></html>";
            if (string.IsNullOrEmpty(googleId))
            {
                // The form has no action and uses GET, so submitting it requests this same page
                // with matchKey and googleId, and the next call takes the branch below.
                return "<html><body><form method=\"get\"><input type=\"hidden\" name=\"matchKey\" value=\"" + HttpUtility.HtmlAttributeEncode(key)
                    + "\"/>Google ID <input name=\"googleId\"/><input type=\"submit\" value=\"Login\"/></form></body></html>";
            }
            // A later submit with another id overwrites googleId and matchDate.
            m.googleId = googleId;
            m.matchDate = Now();
            return "<html><body>로그인이 완료되었습니다. 게임으로 돌아가세요</body></html>";
        }

        string GoogleMatchCheck(NameValueCollection f)
        {
            // Answers NOT_MATCH for an unknown key and for a key not yet bound to a Google id.
            if (!matches.TryGetValue(f["match_key"] ?? "", out Match m) || m.googleId == "") return Reply(FAIL, null, "NOT_MATCH");
            return Reply(SUCCESS, m);
        }
        #endregion

        #region Letters
        /// <summary>Letters for everyone or for this player, within their dates, not yet received.</summary>
        IEnumerable<JObject> Letters(string gameId)
        {
            // A null id looks up the "" entry. got stays null when that id has received nothing.
            received.TryGetValue(gameId ?? "", out HashSet<int> got);
            DateTime now = DateTime.Now;
            foreach (JObject l in seed.Letters)
            {
                string target = (string)l["game_id"];
                // A letter with a game_id reaches only that player; one without reaches everyone.
                if (!string.IsNullOrEmpty(target) && target != gameId) continue;
                if (got != null && got.Contains((int)l["idx"])) continue;
                // A missing or unparsable date does not limit the letter. A start in the future or
                // an end in the past hides it, compared in local time.
                if (DateTime.TryParse((string)l["start_date"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start) && start > now) continue;
                if (DateTime.TryParse((string)l["end_date"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime end) && end < now) continue;
                yield return l;
            }
        }

        string LetterReceive(NameValueCollection f)
        {
            string gameId = f["game_id"] ?? "";
            int idx = int.Parse(f["idx"]);
            // Only a letter still visible to this id can be taken, so receiving the same idx a
            // second time answers NONE_LETTER.
            JObject l = Letters(gameId).FirstOrDefault(x => (int)x["idx"] == idx);
            if (l == null) return Reply(FAIL, null, "NONE_LETTER");

            // Received sets are keyed by the request's game_id, or "" when it is missing.
            if (!received.TryGetValue(gameId, out HashSet<int> got)) received[gameId] = got = new HashSet<int>();
            got.Add(idx);
            // A letter without property sends an empty list.
            return Reply(SUCCESS, new { letter_type = l["letter_type"], list = l["property"] ?? new JArray() });
        }
        #endregion

        #region Ranks
        static Dictionary<string, Score> Table(Dictionary<int, Dictionary<string, Score>> tables, int key)
        {
            // A missing table is created and stored, so even a read such as TIMEATTACK/INFO adds
            // an empty entry.
            if (!tables.TryGetValue(key, out Dictionary<string, Score> t)) tables[key] = t = new Dictionary<string, Score>();
            return t;
        }

        static List<KeyValuePair<string, Score>> Sorted(Dictionary<string, Score> table)
        {
            return table.OrderByDescending(x => x.Value.score).ToList();
        }

        /// <summary>Travel or stage ranking: the request's score is the player's current one.</summary>
        string Rank(Dictionary<string, Score> table, NameValueCollection f)
        {
            string gameId = f["game_id"];
            long score = long.Parse(f["score"]);
            // The sent score replaces the stored one even when it is lower, unlike BossRegist. It
            // is written only when game_id is set and the score is above 0, so score=0 reads the
            // ranking without writing.
            if (!string.IsNullOrEmpty(gameId) && score > 0) table[gameId] = new Score { nick = f["nick"], score = score };

            List<KeyValuePair<string, Score>> sorted = Sorted(table);
            int my = sorted.FindIndex(x => x.Key == gameId);
            // Only the first PAGE_SIZE rows go out. MeemberIdx is 0 for a score whose game id no
            // member holds. A player not in the table gets MyRank -1 and MyScore 0.
            return Reply(SUCCESS, new
            {
                List = sorted.Take(PAGE_SIZE).Select(x => new
                {
                    MeemberIdx = members.Find(m => m.game_id == x.Key)?.idx ?? 0,
                    GameNick = x.Value.nick,
                    Score = x.Value.score
                }),
                MyRank = my < 0 ? -1 : my + 1,
                MyScore = my < 0 ? 0 : sorted[my].Value.score
            });
        }

        string BossRank(Dictionary<string, Score> table, NameValueCollection f)
        {
            string gameId = f["game_id"];
            // page counts from 0. Page 2 skips 200 rows and numbers the next ones 201 to 300. A
            // player not in the table gets my_rank 0, not -1 as in Rank.
            int page = int.Parse(f["page"] ?? "0");
            List<KeyValuePair<string, Score>> sorted = Sorted(table);
            int my = sorted.FindIndex(x => x.Key == gameId);
            return Reply(SUCCESS, new
            {
                list = sorted.Skip(page * PAGE_SIZE).Take(PAGE_SIZE).Select((x, i) => new
                {
                    rank = page * PAGE_SIZE + i + 1,
                    game_nick = x.Value.nick,
                    score = x.Value.score
                }),
                my_nick = my < 0 ? "" : sorted[my].Value.nick,
                my_rank = my < 0 ? 0 : my + 1,
                my_score = my < 0 ? 0 : sorted[my].Value.score
            });
        }

        /// <summary>Keeps each player's best score.</summary>
        static string BossRegist(Dictionary<string, Score> table, JObject data, string nick)
        {
            string gameId = (string)data["game_id"];
            long score = (long)data["score"];
            if (string.IsNullOrEmpty(gameId)) return Reply(FAIL, null, "NONE_MEMBER");

            // The first entry stores the score as sent; later ones raise it only when higher, so
            // 500 then 300 keeps 500. nick is updated on every call, even when the score is not.
            if (!table.TryGetValue(gameId, out Score s)) table[gameId] = s = new Score { score = score };
            s.nick = nick;
            if (score > s.score) s.score = score;
            return Reply(SUCCESS);
        }
        #endregion

        #region Time attack
        static int DayIdx(DateTime d)
        {
            // Packs a day as year * 10000 + month * 100 + day, so later days always give larger
            // numbers.
            return d.Year * 10000 + d.Month * 100 + d.Day;
        }

        int BossOf(DateTime d)
        {
            // Days since a fixed base day pick the entry, so consecutive days get consecutive
            // bosses and the cycle repeats every Bosses.Length days. An empty array makes the
            // modulo throw.
            return seed.Bosses[(int)(d - new DateTime(2000, 1, 1)).TotalDays % seed.Bosses.Length];
        }

        /// <summary>This week's time attacks from Sunday to today; today's is the open one.</summary>
        string TimeAttackInfo(NameValueCollection f)
        {
            DateTime today = DateTime.Now.Date;
            int wd = (int)today.DayOfWeek;
            List<object> list = new List<object>();
            // Sunday is week day 0, so on a Wednesday (3) the list holds four days, Sunday through
            // today, oldest first.
            for (int d = 0; d <= wd; d++)
            {
                DateTime day = today.AddDays(d - wd);
                list.Add(new
                {
                    idx = DayIdx(day),
                    time_attack_date = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    time_week_day = d,
                    boss_type = BossOf(day),
                    battle_time = seed.BattleTime,
                    key_count = seed.KeyCount,
                    regist_date = day.ToString(TIME_FORMAT, CultureInfo.InvariantCulture)
                });
            }

            // best_score comes only from today's table, and is 0 if the player has no entry there.
            Table(timeAttackRank, DayIdx(today)).TryGetValue(f["game_id"] ?? "", out Score best);
            return Reply(SUCCESS, new { today = wd, best_score = best?.score ?? 0, list });
        }

        /// <summary>Only today's time attack takes scores.</summary>
        string TimeAttackRegist(NameValueCollection f)
        {
            JObject data = JObject.Parse(f["data"]);
            int rankIdx = (int)data["rank_idx"];
            // rank_idx must equal today's DayIdx. An earlier day answers FINISHED, so only today's
            // table takes new scores.
            if (rankIdx != DayIdx(DateTime.Now.Date)) return Reply(FAIL, null, "FINISHED");
            return BossRegist(Table(timeAttackRank, rankIdx), data, f["nick"]);
        }
        #endregion

        #region Balance rows
        static string RowList(List<Row> rows)
        {
            // The list sends only idx, title and regist_date; a row's data is sent only by the
            // DATA route.
            return Reply(SUCCESS, new { List = rows.Select(r => new { r.idx, r.title, r.regist_date }) });
        }

        static string RowData(List<Row> rows, NameValueCollection f)
        {
            int idx = int.Parse(f["idx"]);
            Row row = rows.Find(r => r.idx == idx);
            // An unknown idx answers NONE_DATA, and a missing idx throws in int.Parse.
            return row == null ? Reply(FAIL, null, "NONE_DATA") : Reply(SUCCESS, row.data);
        }
        #endregion

        #region Partner games
        /// <summary>"count|name&amp;appKey&amp;icon&amp;introduce&amp;reward|..."</summary>
        string GameList()
        {
            StringBuilder sb = new StringBuilder();
            // The count comes first. For example, two games give "2|name&key&icon&text&50|...". A
            // missing reward is written as 0.
            sb.Append(seed.Games.Count);
            foreach (JObject g in seed.Games)
            {
                sb.Append('|').Append(string.Join("&", (string)g["name"], (string)g["appKey"], (string)g["icon"], (string)g["introduce"], (int?)g["reward"] ?? 0));
            }
            return sb.ToString();
        }

        /// <summary>Counts the click and answers "1|store link", or "0|" for an unknown game.</summary>
        string GameClick(NameValueCollection f)
        {
            string target = f["target"];
            JObject g = seed.Games.Find(x => (string)x["appKey"] == target);
            // An unknown appKey answers "0|" and is not counted.
            if (g == null) return "0|";
            lock (clicks)
            {
                clicks.TryGetValue(target, out int n);
                clicks[target] = n + 1;
            }
            Console.WriteLine("[GameServer] partner game click: " + target);
            return "1|" + (string)g["link"];
        }

        /// <summary>How many times a partner game was clicked.</summary>
        public int ClickCount(string appKey)
        {
            // A game never clicked gives 0.
            lock (clicks)
            {
                clicks.TryGetValue(appKey, out int n);
                return n;
            }
        }
        #endregion
    }
}
