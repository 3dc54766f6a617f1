/*
 * Drives the Title scene with clicks at fixed screen points, then checks GameState, the sound
 * played, the load of Main and the textures of the spawned characters. StartTitle resets the
 * static settings and runs one frame, so Title's objects exist before any click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
    private static void StartTitle()
    {
        GameState.textureFormat = GameState.TextureFormat.PNG;
        GameState.withRandomScale = false;
        PlayerLoop.quit = false;
        Example.RegisterScenes();
        Application.LoadLevel("Title");
        PlayerLoop.RunFrame(null);
    }

    /// <summary>
    /// Clicks, then runs the frames that load Main and start its characters.
    /// </summary>
    private static void ClickAndRun(float x, float y)
    {
        // The click frame requests Main, and the next frame loads it and starts MainScript.
        // Objects created during those Start calls are not in that frame's behaviour list, so the
        // third frame is the first to reach them.
        PlayerLoop.RunFrame(new Vector2(x, y));
        PlayerLoop.RunFrame(null);
        PlayerLoop.RunFrame(null);
    }

    private static string[] Textures()
    {
        // Lists the distinct texture names across every sprite renderer alive.
        return PlayerLoop.objects.Select(o => o.GetComponent<SpriteRenderer>()).Where(sr => sr != null).Select(sr => sr.sprite.texture.name).Distinct().ToArray();
    }

    [Fact]
    public void EightTexClickSoundsAndLoadsMain()
    {
        StartTitle();
        // The click at (400, 430) plays "click" and sets MultiTextures.
        PlayerLoop.RunFrame(new Vector2(400, 430));
        Assert.Equal(new[] { "click" }, PlayerLoop.played);
        Assert.Equal(GameState.Mode.MultiTextures, GameState.mode);

        PlayerLoop.RunFrame(null);
        PlayerLoop.RunFrame(null);
        Assert.Equal("Main", PlayerLoop.sceneName);
        // Sound survives the load while Title does not; RunFrame destroys every root object not
        // marked kept, so Sound must be marked through DontDestroyOnLoad.
        Assert.Contains(PlayerLoop.objects, o => o.name == "Sound");
        Assert.DoesNotContain(PlayerLoop.objects, o => o.name == "Title");
        // With 8 sets drawn for 16 characters, more than two distinct textures are expected.
        Assert.True(Textures().Length > 2);
    }

    [Fact]
    public void OneAndTwoTexLimitTheTextureSets()
    {
        StartTitle();
        ClickAndRun(400, 170);
        // The click at (400, 170) leaves every part on texture set 0.
        Assert.Equal(new[] { "PNG/chara0" }, Textures());

        StartTitle();
        ClickAndRun(400, 300);
        Assert.Equal(GameState.Mode.SingleTexture, GameState.mode);
        // The range is one to two, because the draws from 2 sets may land on a single set for
        // every character.
        Assert.InRange(Textures().Length, 1, 2);
    }

    [Fact]
    public void TogglesSetDxtAndRandomScale()
    {
        StartTitle();
        // The first toggle flips PNG to DXT because it starts checked, and the second turns random
        // scale on.
        PlayerLoop.RunFrame(new Vector2(650, 325));
        PlayerLoop.RunFrame(new Vector2(650, 425));
        Assert.Equal(GameState.TextureFormat.DXT, GameState.textureFormat);
        Assert.True(GameState.withRandomScale);

        ClickAndRun(400, 170);
        Assert.All(Textures(), name => Assert.StartsWith("DXT/", name));
        // With random scale on, the characters should not all share one scale.
        Assert.True(PlayerLoop.objects.Where(o => o.GetComponent<SbdPlayer>() != null).Select(o => o.transform.localScale.x).Distinct().Count() > 1);
    }

    [Fact]
    public void CloseButtonQuits()
    {
        StartTitle();
        // A click near the bottom-right corner of the 800x600 screen quits.
        PlayerLoop.RunFrame(new Vector2(780, 580));
        Assert.True(PlayerLoop.quit);
    }
}
