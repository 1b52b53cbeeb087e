// Stand-in for the game's server: the data it starts with.
//
// Balance rows are built from the game's own shipped tables: the files gamedata, skilldata and
// weapondata (any extension) in the game-data folder become row 1 of the balance, skill and
// weapon lists. A seed file (JSON, optional) adds the rest:
// {
//   "letters":  [ { "idx": 1, "title": "...", "contents": "...", "letter_type": 101,
//                   "reward_display": "Y", "start_date": "...", "end_date": "2030-01-01 00:00:00",
//                   "property": [ { "property_type": 1002, "property_count": 100 } ],
//                   "game_id": "only this player (optional)" } ],
//   "banned":   [ { "game_id": "...", "token": "...", "loginKey": "...", "message": "..." } ],
//   "games":    [ { "name": "...", "appKey": "...", "icon": "a.png", "introduce": "...",
//                   "reward": 10, "link": "https://..." } ],
//   "balance":  [ { "title": "...", "data": { ...BalanceData... } } ],
//   "skill":    [ { "title": "...", "data": { ...SkillData... } } ],
//   "weapon":   [ { "title": "...", "data": { ...EquipmentData... } } ],
//   "timeAttack": { "bosses": [100, 200, 300, 400, 500], "battleTime": 180, "keyCount": 5 },
//   "forbiddenWords": [ "..." ],
//   "serverDown": "message (every call then answers SERVER_DOWN)"
// }
// A ban entry matches a member when any of its given fields equals the member's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed class Row
    {
        public int idx;
        public string title;
        public string regist_date;
        public string data;
    }

    public sealed class Seed
    {
        public List<JObject> Letters = new List<JObject>();
        public List<JObject> Banned = new List<JObject>();
        public List<JObject> Games = new List<JObject>();
        public List<string> ForbiddenWords = new List<string>();
        public string ServerDown;

        // Time attack schedule; the boss order and numbers are the game's own (CommonState).
        public int[] Bosses = { 100, 200, 300, 400, 500 };
        public float BattleTime = 180f;
        public int KeyCount = 5;

        public List<Row> Balance = new List<Row>();
        public List<Row> Skill = new List<Row>();
        public List<Row> Weapon = new List<Row>();

        public static Seed Load(string seedPath, string gameDataPath)
        {
            Seed s = new Seed();

            if (!string.IsNullOrEmpty(gameDataPath) && Directory.Exists(gameDataPath))
            {
                s.AddShipped(s.Balance, gameDataPath, "gamedata");
                s.AddShipped(s.Skill, gameDataPath, "skilldata");
                s.AddShipped(s.Weapon, gameDataPath, "weapondata");
            }

            if (!string.IsNullOrEmpty(seedPath))
            {
                JObject o = JObject.Parse(File.ReadAllText(seedPath));
                s.Letters = List(o["letters"]);
                s.Banned = List(o["banned"]);
                s.Games = List(o["games"]);
                if (o["forbiddenWords"] is JArray words)
                {
                    foreach (JToken w in words) s.ForbiddenWords.Add((string)w);
                }
                s.ServerDown = (string)o["serverDown"];
                if (o["timeAttack"] is JObject ta)
                {
                    if (ta["bosses"] is JArray b) s.Bosses = b.ToObject<int[]>();
                    if (ta["battleTime"] != null) s.BattleTime = (float)ta["battleTime"];
                    if (ta["keyCount"] != null) s.KeyCount = (int)ta["keyCount"];
                }
                AddRows(s.Balance, o["balance"]);
                AddRows(s.Skill, o["skill"]);
                AddRows(s.Weapon, o["weapon"]);
            }

            // Letters without an index get one; 0 is the client's mark of a local letter.
            int next = 1;
            foreach (JObject l in s.Letters) next = Math.Max(next, ((int?)l["idx"] ?? 0) + 1);
            foreach (JObject l in s.Letters)
            {
                if (((int?)l["idx"] ?? 0) == 0) l["idx"] = next++;
            }
            return s;
        }

        static List<JObject> List(JToken t)
        {
            List<JObject> ret = new List<JObject>();
            if (t is JArray a)
            {
                foreach (JToken x in a) ret.Add((JObject)x);
            }
            return ret;
        }

        void AddShipped(List<Row> rows, string dir, string name)
        {
            foreach (string f in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(f) != name) continue;

                string text = File.ReadAllText(f);
                JToken data = JToken.Parse(text);
                string version = (string)(data as JObject)?["version"];
                rows.Add(new Row
                {
                    idx = rows.Count + 1,
                    title = version == null ? name : name + " " + version,
                    regist_date = File.GetLastWriteTime(f).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    data = text
                });
                return;
            }
        }

        static void AddRows(List<Row> rows, JToken t)
        {
            foreach (JObject r in List(t))
            {
                rows.Add(new Row
                {
                    idx = rows.Count + 1,
                    title = (string)r["title"],
                    regist_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    data = r["data"].ToString(Newtonsoft.Json.Formatting.None)
                });
            }
        }
    }
}
