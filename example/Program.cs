// Does the Unity editor's part, which is not rebuilt here: builds the scenes in code (no scene
// files are written) and runs the frames on the engine stand-in.
using System;
using UnityEngine;

public static class Example
{
    /// <summary>
    /// Registers the Title and Main scenes.
    /// </summary>
    public static void RegisterScenes()
    {
        PlayerLoop.RegisterScene("Title", () =>
        {
            GameObject sound = new GameObject("Sound");
            sound.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
            sound.AddComponent<SoundScript>();
            new GameObject("Title").AddComponent<TitleScript>();
        });
        PlayerLoop.RegisterScene("Main", () => new GameObject("Main").AddComponent<MainScript>());
    }

    /// <summary>
    /// Loads Title and runs one frame, then one per argument: "x,y" clicks there, any other
    /// argument runs a frame without a click.
    /// </summary>
    public static void Main(string[] args)
    {
        RegisterScenes();
        Application.LoadLevel("Title");

        for (int i = 0; i <= args.Length; i++)
        {
            string[] xy = i == 0 ? new string[0] : args[i - 1].Split(',');
            PlayerLoop.RunFrame(xy.Length == 2 ? new Vector2(int.Parse(xy[0]), int.Parse(xy[1])) : (Vector2?)null);
            Console.WriteLine("frame " + i + ": " + PlayerLoop.sceneName);
            PlayerLoop.drawn.ForEach(drawn => Console.WriteLine("  " + drawn));
            PlayerLoop.played.ForEach(sound => Console.WriteLine("  sound " + sound));

            if (PlayerLoop.quit)
            {
                Console.WriteLine("quit");
                return;
            }
        }

        Console.WriteLine("mode " + GameState.mode + ", texture format " + GameState.textureFormat + ", random scale " + GameState.withRandomScale);

        foreach (GameObject go in PlayerLoop.objects)
        {
            Transform t = go.transform;
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            string line = (t.parent == null ? "" : t.parent.gameObject.name + "/") + go.name + " at " + t.localPosition + " scale " + t.localScale;

            if (sr != null)
            {
                line += " " + sr.sprite.texture.name + " " + sr.sprite.rect + (sr.enabled ? " shown" : " hidden") + " rotation " + t.localRotation.eulerAngles.z;
            }

            Console.WriteLine(line);
        }
    }
}
