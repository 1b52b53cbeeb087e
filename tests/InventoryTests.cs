using System;
using System.Linq;
using SelvaTec.Common;
using SelvaTec.Save;
using SelvaTec.Game.Component.Inven;
using SelvaTec.Component.UI;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class InventoryTests
{
    readonly ITestOutputHelper o;
    public InventoryTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        PlayData.Instance.ReleaseNewMember();
        Play.Scene("Game", 30);
        var im = UnityEngine.Object.FindObjectOfType<InventoryManager>();
        o.WriteLine("im " + (im != null) + " lists " + im.ListViews.Length + " " + string.Join(",", im.ListViews.Select(l => l.GetType().Name)));
        o.WriteLine("store " + im.StoreItemList.Length + " " + string.Join(",", im.StoreItemList.Select(l => l.StoreItem + "/" + l.PurchaseType)));
        Play.Tap("UIManager", "OnInventoryBtn");
        Play.Tap("UIManager", "OnStoreBtn");
        lock (Host.Log) foreach (var l in Host.Log) o.WriteLine(l);
    }
}
