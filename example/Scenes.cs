using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scenes that Unity's scene files hold in the real game, from the project's own
/// components with the values a scene would give them. No art: renderers get colours only.
/// </summary>
public static class Scenes
{
    /// <summary>The layer of the floor and the platform, which the hero's masks name.</summary>
    public const int FloorLayer = 8;

    public static void Register()
    {
        SceneManager.Register("Lobby", Lobby);
        SceneManager.Register("Loading", delegate { new GameObject("Loading").AddComponent<LoadingManager>(); });
        SceneManager.Register("Tree", Tree);
        SceneManager.Register("Credits", delegate { new GameObject("Credits").AddComponent<Credits>(); });
    }

    static void Lobby()
    {
        GameObject lobby = new GameObject("Lobby");
        lobby.AddComponent<Lobby>();
        LobbyManager lobbyManager = lobby.AddComponent<LobbyManager>();
        Make("Play", lobby.transform, 0, 0).AddComponent<Button>().onClick.AddListener(lobbyManager.Play);
    }

    static void Tree()
    {
        GameObject waterParticles = Effect("Water Particles", 0.4f);
        GameObject deathParticles = Effect("Death Particles", 0.9f);
        deathParticles.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
        GameObject explosion = Effect("Explosion", 0.9f);
        GameObject buildParticles = Effect("Build Particles", 1.4f);
        GameObject fireBall = new GameObject("Fire Ball");
        fireBall.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(fireBall, 0.5f, 0.5f, true);
        fireBall.AddComponent<SpriteRenderer>().color = new Color(1, 0.4f, 0);
        fireBall.AsPrefab();

        // The world rises with the tree and holds the floor, the platform, the enemies and their spawners.
        GameObject world = new GameObject("World");
        Box(Make("Floor", world.transform, 0, -3), 16, 1, false).gameObject.layer = FloorLayer;
        Box(Make("Platform", world.transform, -5, -0.2f), 3, 0.3f, false).gameObject.layer = FloorLayer;
        GameObject tree = Make("Tree", null, 0, 5);
        Box(tree, 2, 10, true);
        SpriteRenderer treeRenderer = tree.AddComponent<SpriteRenderer>();
        treeRenderer.material = new Material();

        GameObject enemies = Make("Enemies", world.transform, 0, 0);
        for (int i = 0; i < 12; i++)
        {
            GameObject ghostObject = Make("Ghost " + i, enemies.transform, 0, 0);
            ghostObject.SetActive(false);
            Box(ghostObject, 0.8f, 0.8f, true);
            Ghost ghost = ghostObject.AddComponent<Ghost>();
            ghost.life = 2;
            ghost.speed = 0.04f;
            ghost.amplitude = 0.5f;
            ghost.color = new Color(0.8f, 0.9f, 1);
            ghost.waterParticlesPrefab = waterParticles;
            GameObject body = Make("Body", ghostObject.transform, 0, 0);
            for (int j = 0; j < 4; j++)
            {
                Make("Sprite " + j, body.transform, 0, 0).AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject wichObject = Make("Wich " + i, enemies.transform, 0, 0);
            wichObject.SetActive(false);
            Box(wichObject, 1, 1.2f, true);
            Wich wich = wichObject.AddComponent<Wich>();
            wich.life = 3;
            wich.fireBall = fireBall;
            wich.timetoGenerateFireBall = 1;
            wich.deathParticles = deathParticles;
            wich.waterParticlesPrefab = waterParticles;
            GameObject body = Make("Body", wichObject.transform, 0, 0);
            for (int j = 0; j < 8; j++)
            {
                Make(j == 7 ? "Wand" : "Part " + j, body.transform, j == 7 ? -0.6f : 0, j == 7 ? 0.3f : 0);
            }
        }

        GameObject hero = Make("Wilfrido", null, -2, -1.7f);
        Box(hero, 0.8f, 1.6f, false);
        hero.AddComponent<Rigidbody2D>();
        GameObject sprite = Make("Sprite", hero.transform, 0, 0);
        sprite.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        sprite.AddComponent<Animator>();
        sprite.AddComponent<SpriteRenderer>();
        GameObject aim = Make("Aim", hero.transform, 0.5f, 0.1f);
        Make("Gun", aim.transform, 0, 0).AddComponent<Animator>();
        GameObject youLose = Make("You Lose", null, 0, 0);
        youLose.SetActive(false);
        Player player = hero.AddComponent<Player>();
        player.layer = 1 << FloorLayer;
        player.explosionPrefab = explosion;
        player.youLose = youLose;
        Player2DMove move = hero.AddComponent<Player2DMove>();
        move.moveBtnName = "Horizontal";
        move.speed = 5;
        move.accelerated = true;
        move.acceleration = 0.5f;
        Player2DJump jump = hero.AddComponent<Player2DJump>();
        jump.jumpBtnName = "Jump";
        Serialized(jump, "force", 8f);
        jump.layer = 1 << FloorLayer;
        jump.distancefromFloor = 0.1f;
        jump.gravity = 2;
        jump.C_secondJump = true;
        jump.timetoActivetheSecondJump = 0.1f;
        GameObject bullets = Make("Bullets", null, 0, 0);
        for (int i = 0; i < 5; i++)
        {
            GameObject bullet = Make("Bullet " + i, bullets.transform, 0, 0);
            bullet.tag = "Bullet";
            bullet.SetActive(false);
            bullet.AddComponent<Bullet>();
            bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
            Box(bullet, 0.3f, 0.3f, true);
        }
        PlayerShoot shoot = hero.AddComponent<PlayerShoot>();
        shoot.aim = aim.transform;
        shoot.bulletPower = 1;
        Serialized(shoot, "bulletPrefabs", bullets.transform);
        Serialized(shoot, "bulletForce", 12f);

        GameObject win = Make("Win Canvas", null, 0, 0);
        win.SetActive(false);
        Wiin wiin = win.AddComponent<Wiin>();
        Make("Credits", win.transform, 0, 0).AddComponent<Button>().onClick.AddListener(wiin.Credits);
        GameObject alien = Make("Alien", null, 0, 10.5f);
        alien.SetActive(false);

        LevelManager level = new GameObject("Level Manager").AddComponent<LevelManager>();
        level.world = world.transform;
        level.treeLife = 10;
        level.tree = treeRenderer;
        level.curve = AnimationCurveGenerator.GenerateCurve("Lineal");
        level.wilfrido = player;
        level.alien = alien;
        level.win = win;
        level.enemies = enemies.transform;
        level.timetoRespawnEnemies = new Vector2(1, 2);
        level.enemiesSpawners = new Transform[] { Make("Spawner Left", world.transform, -8, 0).transform, Make("Spawner Right", world.transform, 8, 0).transform };

        GameObject cameraObject = Make("Main Camera", null, 0, 0);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        LevelCamera levelCamera = cameraObject.AddComponent<LevelCamera>();
        levelCamera.bushes = Make("Bushes", null, 0, 0).transform;
        levelCamera.houses = Make("Houses", null, 0, 0).transform;
        levelCamera.buildParticlesPrefab = buildParticles;
        float[] bushHeights = { 0, 1.5f, 4, 7 }, houseHeights = { 1, 3.5f, 6, 9 };
        for (int i = 0; i < 4; i++)
        {
            Make("Bush " + i, levelCamera.bushes, i % 2 == 0 ? -4 : 4, bushHeights[i]).SetActive(false);
            Make("House " + i, levelCamera.houses, i % 2 == 0 ? 5 : -5, houseHeights[i]).SetActive(false);
        }

        GameObject audio = new GameObject("Level Audio");
        LevelAudioManager audioManager = audio.AddComponent<LevelAudioManager>();
        audioManager.sceneMusicAudioSource = Make("Music", audio.transform, 0, 0).AddComponent<AudioSource>();
        audioManager.SceneMusic = new AudioClip { name = "Tree Music", length = 60 };
        audioManager.sfxAudioSources = Sources(audio, "Sfx", 3);
        audioManager.loopSfxAudioSources = Sources(audio, "Loop Sfx", 2);
        audioManager.controlDistance = 15;
        audioManager.wilfridoShoot = new Sfx { audioClip = new AudioClip { name = "Shoot", length = 0.3f }, volumeType = VolumeType.Constant, volumeConstant = 0.8f };
        audioManager.sizzle = new Sfx { audioClip = new AudioClip { name = "Sizzle", length = 0.5f }, volumeType = VolumeType.curve, volumeCurve = AnimationCurveGenerator.GenerateCurve("EaseInOut") };
        audioManager.shootFireBall = new Sfx { audioClip = new AudioClip { name = "Fire Ball", length = 0.6f }, volumeType = VolumeType.curve, volumeCurve = AnimationCurveGenerator.GenerateCurve("Sqrt") };
    }

    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    static Collider2D Box(GameObject gameObject, float width, float height, bool trigger)
    {
        Collider2D box = gameObject.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A particle effect prefab that destroys itself once dead.</summary>
    static GameObject Effect(string name, float duration)
    {
        GameObject effect = new GameObject(name);
        effect.AddComponent<ParticleSystem>().duration = duration;
        effect.AddComponent<CFX_AutoDestructShuriken>();
        return effect.AsPrefab();
    }

    static AudioSource[] Sources(GameObject audio, string name, int count)
    {
        AudioSource[] sources = new AudioSource[count];
        for (int i = 0; i < count; i++)
        {
            GameObject source = Make(name + " " + i, audio.transform, 0, 0);
            source.SetActive(false);
            sources[i] = source.AddComponent<AudioSource>();
        }
        return sources;
    }

    /// <summary>Sets a private [SerializeField] field, the way Unity's serializer does.</summary>
    static void Serialized(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
