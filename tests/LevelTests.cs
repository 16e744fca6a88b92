/*
 * Drives level scenes frame by frame and checks gameplay: the title fade, walking by keys or
 * sticks, gliding, the camera, picking up, carrying, dropping and throwing vases and players, and
 * exploding vases. Each test feeds Run lines, where the leading count is the number of frames to
 * play and the names after it are the inputs held during them. The tests then read positions,
 * animator integers, audio clips and spawned clones by object name. Every assertion is tied to
 * frame counts, so changing a speed or a timer in the scripts changes which checks hold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : LevelPlay
{
    [Fact]
    public void TitleFadesInPartByPartThenOut()
    {
        // The background is checked before the title text, which pins the order: after 40 frames
        // only the background has started to fade in.
        Run("40");
        Assert.True(Alpha("Title Background") > 0);
        Assert.Equal(0, Alpha("Title"));
        Run("40");
        Assert.Equal(1, Alpha("Title Background"));
        Assert.True(Alpha("Title") > 0);
        Assert.Equal(0, Alpha("Subtitle"));
        Run("45");
        Assert.True(Alpha("Subtitle") > 0);
        // After 40 + 40 + 45 + 145 = 270 frames, the background and subtitle are back at zero, so
        // the whole fade in and out must fit in that span.
        Run("145");
        Assert.Equal(0, Alpha("Title Background"));
        Assert.Equal(0, Alpha("Subtitle"));
    }

    [Fact]
    public void PlayersWalkWithAnimationParticlesAndSound()
    {
        // The empty first line plays one frame before any key is held. W with D moves player 1,
        // and RightArrow alone moves player 2.
        Run("", "20 W D RightArrow");
        Assert.True(p1.transform.position.x > 1);
        // Precision 2 compares to two decimals, so W and D held together must keep player 1 on z =
        // 0, moving along x only.
        Assert.Equal(0, p1.transform.position.z, 2);
        Assert.True(p2.transform.position.x > 0.5f && p2.transform.position.z < -2.5f);
        Assert.Equal(1, Int(p1, "walkingState"));
        Assert.Contains(p1.GetComponentsInChildren<Transform>(), t => t.name == "Player 1 Walking Dust(Clone)");
        // Twenty idle frames after release must bring walkingState back to 0, and the last clip
        // played must be the step sound.
        Run("20");
        Assert.Equal(0, Int(p1, "walkingState"));
        Assert.Equal("step", p1.GetComponent<AudioSource>().lastPlayed.name);
    }

    [Fact]
    public void ControllerPlayersWalkByTheirSticks()
    {
        // The input methods are set before Load, so the level starts with player 1 on a
        // controller. The keyboard D must then leave it at x 0.
        JoiningMenu.player1InputMethod = InputMethod.Controller;
        JoiningMenu.player2InputMethod = InputMethod.KeyBoard;
        Load("Level 4");
        GameObject player = Find("Player 1");
        Run("", "20 D");
        Assert.Equal(0, player.transform.position.x, 2);
        // A vertical stick value alone moves the player along both x and z, so stick input maps
        // onto a world diagonal.
        Run("20 P1Vertical=0.5");
        Assert.True(player.transform.position.x > 0.3f && player.transform.position.z > 0.3f);
    }

    [Fact]
    public void GlideEndsAfterATenthOfASecond()
    {
        // One frame after W D is released, player 1 still moves forward. Within 6 more frames it
        // has stopped, and 10 further frames must change x by less than 0.001.
        Run("", "20 W D");
        float released = p1.transform.position.x;
        Run("");
        Assert.True(p1.transform.position.x > released);
        Run("6");
        float stopped = p1.transform.position.x;
        Run("10");
        Assert.Equal(stopped, p1.transform.position.x, 3);
    }

    [Fact]
    public void KeyboardDiagonalsAreNotFaster()
    {
        // The test takes (0, 1, 0) as player 1's start, so this distance is the reference for one
        // straight-line walk of 30 frames.
        Run("", "30 W");
        float straight = (p1.transform.position - new Vector3(0, 1, 0)).magnitude;
        Run("30");
        Vector3 start = p2.transform.position;
        Run("30 UpArrow RightArrow");
        // Player 2 holds two arrows for the same 30 frames and must cover the same distance. If
        // the two inputs were summed, the distance would be about 1.41 times longer.
        Assert.Equal(straight, (p2.transform.position - start).magnitude, 2);
    }

    [Fact]
    public void NoWalkingInTheAir()
    {
        Run("");
        // The player is lifted to height 30 after the first frame. It falls for 30 frames, then W
        // D is held for 30 more: x must stay at -5, and y below 30 shows that it did fall.
        p1.transform.position = new Vector3(-5, 30, 0);
        Run("30", "30 W D");
        Assert.Equal(-5, p1.transform.position.x, 2);
        Assert.True(p1.transform.position.y < 30);
    }

    [Fact]
    public void CameraFollowsThePairAndBacksOffUpToItsLimit()
    {
        Transform camera = Find("Main Camera").transform;
        // The offset is measured before any frame from (0, 1, -1), which the test treats as the
        // pair's starting centre.
        Vector3 offset = camera.position - new Vector3(0, 1, -1);
        Run("", "60 W D RightArrow UpArrow", "60");
        Vector3 center = (p1.transform.position + p2.transform.position) / 2;
        Assert.Equal(offset.y, (camera.position - center).y, 1);
        // Walking player 1 away alone for 200 frames spreads the pair. The camera's height above
        // their centre grows to 1.5 times the starting offset and stops there.
        Run("200 W D", "100");
        center = (p1.transform.position + p2.transform.position) / 2;
        Assert.Equal(offset.y * 1.5f, (camera.position - center).y, 1);
    }

    [Fact]
    public void VaseIsPickedUpCarriedOnTopAndDroppedAtTheFeet()
    {
        // While the vase is carried, it sits at y 2.7 and its collider is a trigger. After the
        // drop, the collider is solid again.
        PickUpVase();
        GameObject vase = Find("Vase");
        Assert.Equal(2.7f, vase.transform.position.y, 2);
        Assert.True(vase.GetComponent<Collider>().isTrigger);
        Run("10 W A");
        Assert.Equal(p1.transform.position.x, vase.transform.position.x, 2);
        Assert.Equal(p1.transform.position.z, vase.transform.position.z, 2);
        // E drops the vase. Thirty frames later it rests at y 0.6, more than half a unit ahead of
        // player 1 on z.
        Run("10", "E", "30");
        Assert.Equal(0, Int(p1, "holdingState"));
        Assert.Equal(0.6f, vase.transform.position.y, 1);
        Assert.True(vase.transform.position.z > p1.transform.position.z + 0.5f);
        Assert.False(vase.GetComponent<Collider>().isTrigger);
        Assert.NotNull(Find("Dust(Clone)"));
    }

    [Fact]
    public void NothingInFrontPicksNothing()
    {
        Run("", "E", "30");
        Assert.Equal(0, Int(p1, "holdingState"));
        Assert.Null(p1.GetComponent<Picking>().GrabbedObject);
    }

    [Fact]
    public void CarriedPlayerBreaksFreeWithThreePresses()
    {
        // Ten frames of S D bring player 1 beside player 2 before E. Carried, player 2 sits at y
        // 3.2, half a unit above a carried vase at 2.7.
        Run("", "10 S D", "10", "E", "30");
        Assert.Equal(p2, p1.GetComponent<Picking>().GrabbedObject);
        Assert.True(p2.GetComponent<Movement>().PickedUp);
        Assert.Equal(3.2f, p2.transform.position.y, 1);
        // The empty lines release RightControl between presses. Two presses plus 30 frames keep
        // player 2 held; the third press frees it, and it lands back at y 1.
        Run("RightControl", "", "RightControl", "", "30");
        Assert.Equal(p2, p1.GetComponent<Picking>().GrabbedObject);
        Run("RightControl", "", "30");
        Assert.Null(p1.GetComponent<Picking>().GrabbedObject);
        Assert.False(p2.GetComponent<Movement>().PickedUp);
        Assert.Equal(1, p2.transform.position.y, 1);
    }

    [Fact]
    public void PlayerWhoIsPickingCannotBePickedUp()
    {
        // The players first walk toward each other, then press E and RightControl in the same
        // frame. Player 1's pick goes ahead, and player 2 grabs nothing.
        Run("", "10 S D", "10", "10 UpArrow RightArrow", "10");
        Run("E RightControl", "");
        Assert.True(p1.GetComponent<Picking>().IsPicking);
        Assert.Null(p2.GetComponent<Picking>().GrabbedObject);
    }

    [Fact]
    public void DropWhilePickingIsRefused()
    {
        // The second E comes one frame after the first, while the pick is still running, so it is
        // refused and the vase stays held.
        Run("", "20 W D", "10", "E", "", "E", "30");
        Assert.NotNull(p1.GetComponent<Picking>().GrabbedObject);
        Assert.Equal(1, Int(p1, "holdingState"));
    }

    [Fact]
    public void AimingShowsTheLandingAndBThrowsAlongTheArc()
    {
        PickUpVase();
        // Holding the left bumper for 10 frames spawns the landing marker, whose x (above 6) is
        // the predicted landing. Q with the bumper held throws; 90 frames later the marker is
        // gone, and the shards lie within 0.5 of that x.
        Run("10 P1LBumper=1");
        Transform marker = Find("Player 1 Landing Marker(Clone)").transform;
        float landing = marker.position.x;
        Assert.True(landing > 6);
        Run("Q P1LBumper=1");
        Run("90");
        Assert.Null(Find("Player 1 Landing Marker(Clone)"));
        Transform shards = Find("Fractured Vase(Clone)").transform;
        Assert.InRange(shards.position.x, landing - 0.5f, landing + 0.5f);
        Assert.Equal("throw", p1.GetComponent<AudioSource>().lastPlayed.name);
    }

    [Fact]
    public void ThrownPlayerLandsAndWalksAgain()
    {
        // The thrown player must come down at y 1, more than 4 units down z, and arrows must move
        // it again afterwards.
        Run("", "10 S D", "10", "E", "30", "Q", "80");
        Assert.Equal(1, p2.transform.position.y, 1);
        float landed = p2.transform.position.z;
        Assert.True(landed < -4);
        Run("20 DownArrow RightArrow");
        Assert.True(p2.transform.position.z < landed - 0.5f);
    }

    [Fact]
    public void ThrownVaseBreaksAndComesBackAfterTwentySeconds()
    {
        PickUpVase();
        // The vase breaks within 90 frames of Q, and the shards go within the next 150. A new Vase
        // clone is absent about 1040 frames after the throw and present by about 1100, back at its
        // start with respawn particles.
        Run("Q", "90");
        Assert.Null(Find("Vase"));
        Assert.NotNull(Find("Fractured Vase(Clone)"));
        Assert.NotNull(Find("Dust(Clone)"));
        Run("150");
        Assert.Null(Find("Fractured Vase(Clone)"));
        Run("800");
        Assert.Null(Find("Vase(Clone)"));
        Run("60");
        GameObject back = Find("Vase(Clone)");
        Assert.Equal(new Vector3(2.5f, 0.6f, 0), back.transform.position);
        Assert.NotNull(Find("Respawn Particles(Clone)"));
    }

    [Fact]
    public void DroppedVaseDoesNotBreak()
    {
        PickUpVase();
        // E drops instead of throwing, and 40 frames later the original Vase object still exists.
        Run("E", "40");
        Assert.NotNull(Find("Vase"));
        Assert.Null(Find("Fractured Vase(Clone)"));
    }

    [Fact]
    public void ExplodingVaseSetsOffItsNeighbourAndItsZoneGoes()
    {
        Run("", "25 W A", "10", "E", "30", "Q");
        int frames = 0;
        while (Find("Exploding Vase Explosion Zone") == null && frames++ < 200) Run("");
        // Counted from that zone, the neighbour survives 11 frames and is gone 3 frames later,
        // leaving its own zone.
        Run("11");
        Assert.NotNull(Find("Exploding Vase 2"));
        Run("3");
        Assert.Null(Find("Exploding Vase 2"));
        Assert.NotNull(Find("Exploding Vase 2 Explosion Zone"));
        // Forty frames later the first explosion object is gone, while a particle clone remains.
        Run("40");
        Assert.Null(Find("Exploding Vase Explosion"));
        Assert.NotNull(Find("Explosion Particles(Clone)"));
    }
}
