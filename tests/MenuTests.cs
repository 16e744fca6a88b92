/*
 * Tests the main menu, the story and the screenshot scene by playing frames through Run. Results
 * are read from which objects exist, which texts carry the highlight colour, the option statics
 * and the active scene. MenuTests loads the menu in its constructor after Play has reset the input
 * methods, so its tests begin at the joining screen. The one exception reloads the menu after
 * setting both methods. JoinBoth and OpenOptions are shared input sequences that bring the menu to
 * a known state before a test's own steps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    public MenuTests()
    {
        // The base constructor runs first, so the menu loads with both input methods at None.
        Load("Ms03_MainMenu");
    }

    static void JoinBoth()
    {
        // E joins player 1 and RightControl joins player 2 within the same five frames. The 60
        // frames after give the main menu time to appear, since it is still hidden one frame after
        // joining.
        Run("", "5 E RightControl", "60");
    }

    [Fact]
    public void BothPlayersJoinAndTheMainMenuOpens()
    {
        // The statics record how each player joined: player 1's controller A gives Controller, and
        // player 2's RightControl gives KeyBoard.
        Run("", "5 P1A=1 RightControl", "");
        Assert.False(Shown("Player 1 Press A"));
        Assert.False(Shown("Start Text"));
        Assert.Equal(InputMethod.Controller, JoiningMenu.player1InputMethod);
        Assert.Equal(InputMethod.KeyBoard, JoiningMenu.player2InputMethod);
        Assert.False(Shown("MainMenu"));
        Run("60");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("JoiningMenu"));
        Assert.True(Highlighted("Play"));
    }

    [Fact]
    public void OnePlayerAloneDoesNotOpenTheMainMenu()
    {
        // With only player 1 joined, its prompt is replaced by particles, but the menu stays
        // closed even after 100 frames.
        Run("", "5 E", "100");
        Assert.False(Shown("Player 1 Press A"));
        Assert.True(Shown("Player 1 Particles"));
        Assert.True(Shown("Player 2 Press A"));
        Assert.False(Shown("Player 2 Particles"));
        Assert.False(Shown("MainMenu"));
    }

    [Fact]
    public void HighlightMovesAndStopsAtTheFirstAndLastEntry()
    {
        JoinBoth();
        // Each move is 5 frames of input followed by 20 idle frames. UpArrow at the top must leave
        // Play highlighted.
        Run("5 UpArrow", "20");
        Assert.True(Highlighted("Play"));
        Run("5 DownArrow", "20");
        Assert.True(Highlighted("Options"));
        Assert.False(Highlighted("Play"));
        // S, player 2's stick at -1 and DownArrow all move the same highlight down until Quit. E
        // on Quit must set the quit request.
        Run("5 S", "20", "5 P2Vertical=-1", "20", "5 DownArrow", "20");
        Assert.True(Highlighted("Quit"));
        Run("5 E");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MenuChangesWaitForThePanelAnimationAndClick()
    {
        JoinBoth();
        // E on Options plays the click and hides the main menu at once. The options menu appears
        // only after 30 more frames, by which time the panel's isOpen flag is false again.
        Run("5 DownArrow", "20", "E");
        Assert.False(Shown("MainMenu"));
        Assert.False(Shown("OptionsMenu"));
        Assert.Equal("click", Find("Menu Sound").GetComponent<AudioSource>().lastPlayed.name);
        Run("30");
        Assert.True(Shown("OptionsMenu"));
        Assert.False(Find("Stone Panel").GetComponent<Animator>().GetBool("isOpen"));
    }

    [Fact]
    public void AButtonHeldWhenAMenuOpensIsIgnored()
    {
        // E stays held from joining until 20 frames after the menu opens, yet Controls does not
        // open. Only a new press after a released frame opens it, two frames later.
        Run("", "60 E RightControl", "20 E");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Controls Screen"));
        Run("", "E", "2");
        Assert.True(Shown("Controls Screen"));
    }

    static void OpenOptions()
    {
        JoinBoth();
        Run("5 DownArrow", "20", "E", "30");
    }

    [Fact]
    public void VolumeBarsFillAndStopAtZeroAndHundred()
    {
        OpenOptions();
        Image bar = Find("Volume Bar").GetComponent<Image>();
        // Ten frames of A lower the volume from 1 to 0.9, a drop of 0.1. Two hundred frames of
        // RightArrow must stop at 1, and 150 frames of stick at -1 must stop at 0.
        Run("10 A");
        Assert.Equal(0.9f, bar.fillAmount, 3);
        Assert.Equal(0.9f, VolumeOptions.soundVolume, 3);
        Run("200 RightArrow");
        Assert.Equal(1f, bar.fillAmount, 3);
        Run("150 P1Horizontal=-1");
        Assert.Equal(0f, VolumeOptions.soundVolume, 3);
        Assert.Equal(1f, SFXOptions.sfxVolume, 3);
        // S moves to the SFX row. Twenty frames of A give 0.8, the same 0.01 per frame, while the
        // music volume stays at 0, so each bar has its own static.
        Run("", "5 S", "", "20 A");
        Assert.Equal(0.8f, Find("SFX Bar").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(0f, VolumeOptions.soundVolume, 3);
    }

    [Fact]
    public void QualityStepsAndStopsAtLowAndHigh()
    {
        OpenOptions();
        // Two S presses reach the quality row. In quality levels, Mid is 3, Low is 0 and High is
        // 5, and pressing past either end must leave the choice at Low or High.
        Run("5 S", "", "5 S", "");
        Assert.True(Highlighted("High"));
        Run("5 A", "");
        Assert.True(Highlighted("Mid"));
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Run("5 A", "", "5 A", "");
        Assert.True(Highlighted("Low"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Run("5 D", "", "5 D", "", "5 D", "");
        Assert.True(Highlighted("High"));
        Assert.Equal(5, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void FullscreenTogglesAndBackOrBReturns()
    {
        OpenOptions();
        Assert.True(Highlighted("On"));
        // Three S presses reach the fullscreen row. E turns fullscreen off and removes the
        // highlight from On, and a second E restores both.
        Run("5 S", "", "5 S", "", "5 S", "", "E");
        Assert.False(Screen.fullScreen);
        Assert.False(Highlighted("On"));
        Run("", "E");
        Assert.True(Screen.fullScreen);
        Assert.True(Highlighted("On"));
        // One more S and E go back to the main menu. From a reopened options menu, Q returns as
        // well.
        Run("5 S", "", "E", "30");
        Assert.True(Shown("MainMenu"));
        Run("5 DownArrow", "20", "E", "30", "Q", "30");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("OptionsMenu"));
    }

    [Fact]
    public void CreditsAndControlsReturnToTheMainMenu()
    {
        JoinBoth();
        // Two downs from Play reach Credits. Q leaves it, and so does reopening it with E and
        // leaving with RightControl.
        Run("5 DownArrow", "20", "5 DownArrow", "20", "E", "30");
        Assert.True(Shown("Credits Text"));
        Run("Q", "30");
        Assert.True(Shown("MainMenu"));
        Run("E", "30", "RightControl", "30");
        Assert.True(Shown("MainMenu"));

        // The controls menu is opened by calling LoadMenu directly, and a single E then returns to
        // the main menu.
        Find("Menu").GetComponent<MenuManager>().LoadMenu(MenuType.ControlsMenu, true, true, false);
        Assert.True(Shown("Controls Picture"));
        Run("", "E");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void PlayersWhoJoinedBeforeSkipToTheCredits()
    {
        // With both input methods already set when the menu reloads, joining is skipped and
        // credits show within 30 frames.
        JoiningMenu.player1InputMethod = InputMethod.KeyBoard;
        JoiningMenu.player2InputMethod = InputMethod.Controller;
        Load("Ms03_MainMenu");
        Run("30");
        Assert.True(Shown("CreditsMenu"));
        Assert.False(Shown("JoiningMenu"));
    }

    [Fact]
    public void PlayShowsTheControlsAndAStartsTheLevelAfterTheShowTime()
    {
        JoinBoth();
        // A RightControl press about 56 frames after the controls screen appears keeps the menu
        // scene. One about 116 frames after loads Level 4, so the show time ends between those two
        // points.
        Run("E", "");
        Assert.True(Shown("Controls Screen"));
        Run("50", "5 RightControl", "");
        Assert.Equal("Ms03_MainMenu", ActiveScene);
        Run("60", "5 RightControl");
        Assert.Equal("Level 4", ActiveScene);
    }

    [Fact]
    public void WithoutAMenuManagerTheControlsStillPreload()
    {
        // The component sits on a bare new object with no MenuManager, and LoadControls must still
        // show the controls screen one frame later.
        PreloadChosenLevel preload = new GameObject("Bare Preload").AddComponent<PreloadChosenLevel>();
        Run("");
        preload.LoadControls();
        Run("");
        Assert.True(Shown("Controls Screen"));
    }
}

public class StoryTests : Play
{
    public StoryTests()
    {
        Load("Story");
    }

    /// <summary>
    /// Returns the alpha of the text object named "Story Text " plus the given number.
    /// </summary>
    static float Alpha(int text)
    {
        return TextColor("Story Text " + text).a;
    }

    [Fact]
    public void TextsFadeOneAfterAnotherThenTheMenuOpens()
    {
        // Text 1 shows at frame 50, text 2 by frame 280 with text 1 gone, and text 3 by frame 500.
        // By frame 600 the ambient volume is below 1, and by frame 800 the menu scene is active
        // with its joining menu.
        Run("50");
        Assert.True(Alpha(1) > 0);
        Assert.Equal(0, Alpha(2));
        Run("230");
        Assert.True(Alpha(2) > 0);
        Assert.Equal(0, Alpha(1));
        Run("220");
        Assert.True(Alpha(3) > 0);
        AudioSource ambient = Find("Camera Rig").GetComponent<AudioSource>();
        Run("100");
        Assert.True(ambient.volume < 1);
        Run("200");
        Assert.Equal("Ms03_MainMenu", ActiveScene);
        Assert.True(Shown("JoiningMenu"));
    }

    [Fact]
    public void AButtonSkipsTheStory()
    {
        // One frame with player 2's A down, after 10 frames of story, leaves the story. The
        // trailing empty frame plays before the scene is checked.
        Run("10", "P2A=1", "");
        Assert.Equal("Ms03_MainMenu", ActiveScene);
    }
}

public class ScreenshotTests : Play
{
    [Fact]
    public void TurntableWritesABlankPngPerStep()
    {
        string folder = Path.Combine(Application.dataPath, "..", "Exported");
        // The Exported folder beside the data folder is deleted first, so only files written by
        // this run are counted.
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        Load("Screenshots");
        string printed = Printed(() => Run("12"));
        Assert.Contains("All done!", printed);
        // Twelve frames must print "All done!" and leave exactly eight files, Vase_0 to Vase_7,
        // compared in name order.
        Assert.Equal(Enumerable.Range(0, 8).Select(i => "Vase_" + i + ".png"),
            Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
        byte[] png = File.ReadAllBytes(Path.Combine(folder, "Vase_7.png"));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        // In a PNG the IHDR width sits in bytes 16 to 19 and the height in bytes 20 to 23, as
        // big-endian 32-bit integers, and both must equal the screen size.
        Assert.Equal(Screen.width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        Assert.Equal(Screen.height, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
    }
}
