using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads example/'s scenes and runs frames on the stand-in, as the start does.</summary>
public static class TestScene
{
    public static LevelManager Level { get { return LevelManager.levelManagerClass; } }

    public static void Load(string scene, int seed = 1)
    {
        Scenes.Register();
        UnityEngine.Random.InitState(seed);
        Input.SetAxis("Horizontal", 0);
        SceneManager.LoadScene(scene);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }

    /// <summary>Runs frames until the condition holds; fails past the given number of frames.</summary>
    public static void Until(Func<bool> condition, int most)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < most, "condition not met in " + most + " frames");
            Engine.RunFrame();
        }
    }

    public static GameObject Enemy(int index)
    {
        return Level.enemies.GetChild(index).gameObject;
    }

    /// <summary>The first pooled enemy of the kind that is free.</summary>
    public static T Free<T>() where T : Enemy
    {
        for (int i = 0; i < Level.enemies.childCount; i++)
        {
            T enemy = Enemy(i).GetComponent<T>();
            if (enemy != null && !enemy.gameObject.activeSelf)
            {
                return enemy;
            }
        }
        return null;
    }

    /// <summary>Leaves only ghosts in the pool, so that waves end without the hero shooting witches.</summary>
    public static void RemoveWiches()
    {
        for (int i = 0; i < Level.enemies.childCount; i++)
        {
            if (Enemy(i).GetComponent<Wich>() != null)
            {
                UnityEngine.Object.Destroy(Enemy(i));
            }
        }
        Frames(1);
    }

    public static float Range { get { return Level.tree.material.GetFloat("_Range"); } }

    public static GameObject Named(string name)
    {
        foreach (Transform each in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (each.name == name)
            {
                return each.gameObject;
            }
        }
        return null;
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }
}
