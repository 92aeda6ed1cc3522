/*
 * Drives a ghost and a wich in the Tree scene frame by frame and checks their movement, the harm
 * they do to the tree and the hero, how the hero's bullets hurt and kill them, and the particles
 * and camera shake that follow. Spawn takes a free enemy from the scene, places it and sets its
 * direction from the sign of x. Hit fires a real bullet through the program's commands and moves
 * it onto the target.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static T Spawn<T>(float x, float y) where T : Enemy
    {
        T enemy = TestScene.Free<T>();
        enemy.transform.position = new Vector3(x, y, 0);
        enemy.direction = x < 0 ? -1 : 1;
        enemy.gameObject.SetActive(true);
        return enemy;
    }

    /// <summary>Fires the hero's next bullet and puts it on the enemy.</summary>
    static GameObject Hit(Enemy enemy)
    {
        // Thirteen frames of 0.02 s are 0.26 s, past the quarter second the hero must wait between
        // shots, so a shot from an earlier Hit cannot block this one.
        Program.Run("wait 13");
        Program.Run("fire");
        GameObject bullet = GameObject.FindGameObjectsWithTag("Bullet")[0];
        bullet.transform.position = enemy.transform.position;
        // One frame lets the bullet's contact with the enemy be handled before the caller checks
        // the result.
        Program.Run("wait 1");
        return bullet;
    }

    [Fact]
    public void Job12_AGhostFliesOnASineToTheTreeAndCostsItOneLifeAndShakesTheCamera()
    {
        TestScene.Load("Tree");
        Ghost ghost = Spawn<Ghost>(-3, 0);
        int deaths = 0;
        ghost.death = delegate { deaths++; };
        TestScene.Frames(10);
        // The ghost moves speed units along x each frame, so from −3 ten frames give −3 + 10 ×
        // speed, while its local y leaves 0 on the sine path.
        Assert.Equal(-3 + 10 * ghost.speed, ghost.transform.position.x, 3);
        Assert.NotEqual(0, ghost.transform.localPosition.y);
        // Waits up to 40 frames for the tree to lose one life; the check after 55 more frames
        // shows the ghost costs it only that one.
        TestScene.Until(() => TestScene.Level.treeLife == 9, 40);
        Assert.Equal(1, deaths);
        TestScene.Frames(3);
        // A few frames after the hit the camera is off the world's x, which is the shake.
        Assert.NotEqual(TestScene.Level.world.position.x, Camera.main.transform.position.x);
        TestScene.Frames(55);
        Assert.False(ghost.gameObject.activeSelf);
        Assert.Equal(9, TestScene.Level.treeLife);
    }

    [Fact]
    public void Job12_ABulletHurtsAGhostWithLifeLeft_AndKillsItOtherwise()
    {
        TestScene.Load("Tree");
        Ghost ghost = Spawn<Ghost>(-7, 0);
        int deaths = 0;
        ghost.death = delegate { deaths++; };
        GameObject bullet = Hit(ghost);
        Assert.False(bullet.activeSelf);
        // One hit takes life from maxLife to maxLife − 1 without calling death; the second kills
        // it, and life is back at maxLife.
        Assert.Equal(ghost.maxLife - 1, ghost.life);
        Assert.Equal(0, deaths);
        Assert.NotNull(TestScene.Named("Water Particles(Clone)"));
        Hit(ghost);
        Assert.Equal(ghost.maxLife, ghost.life);
        Assert.Equal(1, deaths);
        TestScene.Frames(55);
        Assert.False(ghost.gameObject.activeSelf);
        // After the 55 frames the ghost is inactive and the sprite under its first child's second
        // child has faded to alpha 0.
        Assert.Equal(0, ghost.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void Job13_AWichFacesItsWayAndCastsAGrowingFireBallAtTheHeroEveryTwoSeconds()
    {
        TestScene.Load("Tree");
        Wich wich = Spawn<Wich>(-4, -1);
        wich.t = Time.time;
        wich.StartCoroutine(wich.AttackCoroutine());
        TestScene.Frames(1);
        // Spawned at x = −4 the wich has direction −1 and faces that way by a 180° turn about y.
        Assert.Equal(Quaternion.Euler(0, 180, 0), wich.transform.rotation);
        // A cast every two seconds is 100 frames of 0.02 s; 110 leaves some margin.
        TestScene.Until(() => TestScene.Named("Fire Ball") != null, 110);
        GameObject fireBall = TestScene.Named("Fire Ball");
        // 25 frames after it appears the ball is part grown and floats with gravity 0; 30 frames
        // later it is full size, falls with gravity 1 and flies toward larger x.
        TestScene.Frames(25);
        Assert.InRange(fireBall.transform.localScale.x, 0.3f, 0.7f);
        Assert.Equal(0, fireBall.GetComponent<Rigidbody2D>().gravityScale);
        TestScene.Frames(30);
        Assert.Equal(Vector3.one, fireBall.transform.localScale);
        Assert.Equal(1, fireBall.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(fireBall.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Rigidbody2D>(), body => body.name == "Fire Ball");
        // 25 + 30 + 50 = 105 frames since the first ball appeared, past the 100 of the two-second
        // period, so a second ball is out while the first still exists.
        TestScene.Frames(50);
        Assert.Equal(2, System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<Rigidbody2D>(), body => body.name == "Fire Ball").Length);
    }

    [Fact]
    public void Job13_ABulletHurtsAWich_AndKillsItWithDeathParticles()
    {
        TestScene.Load("Tree");
        Wich wich = Spawn<Wich>(-4, -1);
        int deaths = 0;
        wich.death = delegate { deaths++; };
        Hit(wich);
        Assert.Equal(wich.maxLife - 1, wich.life);
        // Life 1 makes the next hit the last, whatever maxLife is.
        wich.life = 1;
        Hit(wich);
        Assert.False(wich.gameObject.activeSelf);
        Assert.Equal(1, deaths);
        Assert.Equal(wich.maxLife, wich.life);
        Assert.NotNull(TestScene.Named("Death Particles(Clone)"));
    }
}
