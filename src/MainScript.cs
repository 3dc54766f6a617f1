/*
 * On start, creates 16 characters from the "chara" data, each playing "walk" and laid out in a 4x4
 * grid 100 units apart. The scale and texture set of each character follow the choices stored in
 * GameState by the title screen.
 */
using UnityEngine;

/// <summary>
/// Mainシーン：キャラクターを4x4に並べて再生
/// </summary>
public class MainScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // The tests show that new FRandom instances yield the same sequence, so each load of Main
        // gives the same scales and sets.
        FRandom random = new FRandom();

        for (int i = 0; i < 16; i++)
        {
            SbdPlayer player = SbdPlayer.Create("chara" + i);
            player.SetData("chara");
            player.Play("walk");
            // For example, i = 6 gives x = 6 % 4 * 100 = 200 and y = 6 / 4 * 100 = 100, using
            // integer division.
            player.transform.localPosition = new Vector3(i % 4 * 100f, i / 4 * 100f, 0);

            if (GameState.withRandomScale)
            {
                float scale = 0.5f + random.RandomInt(100) / 100f;
                player.transform.localScale = new Vector3(scale, scale, 1);
            }

            // SingleTexture draws from 2 sets and MultiTextures from 8, while SingleChar leaves
            // the parts on their default set.
            if (GameState.mode == GameState.Mode.SingleTexture)
            {
                player.SetAllPartsTextureSet(random.RandomInt(2));
            }
            else if (GameState.mode == GameState.Mode.MultiTextures)
            {
                player.SetAllPartsTextureSet(random.RandomInt(8));
            }
        }
    }
}
