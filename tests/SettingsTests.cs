using System.IO;
using UnityEngine;
using Xunit;

// The settings screen. Screen pixels of its parts: music slider y 538, sound slider y 422 (each
// 0 at x 320, 100 at x 704), fullscreen (282,269), vsync (512,269), reset (282,134),
// new game plus (512,134), close (934,691).
public class SettingsTests
{
    static void Script(params string[] lines)
    {
        new ScriptRunner(TextWriter.Null).Run(lines);
    }

    [Fact]
    public void SlidersSetTheVolumesThatCloseSaves()
    {
        Boot.Fresh("Settings");
        Script("wait 0.5", "drag 704 538 512 538", "drag 704 422 600 422");
        Assert.Equal(50, Boot.Find<WideSettingsGui>().musicVolume);
        Assert.Equal(100, SerialisationHelper.GetMusicVolume());

        Script("tap 934 691");

        Assert.Null(Boot.Find<WideSettingsGui>());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(50, SerialisationHelper.GetMusicVolume());
        Assert.Equal(73, SerialisationHelper.GetSoundVolume());
    }

    [Fact]
    public void VsyncAndFullscreenToggle()
    {
        Boot.Fresh("Settings");
        bool vSync = QualitySettings.vSyncCount > 0;
        Script("wait 0.5", "tap 512 269", "tap 282 269");

        Assert.Equal(!vSync, QualitySettings.vSyncCount > 0);
        Assert.True(Screen.fullScreen);
        Assert.True(SerialisationHelper.GetFullScreen());
        Assert.Equal("FullScreen_On", GameObject.Find("FullScreenButton").GetComponent<tk2dSprite>().CurrentSprite.name);
    }

    [Fact]
    public void ResetAsksThreeTimesThenWipesTheSave()
    {
        Boot.Fresh("Settings");
        SerialisationHelper.Get().SetTopScore(5000);
        tk2dTextMesh text = Boot.Find<WideSettingsGui>().resetButtonText;

        Script("wait 0.5", "tap 282 134");
        Assert.Equal("Are you\nsure?", text.text);
        Script("tap 282 134", "tap 282 134");
        Assert.Equal("Final\nAnswer?", text.text);
        Assert.Equal(5000, SerialisationHelper.Get().GetTopScore());

        Script("tap 282 134");

        Assert.Equal("InitialScene", Application.loadedLevelName);
        Assert.Equal(0, SerialisationHelper.Get().GetTopScore());
        Assert.Equal(1, SerialisationHelper.Get().GetParadigmLevel());
    }

    [Fact]
    public void WithTheDoorOpenNewGamePlusKeepsAceLevelTopScoreAndBestTime()
    {
        Boot.Fresh("Settings");
        SerialisationHelper.SetWhiteDragonKilled();
        SerialisationHelper.SetRedDragonKilled();
        SerialisationHelper.SetBlackDragonKilled();
        SerialisationHelper.Get().SetParadigmLevel(2);
        SerialisationHelper.Get().SetTopScore(5000);
        SerialisationHelper.Get().SetTopTopScore(3000);
        SerialisationHelper.Get().SetBestBestTime(42.5f);
        SerialisationHelper.SetMusicVolume(40);
        Boot.Again("Settings");

        Script("wait 0.5", "tap 282 134", "tap 282 134", "tap 282 134", "tap 282 134");
        Assert.Equal("Settings", Application.loadedLevelName);
        Assert.True(Boot.Find<WideSettingsGui>().NewGamePlusButton.gameObject.active);

        Script("tap 512 134");

        Assert.Equal("InitialScene", Application.loadedLevelName);
        Assert.Equal(3, SerialisationHelper.Get().GetParadigmLevel());
        Assert.Equal(5000, SerialisationHelper.Get().GetTopTopScore());
        Assert.Equal(42.5f, SerialisationHelper.Get().GetBestBestTime());
        Assert.Equal(100, SerialisationHelper.GetMusicVolume());
        Assert.False(SerialisationHelper.GetDoorOpen());
    }
}
