using System.IO;
using SelvaTec.Save;
using SelvaTec.Component.UI;
using SelvaTec.Component.Letter;
using UnityEngine;
using Xunit;

public class ServerTests
{
    const string SeedJson = @"{ ""letters"": [ { ""title"": ""Gift"", ""letter_type"": 102, ""reward_display"": ""Y"",
        ""end_date"": ""2099-01-01 00:00:00"", ""property"": [ { ""property_type"": 1002, ""property_count"": 70 } ] } ],
      ""banned"": [ { ""token"": ""t4-banned"", ""message"": ""cheating"" } ],
      ""games"": [ { ""name"": ""Other"", ""appKey"": ""OTHER"", ""icon"": ""o.png"", ""introduce"": ""hi"", ""reward"": 5, ""link"": ""https://store/other"" } ] }";

    static ServerTests()
    {
        string seed = Path.Combine(Path.GetTempPath(), "t4-seed-" + System.Environment.ProcessId + ".json");
        File.WriteAllText(seed, SeedJson);
        GameServer.Servers.Stop();
        GameServer.Servers.Start(0, seed);
    }

    static void Press(UIButton b) { b.OnPointerDown(null); b.OnPointerUp(null); Host.Frames(2); }

    [Fact]
    public void Mailbox()
    {
        Play.Scene("Game");
        long dia = PlayData.Instance.DIAMOND;
        Play.Tap("LetterButtonManager", "OnLetterViewBtnEvent");
        LetterManager lm = Object.FindObjectOfType<LetterManager>();
        System.Console.WriteLine("items " + lm.Items.Count + " msg " + lm.Message.text);
        foreach (var it in lm.Items) System.Console.WriteLine(it.gameObject.activeSelf + " " + it.LetterData?.title + " " + it.DataIndex);
        System.Console.WriteLine("HRM " + (SelvaTec.Component.HeroResourceManager.Instance == null) + " " + lm.Items[0].GetType());
        lm.Items[0].SetLetterData(null, new SelvaTec.Save.Letter.LetterData { title = "x", reward_display = "Y", idx = 1 });
        var ll = JsonUtility.FromJson<SelvaTec.Api.Data.Letter.LetterList>("{\"List\":[{\"idx\":1,\"title\":\"Gift\",\"letter_type\":102,\"property\":[{\"property_type\":1002,\"property_count\":70}]}]}");
        System.Console.WriteLine("LL " + ll.List.Count + " " + (ll.List[0] == null) + " " + ll.List[0]?.title + " " + ll.List[0]?.property?.Count);
        var datas = (System.Collections.Generic.List<SelvaTec.Save.Letter.LetterData>)typeof(LetterManager).GetField("Datas", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(lm);
        foreach (var x in datas) System.Console.WriteLine("DATA " + (x == null) + " " + x?.title + " " + x?.idx);
        var hrm = SelvaTec.Component.HeroResourceManager.Instance; System.Console.WriteLine("ARR " + (hrm.LetterIconSprite == null) + " " + hrm.gameObject.name);
        hrm.LetterIcon(SelvaTec.Common.CommonData.LETTER_TYPE.GIFT);
        lock (Host.Log) System.Console.WriteLine(string.Join("\n", Host.Log));
    }
}
