using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the part of Unity's player. It registers the scenes, loads the Lobby, then reads typed
/// commands, one a line, feeds them in as the player's input and prints one status line after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Lobby");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line) ? Status() : "not a command: " + line);
        }
    }

    /// <summary>Runs one command; false, with nothing run, for a line that is not one.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1].Trim() : null;
        int frames = 0;
        if ((command == "wait" || command == "left" || command == "right") && (argument == null || !int.TryParse(argument, out frames) || frames < 0))
        {
            return false;
        }
        switch (command)
        {
            case "wait":
                Frames(frames);
                break;
            case "left":
            case "right":
                Input.SetAxis("Horizontal", command == "left" ? -1 : 1);
                Frames(frames);
                Input.SetAxis("Horizontal", 0);
                break;
            case "jump":
            case "fire":
            case "submit":
                Input.PressButton(command == "jump" ? "Jump" : command == "fire" ? "Fire1" : "Submit");
                Frames(1);
                break;
            case "a":
                Input.PressKey(KeyCode.A);
                Frames(1);
                break;
            case "click" when argument != null:
                foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
                {
                    if (button.name == argument)
                    {
                        button.onClick.Invoke();
                        break;
                    }
                }
                break;
            default:
                return false;
        }
        return true;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }

    public static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        string status = "scene=" + scene + " t=" + Number(Time.time);
        if (scene == "Tree")
        {
            LevelManager level = LevelManager.levelManagerClass;
            Vector3 hero = level.wilfrido.transform.position;
            int enemies = 0;
            for (int i = 0; i < level.enemies.childCount; i++)
            {
                enemies += level.enemies.GetChild(i).gameObject.activeSelf ? 1 : 0;
            }
            status += " tree=" + level.tree.material.GetFloat("_Range").ToString("0.0000", CultureInfo.InvariantCulture)
                + " treeLife=" + level.treeLife
                + " hero=(" + Number(hero.x) + "," + Number(hero.y) + ")"
                + " jump=" + level.wilfrido.GetComponent<Player2DJump>().Pjump
                + " enemies=" + enemies
                + " bullets=" + GameObject.FindGameObjectsWithTag("Bullet").Length
                + " gameOver=" + level.gameOver
                + " win=" + level.win.activeSelf;
        }
        return status;
    }

    static string Number(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
