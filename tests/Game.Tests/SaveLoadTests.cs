/*
 * Round-trips the static gameData and gameConfig state through the two save files in a temporary
 * directory that GAME_DATA_DIR points at. xUnit builds a new instance for each fact. The
 * constructor therefore gives every fact its own empty directory, and Dispose clears the variable
 * and deletes the directory. One fact saves chosen values, overwrites them in memory and loads, so
 * only the files can bring them back. The other loads with no files present.
 */
using System;
using System.IO;
using Xunit;

// Job 12 (first part): the save file "gameData" and the config "cfg_1" round-trip through
// gameData.gameDataSaveLoad and GameConfigSaveLoad; a missing file is written with the defaults.
public class SaveLoadTests : IDisposable
{
    /// <summary>
    /// A fresh GUID name keeps each instance's files apart from those of other instances and
    /// earlier runs.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));

    public SaveLoadTests()
    {
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void SaveThenLoadBringsBothFilesBack()
    {
        gameData.coinDt.holdingCoin = "12345";
        gameData.diaDt.freeDia = 7;
        gameConfig.gen.sndMusicVol = 0.25f;
        // The private reinforcement level and multiplier are saved as well.
        gameData.playerLeveldt.GSRocketReinLevel = 3;
        gameData.shopDt.GSDmgWeaponRocketRein = 2.5f;
        gameData.gameDataSaveLoad.save();
        GameConfigSaveLoad.save();

        // Other values in memory prove that the asserts below read what load took from the files.
        gameData.coinDt.holdingCoin = "1";
        gameData.diaDt.freeDia = 0;
        gameConfig.gen.sndMusicVol = 1f;
        gameData.playerLeveldt.GSRocketReinLevel = 1;
        gameData.shopDt.GSDmgWeaponRocketRein = 1f;
        gameData.gameDataSaveLoad.load();
        GameConfigSaveLoad.load();

        Assert.Equal("12345", gameData.coinDt.holdingCoin);
        Assert.Equal(7UL, gameData.diaDt.freeDia);
        Assert.Equal(0.25f, gameConfig.gen.sndMusicVol);
        Assert.Equal(3, gameData.playerLeveldt.GSRocketReinLevel);
        Assert.Equal(2.5f, gameData.shopDt.GSDmgWeaponRocketRein);
    }

    [Fact]
    public void MissingFilesAreCreatedWithTheCurrentValues()
    {
        gameData.coinDt.bestGetCoin = "42";
        gameData.gameDataSaveLoad.load();
        GameConfigSaveLoad.load();

        Assert.True(File.Exists(Path.Combine(dir, "gameData")));
        Assert.True(File.Exists(Path.Combine(dir, "cfg_1")));
        // The new gameData file holds the value set just before loading, so a load with no file
        // writes the in-memory state.
        Assert.Contains("\"bestGetCoin\":\"42\"", File.ReadAllText(Path.Combine(dir, "gameData")));
    }
}
