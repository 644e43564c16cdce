// Stand-in for the game's server (games.example) and update host (update.example), which can't be had here.
// The game reaches it as its HTTP proxy (GAME_PROXY). Request bodies are RSA-encrypted to the real server's key and
// are never read: each call answers from one player's state, seeded from state.json and kept in memory, changes it
// as the call implies and takes the first fitting item where the request would have named one.
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

var dir = typeof(State).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ProjectDir").Value;
var json = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var s = JsonSerializer.Deserialize<State>(File.ReadAllText(Path.Combine(dir, "state.json")), json);
var rnd = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_SEED"), out var seed) ? new Random(seed) : new Random();
var started = DateTime.UtcNow;
// With no start date, today is the seeded day of the seven (so earlier unsigned days are missed ones).
var signStart = string.IsNullOrEmpty(s.sign.start) ? DateTime.Today.AddDays(1 - Math.Max(1, s.sign.today)) : DateTime.Parse(s.sign.start, CultureInfo.InvariantCulture);
var chests = ReadTable("宝箱明细") ?? ParseCsv(BuiltIn.Chests);
var allDice = (ReadTable("骰子明细") ?? ParseCsv(BuiltIn.Dice))
    .Select(r => (id: int.Parse(r["id"]), rarity: int.Parse(r["rarity"]), name: r.GetValueOrDefault("name", ""))).ToList();
var costs = ReadTable("骰子升级所消耗材料金币") ?? new();
string[] kinds = { "ordinary", "rare", "epic", "legend" };

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();

app.MapGet("/update.txt", () => Results.Text(File.ReadAllText(Environment.GetEnvironmentVariable("GAME_UPDATE_FILE") ?? Path.Combine(dir, "update.txt")), "text/plain; charset=utf-8"))
    .RequireHost("update.example");
app.MapGet("/userapp/v1.User/getAccount", () =>
{
    lock (s)
    {
        s.next_account++;
        var data = new { account = (20000000000L + s.next_account).ToString(), pwd = rnd.Next(100000, 1000000).ToString() };
        return Results.Text(JsonSerializer.Serialize(new { code = 1, mg = "ok", data }, json), "application/json; charset=utf-8");
    }
}).RequireHost("games.example");

Call("User/checkAccount", () => new { s.nickname, state = 1, s.is_phone });
Call("User/getBasicInfo", () => new { s.gold, diamond = s.diamonds });
Call("User/sendSms", () => "ok");
Call("User/mobileLogin", () =>
{
    s.is_phone = 1;
    return new { id = 1, name = s.nickname, s.mobile };
});

// getUserBlockOnes and getBlockUpgrade name their dice only in the body: after getUserBlock the tiles ask, one by one
// in its order, for the owned dice, so the next calls answer those in turn; any other (the details pop-up) and the
// upgrade take the first owned dice in that order, the first tile.
var tiles = new Queue<Dice>();
Call("User_block/getUserBlock", () =>
{
    tiles = new Queue<Dice>(Owned());
    return allDice.Select(d =>
    {
        var own = s.dice.Find(x => x.id == d.id);
        return new { block_number = d.id, block_id = BlockId(d.id), is_have = own == null ? 0 : 1, level = own?.level ?? d.rarity * 2 - 1 };
    });
});
Call("User_block/getUserBlockOnes", () =>
{
    var d = tiles.Count > 0 ? tiles.Dequeue() : Owned().First();
    var c = CostOf(d);
    return new { block_id = BlockId(d.id), d.level, debris_num = d.fragments, upgrade_state = c == null ? 0 : 1, expend_gold = c?.gold ?? 0, expend_debris = c?.fragments ?? 0 };
});
Call("User_block/getBlockUpgrade", () =>
{
    var d = Owned().First();
    var cost = CostOf(d);
    if (cost == null || cost.gold > s.gold || cost.fragments > d.fragments)
        return new Refuse(cost == null ? "已满级" : cost.gold > s.gold ? "金币不足" : "碎片不足");
    s.gold -= cost.gold;
    s.gold_spent += cost.gold;
    d.fragments -= cost.fragments;
    d.level++;
    var next = CostOf(d);
    return new { s.gold, expend_gold = next?.gold ?? 0, debris_num = d.fragments, expend_debris = next?.fragments ?? 0, is_have = 1 };
});

Call("User_treasure_chest/chestList", () => s.chests.Select(c => new
{
    c.id, treasure_chest_id = c.quality_id, is_countdown = Left(c.count_down) > 0 ? 1 : 0, count_down = Left(c.count_down), c.quality_id
}));
Call("User_treasure_chest/openChest", () =>
{
    var c = s.chests.Find(x => Left(x.count_down) == 0);
    if (c == null)
        return new Refuse("没有可开启的宝箱");
    s.chests.Remove(c);
    return Open(c.quality_id);
});
Call("User_treasure_chest/getJackpot", () => allDice.Select(d => new { number = d.id }));
Call("User_treasure_chest/getPveFragment", () => new { s.pve_number, s.pve_consume });
Call("User_treasure_chest/openPveChest", () =>
{
    if (s.pve_number < s.pve_consume)
        return new Refuse("宝箱碎片不足");
    s.pve_number -= s.pve_consume;
    return Open(s.pve_quality);
});
Call("User_treasure_chest/addPveFragment", () => ++s.pve_number);
Call("User_treasure_chest/addChest", () =>
{
    var row = chests[0];
    int hours = int.TryParse(row.GetValueOrDefault("opening_time"), out var h) ? h : 0;
    var c = new Chest { id = s.chests.Select(x => x.id).DefaultIfEmpty(0).Max() + 1, quality_id = int.Parse(row["id"]), count_down = Now() + hours * 3600 };
    s.chests.Add(c);
    return c.id;
});
Call("User_treasure_chest/shopChestList", () => s.shop.six_chests);
Call("User_treasure_chest/shopOpenChest", () =>
{
    var o = s.shop.six_chests.Find(x => x.consume_diamonds <= s.diamonds);
    if (o == null)
        return new Refuse("钻石不足");
    s.diamonds -= o.consume_diamonds;
    return Open(o.quality_id);
});

Call("Currency/getUserClearance", () => s.clearance);
Call("Currency/addUserClearance", () =>
{
    s.clearance++;
    return new ChestResult { user_gold = s.gold, user_diamonds = s.diamonds };
});
Call("Currency/addClearanceReward", () =>
{
    var a = s.clear_award;
    var r = a.quality_id > 0 ? Open(a.quality_id) : new ChestResult();
    Give(r, a.block_number, a.fragment_num);
    s.gold += a.gold;
    s.diamonds += a.diamond;
    s.pve_number += a.pve_num;
    r.gold += a.gold;
    r.diamonds += a.diamond;
    r.user_gold = s.gold;
    r.user_diamonds = s.diamonds;
    return r;
});
Call("Currency/endlessIntegralList", () =>
{
    var all = s.rivals.Select(r => (r.nickname, r.endless_integral, me: false)).ToList();
    if (s.endless_integral > 0)
        all.Add((s.nickname, s.endless_integral, true));
    var ranked = all.OrderByDescending(x => x.endless_integral).Select((x, i) => (x.me, info: new Rank { ranking = i + 1, nickname = x.nickname, endless_integral = x.endless_integral })).ToList();
    return new { user = ranked.Find(x => x.me).info, list = ranked.Select(x => x.info) };
});
Call("Currency/addEndlessIntegral", () =>
{
    s.endless_integral += s.endless_step;
    return "ok";
});

Call("Sign/userSignInfo", () => new
{
    sign = s.sign.days.Select((d, i) => new
    {
        days = i + 1, gold = d.gold.ToString(), diamonds = d.diamonds.ToString(), chest = d.chest > 0 ? ChestInfo(d.chest) : null, sign_state = s.sign.signed[i]
    }),
    new_days = NewDays(),
    s.sign.type,
    repairSign = new { type = s.sign.repair_type, consume_num = s.sign.repair_cost }
});
Call("Sign/userSign", () =>
{
    int today = NewDays() - 1;
    int day = s.sign.signed[today] == 0 ? today : Array.FindIndex(s.sign.signed, 0, today, v => v == 0);
    if (day < 0)
        return new Refuse("今日已签到");
    if (day != today && s.sign.repair_type == 1)
    {
        if (s.diamonds < s.sign.repair_cost)
            return new Refuse("钻石不足");
        s.diamonds -= s.sign.repair_cost;
    }
    return SignReward(day);
});
Call("Sign/signReceiveReward", () =>
{
    if (s.sign.signed.Take(7).Any(v => v == 0))
        return new Refuse("未签满七天");
    if (s.sign.signed[7] == 1)
        return new Refuse("已领取");
    return SignReward(7);
});

Call("Daily_tasks/getDailyTasksList", () => s.daily_tasks);
Call("Daily_tasks/getUserDailyTasks", () => s.daily_tasks.Select(t => new { t.id, parameter = t.progress, t.is_receive }));
Call("Daily_tasks/receiveReward", () =>
{
    var t = s.daily_tasks.Find(x => x.is_receive == 0 && x.progress >= x.parameter);
    if (t == null)
        return new Refuse("没有可领取的任务");
    t.is_receive = 1;
    s.gold += t.gold;
    s.diamonds += t.diamond;
    s.exp += t.experience;
    return "ok";
});
Call("Daily_tasks/addDailyTasksRecord", () =>
{
    var t = s.daily_tasks.Find(x => x.progress < x.parameter);
    if (t != null)
        t.progress++;
    return "ok";
});
Call("Daily_tasks/getIntegralChest", () => new
{
    s.score_chest.is_receive, task_points = Points(), s.score_chest.integral, s.score_chest.box_id, s.score_chest.quality_id
});
Call("Daily_tasks/openIntegralChest", () =>
{
    if (s.score_chest.is_receive == 1)
        return new Refuse("已领取");
    if (Points() < s.score_chest.integral)
        return new Refuse("积分不足");
    s.score_chest.is_receive = 1;
    return Open(s.score_chest.box_id);
});
Call("Daily_tasks/getDailyGift", () => s.daily_gift);
Call("Daily_tasks/receiveGold", () =>
{
    if (s.daily_gift.is_gold == 1)
        return new Refuse("已领取");
    s.daily_gift.is_gold = 1;
    s.gold += s.daily_gift.gold;
    return "ok";
});
Call("Daily_tasks/receiveDiamond", () =>
{
    if (s.daily_gift.is_diamond == 1)
        return new Refuse("已领取");
    s.daily_gift.is_diamond = 1;
    s.diamonds += s.daily_gift.diamond;
    return "ok";
});
Call("Daily_tasks/receiveChest", () =>
{
    if (s.daily_gift.is_chest == 1)
        return new Refuse("已领取");
    s.daily_gift.is_chest = 1;
    return Open(s.daily_gift.box_id);
});

Call("Achievement_Task/getTasksList", () => s.achievements);
Call("Achievement_Task/getUserTasksList", () => CurrentStages().Select(a => new { a.id, a.big_series, a.series, record = Record(a), a.is_receive }));
Call("Achievement_Task/receiveTaskReward", () =>
{
    var a = CurrentStages().FirstOrDefault(x => x.is_receive == 0 && Record(x) >= x.parameter);
    if (a == null)
        return new Refuse("没有可领取的成就");
    a.is_receive = 1;
    s.gold += a.gold;
    s.diamonds += a.diamond;
    return "ok";
});
Call("Achievement_Task/addUserHurt", () => "ok");

Call("Shop_manage/specialChestInfo", () =>
{
    // A bought or ended gift gives way to the next one, on sale for a period.
    var sp = s.shop.special;
    if (sp.taken == 1 || Left(sp.surplus_time) == 0)
    {
        sp.taken = 0;
        sp.surplus_time = Now() + sp.period;
    }
    return new { sp.name, sp.diamond, sp.quality_id, surplus_time = Left(sp.surplus_time) };
});
Call("Shop_manage/openSpecialChest", () =>
{
    var sp = s.shop.special;
    if (sp.taken == 1)
        return new Refuse("已购买");
    if (Left(sp.surplus_time) == 0)
        return new Refuse("活动已结束");
    if (s.diamonds < sp.diamond)
        return new Refuse("钻石不足");
    s.diamonds -= sp.diamond;
    sp.taken = 1;
    return Open(sp.quality_id);
});
Call("Shop_manage/freeChestInfo", () => s.shop.free_chests);
Call("Shop_manage/openFreeChest", () =>
{
    var f = s.shop.free_chests;
    int type = f.ordinary < f.ordinary_num ? 1 : f.rare < f.rare_num ? 2 : f.epic < f.epic_num ? 3 : 0;
    if (type == 0)
        return new Refuse("今日次数已用完");
    if (type == 1) f.ordinary++;
    if (type == 2) f.rare++;
    if (type == 3) f.epic++;
    return Open(type);
});
Call("Shop_manage/shopDiamondInfo", () => new
{
    s.shop.free_diamond.diamond, s.shop.free_diamond.refresh_time_limit,
    is_receive = Left(s.shop.free_diamond.surplus_time) > 0 ? 1 : 0, surplus_time = Left(s.shop.free_diamond.surplus_time)
});
Call("Shop_manage/receiveShopDiamond", () =>
{
    var fd = s.shop.free_diamond;
    if (Left(fd.surplus_time) > 0)
        return new Refuse("还未到领取时间");
    s.diamonds += fd.diamond;
    fd.surplus_time = Now() + fd.refresh_time_limit;
    return new { user_gold = s.gold, user_diamonds = s.diamonds };
});
Call("Shop_manage/shopGoldInfo", () => s.shop.gold_offers);
Call("Shop_manage/shopGoldExchange", () =>
{
    var o = s.shop.gold_offers.Find(x => x.diamond <= s.diamonds);
    if (o == null)
        return new Refuse("钻石不足");
    s.diamonds -= o.diamond;
    s.gold += o.gold;
    return new { user_gold = s.gold, user_diamonds = s.diamonds };
});

Call("Common/getVersionAward", () =>
{
    if (s.version_award.taken == 1)
        return new Refuse("已领取");
    s.version_award.taken = 1;
    s.diamonds += s.version_award.diamond;
    return new { s.version_award.diamond };
});

app.Run();

// One POST call of the game: the envelope NetworkMng reads, code 1 with the handler's data, or a non-1 code with a message.
void Call(string path, Func<object> handler)
{
    app.MapPost("/userapp/v1." + path, () =>
    {
        lock (s)
        {
            var data = handler();
            var reply = data is Refuse r ? new { code = 0, msg = r.msg, data = (object)null } : new { code = 1, msg = "ok", data };
            return Results.Text(JsonSerializer.Serialize(reply, json), "application/json; charset=utf-8");
        }
    }).RequireHost("games.example");
}

int Now() => (int)(DateTime.UtcNow - started).TotalSeconds;
int Left(int at) => Math.Max(0, at - Now());
int NewDays() => Math.Clamp((DateTime.Today - signStart).Days + 1, 1, 7);
IEnumerable<Dice> Owned() => allDice.Select(d => s.dice.Find(x => x.id == d.id)).Where(x => x != null);
int BlockId(int diceId) => allDice.FindIndex(d => d.id == diceId) + 1;
// The upgrade cost table's row at the dice's level, in its rarity's columns; none from level 15 on.
Cost CostOf(Dice d)
{
    var k = new[] { "common", "rare", "epic", "legend" }[allDice.Find(x => x.id == d.id).rarity - 1];
    return d.level < 15 && d.level < costs.Count ? new Cost { gold = int.Parse(costs[d.level][k + "_gold"]), fragments = int.Parse(costs[d.level][k + "_material"]) } : null;
}
int Points() => s.daily_tasks.Where(t => t.is_receive == 1).Sum(t => t.task_points);
IEnumerable<Achievement> CurrentStages() =>
    s.achievements.GroupBy(a => a.big_series).Select(g => g.FirstOrDefault(a => a.is_receive == 0) ?? g.Last());
// An achievement's record, from the state: gold spent on upgrades, clears (addUserClearance), dice owned.
int Record(Achievement a) => a.task switch { "金币消耗" => s.gold_spent, "通关" => s.clearance, "收集骰子" => s.dice.Count, _ => 0 };
Dictionary<string, string> Row(int quality) => chests.FirstOrDefault(r => r["id"] == quality.ToString()) ?? chests[0];
int Roll(string range)
{
    var p = range.Split('|').Select(int.Parse).ToArray();
    return rnd.Next(p[0], p[^1] + 1);
}

// Opens a chest of the given quality id: gold, diamonds and fragments rolled from its row of the chest table.
ChestResult Open(int quality)
{
    var row = Row(quality);
    var r = new ChestResult { gold = int.Parse(row["gold_coin"]), diamonds = Roll(row["diamonds"]) };
    for (int rarity = 1; rarity <= 4; rarity++)
    {
        string k = kinds[rarity - 1];
        int count = Roll(row[k + "_fragment_number"]);
        var picked = allDice.Where(d => d.rarity == rarity).OrderBy(_ => rnd.Next()).Take(Math.Min(Roll(row[k + "_Drop_type"]), count)).ToList();
        if (picked.Count == 0 || rnd.Next(100) >= float.Parse(row[k + "_debris_falling"], CultureInfo.InvariantCulture))
            continue;
        var shares = new int[picked.Count];
        for (int i = 0; i < count; i++)
            shares[i < picked.Count ? i : rnd.Next(picked.Count)]++;
        for (int i = 0; i < picked.Count; i++)
            Give(r, picked[i].id, shares[i]);
    }
    s.gold += r.gold;
    s.diamonds += r.diamonds;
    r.user_gold = s.gold;
    r.user_diamonds = s.diamonds;
    return r;
}

// Adds fragments of a dice; the first fragments of a dice not owned yet make it owned at its rarity's first level.
void Give(ChestResult r, int diceId, int number)
{
    var info = allDice.Find(d => d.id == diceId);
    if (number <= 0 || info.id == 0)
        return;
    var own = s.dice.Find(x => x.id == diceId);
    if (own == null)
        s.dice.Add(new Dice { id = diceId, level = info.rarity * 2 - 1, fragments = number });
    else
        own.fragments += number;
    r.fragment.Add(new Fragment { block_id = BlockId(diceId), number = number, quality = info.rarity, block_name = info.name });
}

object SignReward(int day)
{
    var d = s.sign.days[day];
    s.sign.signed[day] = 1;
    s.gold += d.gold;
    s.diamonds += d.diamonds;
    return new { gold = d.gold.ToString(), diamonds = d.diamonds.ToString(), chest = d.chest > 0 ? Open(d.chest) : null };
}

// A chest's row as the sign-in panel reads it: every value a string.
Dictionary<string, string> ChestInfo(int quality)
{
    var row = Row(quality);
    var info = new Dictionary<string, string>
    {
        ["id"] = row["id"], ["name"] = row["treasure_chest"], ["gold_min"] = row["gold_coin"], ["gold_max"] = row["gold_coin"],
        ["diamonds_min"] = row["diamonds"].Split('|')[0], ["diamonds_max"] = row["diamonds"].Split('|')[^1]
    };
    foreach (var k in kinds)
    {
        info[k + "_fragment_number_min"] = row[k + "_fragment_number"].Split('|')[0];
        info[k + "_fragment_number_max"] = row[k + "_fragment_number"].Split('|')[^1];
        info[k + "_debris_probability"] = row[k + "_debris_falling"];
    }
    return info;
}

List<Dictionary<string, string>> ReadTable(string name)
{
    var path = Path.Combine(dir, "..", "..", "src", "Resources", "配置表", name + ".csv");
    return File.Exists(path) ? ParseCsv(File.ReadAllText(path)) : null;
}

// Header row, then one row per line; a quoted value may hold commas.
List<Dictionary<string, string>> ParseCsv(string text)
{
    var lines = text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
    var head = lines[0].TrimStart('\uFEFF').Split(',');
    var splitter = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
    return lines.Skip(1).Select(l =>
    {
        var values = splitter.Split(l);
        return head.Select((h, i) => (h, v: i < values.Length ? values[i].Trim('"') : "")).ToDictionary(x => x.h, x => x.v);
    }).ToList();
}

record Refuse(string msg);

class State
{
    public string nickname, mobile;
    public int is_phone, gold, diamonds, level, exp, next_account, clearance, gold_spent, pve_number, pve_consume, pve_quality, endless_integral, endless_step;
    public List<Dice> dice;
    public List<Chest> chests;
    public Award clear_award;
    public Sign sign;
    public List<DailyTask> daily_tasks;
    public ScoreChest score_chest;
    public Gift daily_gift;
    public List<Achievement> achievements;
    public Shop shop;
    public VersionAward version_award;
    public List<Rank> rivals;
}
class Dice { public int id, level, fragments; }
class Cost { public int gold, fragments; }
class Chest { public int id, quality_id, count_down; }
class Award { public int quality_id, pve_num, block_number, fragment_num, gold, diamond; }
class Sign { public string start; public int today, type, repair_type, repair_cost; public int[] signed; public List<SignDay> days; }
class SignDay { public int gold, diamonds, chest; }
class DailyTask { public int id; public string name, txt; public int parameter, gold, diamond, experience, task_points, progress, is_receive; }
class ScoreChest { public int is_receive, integral, box_id, quality_id; }
class Gift { public int gold, diamond, box_id, quality_id, is_gold, is_diamond, is_chest; }
class Achievement { public int id; public string task, task_txt; public int parameter, big_series, series, gold, diamond, is_receive; }
class Shop { public Special special; public FreeChests free_chests; public List<SixChest> six_chests; public FreeDiamond free_diamond; public List<GoldOffer> gold_offers; }
class Special { public string name; public int diamond, quality_id, surplus_time, period, taken; }
class FreeChests { public int ordinary_num, rare_num, epic_num, ordinary, rare, epic; }
class SixChest { public int id; public string name; public int consume_diamonds, quality_id; }
class FreeDiamond { public int diamond, refresh_time_limit, surplus_time; }
class GoldOffer { public int id, gold, diamond; }
class VersionAward { public int diamond, taken; }
class Rank { public int ranking; public string nickname; public int endless_integral; }
class Fragment { public int block_id, number, quality; public string block_name; }
class ChestResult { public int user_gold, user_diamonds, gold, diamonds; public List<Fragment> fragment = new(); }

// Used only when src/Resources/配置表 has no chest or dice table.
static class BuiltIn
{
    public const string Chests =
        "id,treasure_chest,gold_coin,diamonds,ordinary_fragment_number,ordinary_debris_falling,ordinary_Drop_type,rare_fragment_number,rare_debris_falling,rare_Drop_type,epic_fragment_number,epic_debris_falling,epic_Drop_type,legend_fragment_number,legend_debris_falling,legend_Drop_type,opening_time\n" +
        "1,普通宝箱,100,0|5,20,100,1|3,5,100,1|2,0,0,0|0,0|0,0,0|0,3\n" +
        "2,稀有宝箱,300,5|10,40,100,2|3,10,100,1|2,2,50,1|1,0|0,0,0|0,8\n" +
        "3,史诗宝箱,800,10|20,80,100,2|4,20,100,2|3,5,100,1|2,0|1,10,1|1,12\n" +
        "9,无尽宝箱,200,0|10,30,100,2|3,8,100,1|2,1,30,1|1,0|0,0,0|0,0\n";
    public const string Dice = "id,rarity,name\n1001,1,\n1002,1,\n2001,2,\n3003,3,\n4008,4,\n";
}
