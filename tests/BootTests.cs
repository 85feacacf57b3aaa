using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void InitialSceneMakesTheServicesAndLoadsTheTown()
    {
        Boot.Fresh();
        EngineHost.RunFor(1f);

        Assert.Equal("NewOverworldLandscape", Application.loadedLevelName);
        Assert.NotNull(Boot.Find<Database>());
        Assert.NotNull(Boot.Find<LifetimeStats>());
        Assert.NotNull(Boot.Find<FontLoader>());
        Assert.NotNull(Boot.Find<Socialite>());
        Assert.Equal("___Fresh New Player___", Boot.Find<Player>().name);
        Assert.False(string.IsNullOrEmpty(SerialisationHelper.GetPlayerString()));
    }
}
