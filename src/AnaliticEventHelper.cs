/*
 * Sends an analytics event when a known scene loads, mapping scene names to event names; scenes
 * missing from the map send nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnaliticEventHelper
{
    [RuntimeInitializeOnLoadMethod]
    public static void Initialize()
    {
        // The scene already active at startup is reported directly, because the sceneLoaded
        // subscription below only catches later loads.
        OnSceneChange(SceneManager.GetActiveScene());
        SceneManager.sceneLoaded += OnSceneChange;
    }

    private static void OnSceneChange(Scene scene,  LoadSceneMode mode = LoadSceneMode.Single)
    {
        var dict = new Dictionary<string, string>();
        dict.Add("Loading", "scene_loading");
        dict.Add("SampleScene", "scene_simple");
        dict.Add("MainMenu", "scene_lobby");
        
        if (dict.TryGetValue(scene.name, out var value))
        {
            Analytics.Event(value);       
        }
    }
}
