/*
 * Drives the hero in the Tree scene through program commands and direct axis input, checking
 * walking with acceleration and sprite turning, the jump and second jump, passing up through a
 * platform, shooting pooled bullets with a cooldown and sound, and the knockback from a wich's
 * fire ball.
 */
using UnityEngine;
using Xunit;

public class HeroTests
{
    /// <summary>
    /// Read through getters rather than stored, because each test's TestScene.Load rebuilds the
    /// scene and the hero with it.
    /// </summary>
    static Player Hero { get { return TestScene.Level.wilfrido; } }
    static Rigidbody2D Body { get { return Hero.GetComponent<Rigidbody2D>(); } }
    static Animator Animator { get { return Hero.transform.GetChild(0).GetComponent<Animator>(); } }

    [Fact]
    public void Job8_TheAxisWalksTheHeroWithAccelerationAndTurnsItsSprite()
    {
        TestScene.Load("Tree");
        Player2DMove move = Hero.GetComponent<Player2DMove>();
        float start = Hero.transform.position.x;
        Program.Run("right 20");
        Assert.True(Hero.transform.position.x > start + 1);
        // After 20 frames of full input the speed has reached its cap; the sprite child's x scale
        // turns negative when walking right.
        Assert.Equal(move.speed, move.moveVector.x);
        Assert.True(Hero.transform.GetChild(0).localScale.x < 0);
        Assert.True(Animator.GetBool("Walk"));
        Program.Run("left 1");
        // One frame of opposite input removes exactly one acceleration step from the speed.
        Assert.Equal(move.speed - move.acceleration, move.moveVector.x, 3);
        Assert.True(Hero.transform.GetChild(0).localScale.x > 0);
        Program.Run("wait 20");
        // Twenty idle frames ease the speed to exactly 0 and clear the Walk flag.
        Assert.Equal(0, move.moveVector.x);
        Assert.False(Animator.GetBool("Walk"));
    }

    [Fact]
    public void Job8_TheDeadZoneHoldsSpeed_EasingStopsAtZero_AndWithoutAccelerationSpeedFollowsInput()
    {
        TestScene.Load("Tree");
        Player2DMove move = Hero.GetComponent<Player2DMove>();
        Input.SetAxis("Horizontal", 0.09f);
        TestScene.Frames(3);
        // 0.09 lies in the dead zone, so three frames of it leave the hero still.
        Assert.Equal(0, move.moveVector.x);
        Input.SetAxis("Horizontal", -1);
        TestScene.Frames(2);
        // With a larger step, the easing from a leftward speed must stop at 0 and not pass into
        // positive values.
        move.acceleration = 0.3f;
        Input.SetAxis("Horizontal", 0);
        TestScene.Frames(4);
        Assert.Equal(0, move.moveVector.x);
        // Without acceleration the speed is input times speed at once: 0.5 × speed after one
        // frame.
        move.accelerated = false;
        Input.SetAxis("Horizontal", 0.5f);
        TestScene.Frames(1);
        Assert.Equal(0.5f * move.speed, move.moveVector.x);
        // Input's axes are static and its EndFrame clears only buttons and keys, so the axis is
        // reset here for later tests.
        Input.SetAxis("Horizontal", 0);
    }

    [Fact]
    public void Job9_JumpLands_AndASecondJumpAtHalfForceComesOnlyAfterItsTime()
    {
        TestScene.Load("Tree");
        Player2DJump jump = Hero.GetComponent<Player2DJump>();
        Program.Run("jump");
        Assert.True(jump.Pjump);
        // A first jump sets the vertical speed to Pforce exactly.
        Assert.Equal(jump.Pforce, Body.velocity.y);
        Assert.True(Animator.GetBool("Jump"));
        Program.Run("jump");
        // An immediate second jump is ignored: the speed is still well above the half force a
        // second jump would set.
        Assert.True(Body.velocity.y > jump.Pforce / 2 + 1);
        Program.Run("wait 10");
        Program.Run("jump");
        // After ten frames a second jump is allowed and sets the speed to half the force.
        Assert.Equal(jump.Pforce / 2, Body.velocity.y);
        TestScene.Until(() => !jump.Pjump, 100);
        Assert.False(Animator.GetBool("Jump"));
        TestScene.Frames(5);
        // Five frames after landing, the bottom of the hero's collider rests on the floor's top,
        // to 2 decimal places.
        Assert.Equal(TestScene.Named("Floor").GetComponent<Collider2D>().bounds.max.y, Hero.GetComponent<Collider2D>().bounds.min.y, 2);
    }

    [Fact]
    public void Job9_WalkingOffALedgeCountsAsAJumpThatAllowsASecondJump()
    {
        TestScene.Load("Tree");
        Player2DJump jump = Hero.GetComponent<Player2DJump>();
        // Placed at x = 9 the hero falls off the ledge, which sets Pjump; the jump that follows
        // counts as the second, at half force.
        Hero.transform.position = new Vector3(9, -1.7f, 0);
        TestScene.Until(() => jump.Pjump, 20);
        Program.Run("jump");
        Assert.Equal(jump.Pforce / 2, Body.velocity.y);
    }

    [Fact]
    public void Job9_AirSpeedIsKeptAndGroundSpeedRestoredOnLanding()
    {
        TestScene.Load("Tree");
        Player2DMove move = Hero.GetComponent<Player2DMove>();
        Program.Run("right 2");
        Program.Run("jump");
        // Jumping from a run drops the speed from 5 to 2.5 and turns acceleration off; landing
        // restores both.
        Assert.Equal(2.5f, move.speed);
        Assert.False(move.accelerated);
        TestScene.Until(() => !Hero.GetComponent<Player2DJump>().Pjump, 100);
        Assert.Equal(5, move.speed);
        Assert.True(move.accelerated);
    }

    [Fact]
    public void Job10_TheHeroJumpsUpThroughAPlatformAndLandsOnIt()
    {
        TestScene.Load("Tree");
        Collider2D collider = Hero.GetComponent<Collider2D>();
        Collider2D platform = TestScene.Named("Platform").GetComponent<Collider2D>();
        Hero.transform.position = new Vector3(-5, -1.7f, 0);
        Program.Run("jump");
        bool passedThrough = false;
        // The trigger state lasts only while passing up through, so it is gathered across frames
        // rather than checked at the end.
        TestScene.Until(delegate
        {
            passedThrough |= collider.isTrigger;
            return passedThrough && !Hero.GetComponent<Player2DJump>().Pjump;
        }, 150);
        TestScene.Frames(5);
        Assert.False(collider.isTrigger);
        Assert.Equal(platform.bounds.max.y, collider.bounds.min.y, 2);
    }

    [Fact]
    public void Job11_Fire1ShootsAPooledBulletTheWayTheHeroFaces_OncePerQuarterSecond()
    {
        TestScene.Load("Tree");
        PlayerShoot shoot = Hero.GetComponent<PlayerShoot>();
        Program.Run("fire");
        GameObject bullet = Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        // At load the hero faces left, so the bullet leaves at the aim's x with speed −12.
        Assert.Equal(shoot.aim.position.x, bullet.transform.position.x);
        Assert.Equal(-12, bullet.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(shoot.aim.GetChild(0).GetComponent<Animator>().GetBool("Shoot"));
        Assert.True(LevelAudioManager.levelAudioManagerClass.sfxAudioSources[0].gameObject.activeSelf);
        Program.Run("fire");
        // A second fire within the cooldown adds no bullet.
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        Program.Run("right 1");
        // Turning right and waiting fill 13 frames, 0.26 s, past the quarter second, and the new
        // bullet flies right.
        Program.Run("wait 12");
        Program.Run("fire");
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
        Assert.Equal(2, bullets.Length);
        Assert.True(bullets[1].GetComponent<Rigidbody2D>().velocity.x > 0);
        // The first bullet is still out after the 235-frame wait and goes inactive within two more
        // frames.
        Program.Run("wait 235");
        Assert.True(bullet.activeSelf);
        Program.Run("wait 2");
        Assert.False(bullet.activeSelf);
    }

    [Fact]
    public void Job11_WithEveryBulletOutNothingIsFiredAndNoSoundPlays()
    {
        TestScene.Load("Tree");
        // Twenty frames between shots keep each one past the cooldown, so five bullets go out.
        for (int i = 0; i < 5; i++)
        {
            Program.Run("fire");
            Program.Run("wait 20");
        }
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Bullet").Length);
        Program.Run("fire");
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Bullet").Length);
        // With no bullet free, fire adds nothing and leaves every sound-effect source inactive.
        Assert.DoesNotContain(LevelAudioManager.levelAudioManagerClass.sfxAudioSources, source => source.gameObject.activeSelf);
    }

    [Fact]
    public void Job14_AFireBallKnocksTheHeroAwayAndUpAndIsDestroyed()
    {
        TestScene.Load("Tree");
        Wich wich = TestScene.Free<Wich>();
        wich.transform.position = new Vector3(-6, -1, 0);
        wich.direction = -1;
        wich.gameObject.SetActive(true);
        // The cast is made by hand from x = −6 with direction −1; the wait ends once the ball
        // leaves the active hierarchy.
        wich.CastFireBall();
        GameObject fireBall = TestScene.Named("Fire Ball");
        TestScene.Until(() => !fireBall.activeInHierarchy, 250);
        TestScene.Frames(2);
        // Two frames later the hero is moving right and up, an explosion has been spawned and the
        // camera is shaken.
        Assert.True(Body.velocity.x > 0);
        Assert.True(Body.velocity.y > 0);
        Assert.NotNull(TestScene.Named("Explosion(Clone)"));
        Assert.NotEqual(TestScene.Level.world.position.x, Camera.main.transform.position.x);
    }
}
