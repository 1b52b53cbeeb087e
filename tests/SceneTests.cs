using System;
using System.Linq;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Component.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;

public class SceneTests
{
    readonly ITestOutputHelper o;
    public SceneTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore18()
    {
        PlayData.Instance.ReleaseNewMember();
        Play.Scene("Game", 30);
        Play.Tap("UIManager", "ShowAchievement");
        var av = UnityEngine.Object.FindObjectOfType<AchievementsViewManager>();
        o.WriteLine("items " + av.AchievementItems.Length + " " + string.Join(",", av.AchievementItems.Select(a => a.AchievementType)));
        o.WriteLine("quests " + av.QuestItems.Length + " " + string.Join(",", av.QuestItems.Select(a => a.QuestType + ":" + a.gameObject.activeSelf)));
        o.WriteLine("qd " + string.Join(",", QuestData.Instance.Quests.Select(q => q.QuestType + "/" + q.Count + "/" + q.Limit + "/" + q.PropertyCode + q.PropertyCount)));
        Play.Tap("AchievementsViewManager", "OnAchievementTab");
        o.WriteLine("gold " + PlayData.Instance.GOLD + " dia " + PlayData.Instance.DIAMOND);
        AchievementsData.Instance.AddGold(2000000);
        o.WriteLine("gold " + PlayData.Instance.GOLD + " dia " + PlayData.Instance.DIAMOND + " clear " + AchievementsData.Instance.ClearCheckAchievement(AchievementsData.ACHIEVEMENT_TYPE.GOLD));
        lock (Host.Log) foreach (var l in Host.Log) o.WriteLine(l);
    }
}
