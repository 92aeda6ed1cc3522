/*
 * Static holder carrying a scene name across scene loads, set by LobbyManager.
 */
using UnityEngine;

public static class SceneName
{
    public static string sceneName;
}
