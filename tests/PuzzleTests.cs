/*
 * Checks the level's puzzle pieces: pressure plates, the doors and gate they open, moving
 * platforms and targets. Tests place players and vases by setting transforms, throw vases with
 * Throws.Onto, play frames with Run, and read the scripts' state flags by name with Bool.
 * Scenes.Set writes a field such as a plate's rule or a platform's target before frames run, so
 * the scripts start with it. Each outcome depends on frame counts and on the object names in the
 * level.
 */
using UnityEngine;
using Xunit;

public class PuzzleTests : LevelPlay
{
    [Fact]
    public void PlayerOnThePlateOpensTheDoorThenStartsThePlatform()
    {
        // Seventy-five frames of W D take player 1 onto the plate. The platform is still at x 21
        // ten frames after the door opens and has left 30 frames later. Walking off releases the
        // plate, but this door stays open.
        Run("", "75 W D", "");
        Assert.True(Bool("Pressure Plate", "isPressed"));
        Assert.True(Bool("Door", "isOpen"));
        Run("10");
        Assert.Equal(21, Find("Moving Platform").transform.position.x, 3);
        Run("30");
        Assert.True(Find("Moving Platform").transform.position.x > 21);
        Run("20 S A", "10");
        Assert.False(Bool("Pressure Plate", "isPressed"));
        Assert.True(Bool("Door", "isOpen"));
    }

    [Theory]
    [InlineData(ObjectRegulations.None, false, false)]
    [InlineData(ObjectRegulations.PlayersOnly, true, false)]
    [InlineData(ObjectRegulations.ObjectsOnly, false, true)]
    [InlineData(ObjectRegulations.All, true, true)]
    public void PlateCountsByItsRule(ObjectRegulations rule, bool byPlayer, bool byVase)
    {
        // The rule is written before the first frame. Player 1 placed at (6, 1.1, 0) is checked
        // first, then the vase at (6, 0.7, 0) after the player moves off, each given 10 frames to
        // register.
        Scenes.Set(Get<PressurePlate>("Pressure Plate"), "objectsAllowed", rule);
        Run("");
        p1.transform.position = new Vector3(6, 1.1f, 0);
        Run("10");
        Assert.Equal(byPlayer, Bool("Pressure Plate", "isPressed"));
        p1.transform.position = new Vector3(0, 1, 0);
        Find("Vase").transform.position = new Vector3(6, 0.7f, 0);
        Run("10");
        Assert.Equal(byVase, Bool("Pressure Plate", "isPressed"));
    }

    [Fact]
    public void ReversibleSystemClosesWhenTheVaseLeaves()
    {
        Run("");
        GameObject vase = Find("Vase");
        // The Vase Door opens within 10 frames of the vase landing on its plate. Moving the vase 4
        // units off releases the plate and closes the door within 5 frames, unlike the door in the
        // first test.
        vase.transform.position = new Vector3(6, 0.7f, 3);
        Run("10");
        Assert.True(Bool("Vase Door", "isOpen"));
        vase.transform.position = new Vector3(2, 0.7f, 3);
        Run("5");
        Assert.False(Bool("Vase Plate", "isPressed"));
        Assert.False(Bool("Vase Door", "isOpen"));
    }

    [Fact]
    public void ThrownVasePressesThePlateOnlyForAMoment()
    {
        Run("");
        Throws.Onto(Find("Vase"), new Vector3(6, 0.6f, 3));
        bool opened = false;
        // The landing frame isn't fixed, so the door is polled for up to 60 frames. Ten frames
        // after it opens, the vase is gone and the door has closed again.
        for (int i = 0; i < 60 && !opened; i++)
        {
            Run("");
            opened = Bool("Vase Door", "isOpen");
        }
        Assert.True(opened);
        Run("10");
        Assert.Null(Find("Vase"));
        Assert.False(Bool("Vase Door", "isOpen"));
    }

    [Fact]
    public void ExplosionKeepsThePlateOnAfterItsZoneIsGone()
    {
        Run("");
        // The exploding vase is set to land at z 4.2. Sixty frames after the plate is pressed, the
        // explosion zone is gone but the door stays open.
        Throws.Onto(Find("Exploding Vase"), new Vector3(6, 0.6f, 4.2f));
        Run("30");
        Assert.True(Bool("Vase Plate", "isPressed"));
        Assert.True(Bool("Vase Door", "isOpen"));
        Run("60");
        Assert.Null(Find("Exploding Vase Explosion Zone"));
        Assert.True(Bool("Vase Door", "isOpen"));
    }

    [Fact]
    public void PlatformTravelsWaitsReturnsAndCarriesItsRiders()
    {
        Run("");
        // Both players stand on the platform at x 21. Once activated, it reaches 23 within 105
        // frames carrying them, is still there 40 frames later, and is back at 21 with both riders
        // 150 frames after that.
        p1.transform.position = new Vector3(21, 1.05f, 0);
        p2.transform.position = new Vector3(21, 1.05f, -2);
        Get<MovingPlatform>("Moving Platform").SetActivationState(true);
        Run("105");
        Transform platform = Find("Moving Platform").transform;
        Assert.Equal(23, platform.position.x, 2);
        Assert.Equal(23, p1.transform.position.x, 1);
        Assert.Equal(23, p2.transform.position.x, 1);
        Run("40");
        Assert.Equal(23, platform.position.x, 2);
        Run("150");
        Assert.Equal(21, platform.position.x, 2);
        Assert.Equal(21, p1.transform.position.x, 1);
        Assert.Equal(21, p2.transform.position.x, 1);
    }

    [Fact]
    public void PlatformReachesItsLocalTargetUnderATurnedParentAndReturns()
    {
        GameObject holder = new GameObject("Turned Holder");
        holder.transform.position = new Vector3(10, 0, 0);
        // A 90° turn about y maps local (2, 0, 0) to world (10, 0, -2). The platform must still
        // end within 0.01 of local (2, 0, 0) and then return to its local origin.
        holder.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject platform = new GameObject("Turned Platform");
        platform.transform.SetParent(holder.transform, false);
        Scenes.Set(platform.AddComponent<MovingPlatform>(), "newPosition", new Vector3(2, 0, 0));
        Run("160");
        Assert.True((platform.transform.localPosition - new Vector3(2, 0, 0)).magnitude < 0.01f);
        Run("210");
        Assert.True(platform.transform.localPosition.magnitude < 0.01f);
    }

    [Fact]
    public void TargetsHitByVasesOpenTheGateAndReset()
    {
        PickUpVase();
        // Player 1 walks to a throwing spot and hits Target 1, which stays hit while the gate is
        // shut. Vase 2 thrown onto Target 2 opens the gate, and both targets are reset.
        Run("50 W A", "10", "65 W D", "10", "Q", "120");
        Assert.True(Bool("Target 1", "isHit"));
        Assert.False(Bool("Target Gate", "isOpen"));
        Throws.Onto(Find("Vase 2"), new Vector3(12.2f, 1.5f, 5.5f));
        Run("40");
        Assert.True(Bool("Target Gate", "isOpen"));
        Assert.False(Bool("Target 1", "isHit"));
        Assert.False(Bool("Target 2", "isHit"));
    }

    [Fact]
    public void PlayerDoesNotTurnATargetOn()
    {
        Run("");
        // Player 1, placed at (12, 1, 4) and walking W D for 10 frames, must not set Target 1 as
        // hit.
        p1.transform.position = new Vector3(12, 1, 4);
        Run("10 W D");
        Assert.False(Bool("Target 1", "isHit"));
    }
}
