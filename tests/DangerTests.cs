/*
 * Checks the level's hazards and what follows a death. The hazards are the timed spikes, the
 * spiked block and the kill zone; after a death the player follows the partner, respawns,
 * checkpoints move the spawn points, and a second death ends the game. Each test starts from a
 * fresh "Level 4" built by the LevelPlay constructor. It places players by writing
 * transform.position directly, advances play with Run, and then asserts on Health, Animator flags,
 * AudioSource clip names, scene objects and positions.
 */
using UnityEngine;
using Xunit;

public class DangerTests : LevelPlay
{
    [Fact]
    public void RaisedSpikesHurtKnockBackAndPlayTheHitAnimation()
    {
        Run("20");
        // Player 2 starts at z -2.3 beside the spikes, and the later z > -2.3 check requires the
        // hit to knock it toward larger z.
        p2.transform.position = new Vector3(8, 1, -2.3f);
        Run("10 DownArrow RightArrow");
        // The strict bounds mean one hit must do damage but not kill from the full 10.
        Assert.True(Hp(p2) < 10 && Hp(p2) > 0);
        Assert.True(p2.GetComponent<Animator>().GetBool("isHit"));
        Run("20");
        Assert.True(p2.activeSelf);
        Assert.True(p2.transform.position.z > -2.3f);
        Assert.Equal("spikes out", Get<AudioSource>("Spikes").lastPlayed.name);
    }

    [Fact]
    public void LoweredSpikesDoNotHurt()
    {
        // The spikes are expected to be down by this point, so a player placed on them must keep
        // all 10 hp.
        Run("100");
        Assert.False(Bool("Spikes", "isUp"));
        p2.transform.position = new Vector3(8, 1, -3.5f);
        Run("20");
        Assert.Equal(10, Hp(p2));
        Assert.Contains("spikes in", Get<AudioSource>("Spikes").lastPlayed.name);
    }

    [Fact]
    public void SpikedBlockHurtsOnContactAndKnocksBack()
    {
        Run("");
        p1.transform.position = new Vector3(4, 1, -2.7f);
        // Going from 10 to 8 requires exactly 2 damage from the block's contact.
        Run("10 S D", "10");
        Assert.Equal(8, Hp(p1));
        Assert.True(p1.GetComponent<Animator>().GetBool("isHit"));
        Assert.True(p1.transform.position.z > -2.6f);
    }

    [Fact]
    public void DeadPlayerFollowsThePartnerThenReappearsOnItsLastGround()
    {
        Run("", "150 S A");
        Run("60");
        Assert.False(p1.activeSelf);
        // While dead, player 1 is held exactly at its partner's position.
        Assert.Equal(p2.transform.position, p1.transform.position);
        Assert.Equal("death", Find("Game").transform.GetChild(0).GetComponent<AudioSource>().lastPlayed.name);
        Run("60");
        Assert.True(p1.activeSelf);
        Assert.Equal(10, Hp(p1));
        // The respawn x must lie between -10 and -8, where player 1 last stood on ground after
        // walking with S and A.
        Assert.True(p1.transform.position.x < -8 && p1.transform.position.x > -10);
        Assert.Equal("respawn", Get<AudioSource>("Game").lastPlayed.name);
        Assert.NotNull(Find("Respawn Particles(Clone)"));
    }

    [Fact]
    public void SecondDeathIsGameOverAndBothStartAgainAtTheSpawnPoints()
    {
        Run("", "30 W D");
        p1.GetComponent<Health>().Kill();
        Run("10");
        p2.GetComponent<Health>().Kill();
        Run("10");
        // Both players dead at once is the game-over case, so neither may be active yet.
        Assert.False(p1.activeSelf || p2.activeSelf);
        Run("280");
        // After 280 more the players are still gone; they return only after the further 30, at the
        // two spawn points.
        Assert.False(p1.activeSelf);
        Run("30");
        Assert.True(p1.activeSelf && p2.activeSelf);
        Assert.Equal(new Vector3(0, 1, 0), p1.transform.position);
        Assert.Equal(new Vector3(0, 1, -2), p2.transform.position);
    }

    [Fact]
    public void WithoutAGroundPointTheDeadReappearsBesideThePartner()
    {
        // SetParent(null, true) keeps the child's world position but takes it out of Game's
        // hierarchy, which by the test's name leaves no ground point.
        Find("Game").transform.GetChild(0).SetParent(null, true);
        Run("");
        p1.GetComponent<Health>().Kill();
        Run("120");
        Assert.True(p1.activeSelf);
        // The respawn spot is the partner's position offset by -2 on x.
        Assert.Equal(p2.transform.position + new Vector3(-2, 0, 0), p1.transform.position);
    }

    [Fact]
    public void KillZoneKillsPlayersAndIgnoresVases()
    {
        Run("");
        p1.transform.position = new Vector3(23, 1, 0);
        GameObject vase = Find("Vase");
        vase.transform.position = new Vector3(23, 1, 3);
        Run("60");
        Assert.False(p1.activeSelf);
        Assert.True(vase.activeSelf);
        // The kill zone leaves the vase active, but the vase must have fallen below y -4.
        Assert.True(vase.transform.position.y < -4);
    }

    [Fact]
    public void CheckpointMovesTheSpawnPointAndHeals()
    {
        Run("");
        p1.GetComponent<Health>().Hp = 4;
        p1.transform.position = new Vector3(24.5f, 1, 0);
        Run("20 W D");
        Assert.Equal(10, Hp(p1));
        // The checkpoint replaces only SpawnPoints[0]; index 1 must keep "Spawn 2".
        Assert.Equal("Checkpoint 1", Get<Respawn>("Game").SpawnPoints[0].name);
        Assert.Equal("Spawn 2", Get<Respawn>("Game").SpawnPoints[1].name);
    }

    [Fact]
    public void PlayerOffScreenForTwoSecondsIsBroughtBesideThePartner()
    {
        Run("", "220 W D", "60");
        Assert.True((p1.transform.position - p2.transform.position).magnitude > 10);
        Run("100");
        // With precision 1 the distance is rounded to one decimal, so any gap from about 1.95 to
        // under 2.05 passes.
        Assert.Equal(2, (p1.transform.position - p2.transform.position).magnitude, 1);
    }
}
