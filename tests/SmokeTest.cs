using OS;
using Xunit;

namespace Tests;

public class SmokeTest : GameTest
{
    [Fact]
    public void NewGameReachesTheSea()
    {
        StartNewGame();
        Assert.StartsWith("scene Sea", Game.Show());
        Assert.Equal(10, OffshoreSafetyManager.I.Platforms.Count);
        Assert.Equal(0, UnityEngine.StubRuntime.ExceptionCount);
    }
}
