using System;
using System.Linq;
using UnityEngine;
using Xunit;

// GameState and the engine stand-in are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SbdPlayerTests
{
    private static SbdPlayer Create(string animeName)
    {
        // Resets the format to PNG so data loads from the PNG cache even if another test left it
        // on DXT.
        GameState.textureFormat = GameState.TextureFormat.PNG;
        SbdPlayer player = SbdPlayer.Create("chara");
        player.SetData("chara");
        player.Play(animeName);

        return player;
    }

    private static SpriteRenderer Part(SbdPlayer player, string name)
    {
        // Looks one or two levels below the player, since head and arm hang under body; First
        // throws if no part matches.
        return PlayerLoop.objects.First(o => o.name == name && (o.transform.parent == player.transform || o.transform.parent?.parent == player.transform)).GetComponent<SpriteRenderer>();
    }

    [Fact]
    public void PlayBuildsThePartsAndShowsTheStartFrame()
    {
        SbdPlayer player = Create("walk");
        SpriteRenderer body = Part(player, "body");
        SpriteRenderer arm = Part(player, "arm");

        Assert.Equal(player.transform, body.transform.parent);
        Assert.Equal(body.transform, Part(player, "head").transform.parent);
        Assert.Equal(body.transform, arm.transform.parent);
        Assert.Equal("PNG/chara0", arm.sprite.texture.name);
        Assert.Equal("(32, 32, 16, 32)", arm.sprite.rect.ToString());
        Assert.Equal("(12, 10, 0)", arm.transform.localPosition.ToString());

        // Per these asserts, Play with 0 and 1 still shows the walk start pose for the arm, while
        // jump moves body to (0, 20, 0) and scales it to (1.2, 0.8).
        player.Play("walk", 0, 1);
        Assert.Equal("(12, 10, 0)", arm.transform.localPosition.ToString());
        player.Play("jump", 0, 1);
        Assert.Equal("(0, 20, 0)", body.transform.localPosition.ToString());
        Assert.Equal("(1.2, 0.8, 1)", body.transform.localScale.ToString());
    }

    [Fact]
    public void UpdateAdvancesByFpsAndWrapsRaisingPlayEnd()
    {
        SbdPlayer player = Create("walk");
        Transform head = Part(player, "head").transform;
        int ends = 0;
        player.PlayEnd += () => ends++;

        // At the default deltaTime of 1/30, three frames turn the head from 5 to -5 to 0, and
        // PlayEnd fires once when the animation wraps on the third frame.
        PlayerLoop.RunFrame(null);
        Assert.Equal(5, head.localRotation.eulerAngles.z);
        PlayerLoop.RunFrame(null);
        Assert.Equal(-5, head.localRotation.eulerAngles.z);
        PlayerLoop.RunFrame(null);
        Assert.Equal(0, head.localRotation.eulerAngles.z);
        Assert.Equal(1, ends);

        // At 1/60, one frame is not enough to change the pose, but two frames reach 5, so elapsed
        // time accumulates across frames. deltaTime is restored before the assert so that a
        // failure cannot leave the half rate in place for other tests.
        Time.deltaTime = 1f / 60;
        PlayerLoop.RunFrame(null);
        Assert.Equal(0, head.localRotation.eulerAngles.z);
        PlayerLoop.RunFrame(null);
        Time.deltaTime = 1f / 30;
        Assert.Equal(5, head.localRotation.eulerAngles.z);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void UnknownDataOrAnimationThrows()
    {
        SbdPlayer player = SbdPlayer.Create("chara");

        // An unknown data key throws ArgumentException, as do an unknown or null animation name.
        Assert.Throws<ArgumentException>(() => player.SetData("nothing"));
        player.SetData("chara");
        Assert.Throws<ArgumentException>(() => player.Play("run"));
        Assert.Throws<ArgumentException>(() => player.Play(null));
    }

    [Fact]
    public void TextureSetsAndVisibilityApplyToParts()
    {
        SbdPlayer player = Create("walk");
        SpriteRenderer head = Part(player, "head");
        SpriteRenderer arm = Part(player, "arm");

        // A set given to one part changes only that part and shows after the next frame.
        player.SetPartTextureSet("head", 3);
        PlayerLoop.RunFrame(null);
        Assert.Equal("PNG/chara3", head.sprite.texture.name);
        Assert.Equal("PNG/chara0", arm.sprite.texture.name);

        player.SetAllPartsTextureSet(7);
        PlayerLoop.RunFrame(null);
        Assert.Equal("PNG/chara7", arm.sprite.texture.name);

        // Visibility switches the renderer at once, without running a frame.
        player.SetPartVisible("arm", false);
        Assert.False(arm.enabled);
        player.SetPartVisible("arm", true);
        Assert.True(arm.enabled);

        // Per these asserts, jump leaves arm hidden and walk shows it again, while a part hidden
        // by hand stays hidden across Play.
        player.Play("jump");
        Assert.False(arm.enabled);
        Assert.True(head.enabled);

        player.SetPartVisible("head", false);
        player.Play("walk");
        Assert.True(arm.enabled);
        Assert.False(head.enabled);
    }

    [Fact]
    public void DxtFormatTakesTheDxtTextures()
    {
        SbdPlayer player = Create("walk");
        // Setting DXT and calling SetData again makes the parts take textures from the DXT folder.
        GameState.textureFormat = GameState.TextureFormat.DXT;
        player.SetData("chara");
        PlayerLoop.RunFrame(null);
        player.Play("walk");
        GameState.textureFormat = GameState.TextureFormat.PNG;

        Assert.Equal("DXT/chara0", Part(player, "body").sprite.texture.name);
    }

    [Fact]
    public void FRandomRepeatsOneSequence()
    {
        FRandom a = new FRandom();
        FRandom b = new FRandom();
        // The extra ten draws from a are asserted equal to the first ten, so the sequence repeats
        // after 256 draws.
        int[] first = Enumerable.Range(0, 256).Select(i => a.RandomInt(1000)).ToArray();

        Assert.Equal(first, Enumerable.Range(0, 256).Select(i => b.RandomInt(1000)).ToArray());
        Assert.Equal(first.Take(10), Enumerable.Range(0, 10).Select(i => a.RandomInt(1000)));
    }
}
