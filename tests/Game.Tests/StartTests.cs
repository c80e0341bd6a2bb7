using System.IO;
using Xunit;

// Job 1: app start.
public class StartTests
{
    [Fact]
    public void FirstStartCreatesSaveWithFirstPlayDefaultsAndReachesTitle() { Isolated.Run(FirstStart); }

    static void FirstStart()
    {
        string dir = Isolated.Boot();
        Assert.True(File.Exists(Path.Combine(dir, "gameData")));
        Assert.True(File.Exists(Path.Combine(dir, "cfg_1")));
        Assert.Equal("5000", gameData.coinDt.holdingCoin);
    }
}
