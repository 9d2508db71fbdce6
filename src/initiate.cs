using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Example class to demonstrate scene changing
/// e.g. Initiate.Fade(nextScene, Color.red, 2); 
/// </summary>
public static class Initiate
{
    /// <summary>
    /// Changes scene.
    /// </summary>
    /// <param name="scene">Scene name</param>
    /// <param name="col">Texture colour</param>
    /// <param name="damp">Return damp</param>
    public static void Fade(string scene, Color col, float damp)
    {
        // Each call creates a new "Fader" object, and the scene change is left to its Fader
        // component.
        GameObject init = new GameObject();
        init.name = "Fader";
        init.AddComponent<Fader>();
        Fader s = init.GetComponent<Fader>();
        s.fadeDamp = damp;
        s.fadeScene = scene;
        s.fadeColor = col;
        // Set last, after the scene, colour and damp it depends on.
        s.start = true;
    }
}
