using UnityEngine;
using Xunit;

public class NavigationTests : GameTest
{
    [Fact]
    public void LoadingRunsIntoHome()
    {
        Assert.Equal(ObjectTag.HOME, EngineHost.CurrentScene);
        Assert.Equal(ObjectTag.HOME, GameState.scene);
        Assert.Equal(297, GameState.DataPlayer.Count);
        Assert.Contains("request: Tracking", Log.ToString());
    }
}
