using SelvaTec.Save;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FrontNewBootsThroughDirectorBase()
    {
        Play.Scene("Front_New");
        Assert.Equal("Front_New", Host.CurrentScene);
        Assert.True(Play.Logged("Load Start?"));
        Assert.NotNull(PlayData.Instance);
    }
}
