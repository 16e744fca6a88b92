/*
 * Checks level-wide behaviour in "Level 4": sections that show their children, the goal that leads
 * to the "Story" scene, and the pause menu with its volume rows, retry and main-menu entries. It
 * also covers sound volume and distance, the ambient fade and particle events. Tests start from
 * the LevelPlay constructor and drive input through Run. They then read scene objects,
 * Time.timeScale, the static fields VolumeOptions.soundVolume and SFXOptions.sfxVolume, and
 * ActiveScene.
 */
using UnityEngine;
using Xunit;

public class GameTests : LevelPlay
{
    [Fact]
    public void SectionShowsItsChildrenWhileAPlayerIsInside()
    {
        Run("");
        Assert.False(Shown("Torch 1"));
        // Both players are put inside the section at x 24.6, since the torches start hidden.
        p1.transform.position = new Vector3(24.6f, 1.05f, 0);
        p2.transform.position = new Vector3(24.6f, 1.05f, -2);
        Run("30 W D RightArrow UpArrow");
        Assert.True(Shown("Torch 1") && Shown("Torch 2"));
        Run("30 S A");
        // Player 1 has left, but player 2 is still inside, so the torches must stay shown.
        Assert.True(Shown("Torch 1"));
        Run("30 DownArrow LeftArrow");
        Assert.False(Shown("Torch 1"));
    }

    [Fact]
    public void GoalLetsPlayersDabFadesTheSoundAndOpensTheStory()
    {
        p1.transform.position = new Vector3(30, 1.05f, 0);
        p2.transform.position = new Vector3(24.6f, 1.05f, -1);
        Run("", "80 W D");
        Assert.True(p1.GetComponent<Animator>().GetBool("isDabbing"));
        AudioSource ambient = Get<AudioSource>("Camera Rig");
        Run("100");
        // Below half volume the scene is still "Level 4"; the switch to "Story" must come only
        // after the further 52.
        Assert.True(ambient.volume < 0.5f);
        Assert.Equal("Level 4", ActiveScene);
        Run("52");
        Assert.Equal("Story", ActiveScene);
    }

    [Fact]
    public void SecondPlayerInTheGoalOpensTheStoryHalfASecondLater()
    {
        p1.transform.position = new Vector3(30, 1.05f, 0);
        p2.transform.position = new Vector3(28, 1.05f, -1.5f);
        Run("", "90 W D RightArrow UpArrow");
        // With the second player arriving later, the scene has not changed yet at this point; it
        // does within the next 30.
        Assert.Equal("Level 4", ActiveScene);
        Run("30");
        Assert.Equal("Story", ActiveScene);
    }

    [Fact]
    public void StartPausesAndTheMenuRowsWork()
    {
        Run("", "T");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseMenu") && Shown("Menu Plate"));
        Run("20 W D");
        // While timeScale is 0, held movement must leave x at 0 to three decimals.
        Assert.Equal(0, p1.transform.position.x, 3);
        Run("10 A");
        Assert.Equal(0.9f, VolumeOptions.soundVolume, 3);
        Run("5 S", "", "10 A");
        Assert.Equal(0.9f, SFXOptions.sfxVolume, 3);
        Run("5 S", "", "5 S", "", "5 S", "", "E");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseMenu"));
        Run("T", "", "T", "20 W D");
        Assert.True(p1.transform.position.x > 0.5f);
    }

    [Fact]
    public void PauseFreezesInvokes()
    {
        Run("30", "T", "200");
        // While paused, the title's alpha stays 0; after Delete it must rise, showing that the
        // pending work resumes.
        Assert.Equal(0, Alpha("Title"));
        Run("Delete", "60");
        Assert.True(Alpha("Title") > 0);
    }

    [Fact]
    public void RetryReloadsTheLevelAndBRetriesToo()
    {
        Run("", "30 W D", "T", "5 S", "", "5 S", "", "E", "");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Find("Player 1").transform.position.x, 3);
        Run("", "30 W D", "T", "", "RightShift", "");
        // RightShift in the menu must reload the level too, putting player 1 back at x 0.
        Assert.Equal(0, Find("Player 1").transform.position.x, 3);
    }

    [Fact]
    public void MainMenuEntryLoadsTheMenuScene()
    {
        Run("", "T", "5 S", "", "5 S", "", "5 S", "", "E", "");
        Assert.Equal("Ms03_MainMenu", ActiveScene);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("JoiningMenu"));
    }

    [Fact]
    public void SoundsPlayAtTheSfxVolumeNearTheCameraOnly()
    {
        SFXOptions.sfxVolume = 0.5f;
        PickUpVase();
        float volume = p1.GetComponent<AudioSource>().lastVolume;
        // At sfxVolume 0.5, the played volume must land between 0.4 and 0.45, a little under the
        // option value.
        Assert.InRange(volume, 0.4f, 0.45f);
        Find("Spikes").transform.position = new Vector3(80, 0.5f, 0);
        Run("200");
        Assert.Equal("spikes out", Get<AudioSource>("Spikes").lastPlayed.name);
    }

    [Fact]
    public void AmbientSoundFadesInAndFollowsTheVolume()
    {
        AudioSource ambient = Get<AudioSource>("Camera Rig");
        Run("");
        Assert.InRange(ambient.volume, 0.5f, 0.55f);
        Run("160");
        Assert.Equal(1, ambient.volume, 3);
        Run("T", "20 A", "T", "");
        // Holding A in the pause menu takes the ambient volume from the 1 asserted above down to
        // 0.8.
        Assert.Equal(0.8f, ambient.volume, 3);
        Get<AmbientSound>("Camera Rig").ReduceAudioOverTime(1, 0.5f);
        Run("60");
        // A factor of 0.5 on the current 0.8 gives the expected 0.4.
        Assert.Equal(0.4f, ambient.volume, 3);
    }

    [Fact]
    public void ParticlesSwitchedByAnEvent()
    {
        Run("", "send Brazier ActivateAllParticles", "");
        Assert.True(Shown("Fire(Clone)") && Shown("Brazier Glow"));
        Run("send Brazier ActivateAllParticles", "");
        // A second ActivateAllParticles must not add another Fire(Clone), so exactly one child
        // with that name remains.
        Assert.Single(Find("Brazier").GetComponentsInChildren<Transform>(), t => t.name == "Fire(Clone)");
        Run("send Brazier DeactivateAllParticles", "");
        Assert.False(Shown("Fire(Clone)") || Shown("Brazier Glow"));
    }
}
