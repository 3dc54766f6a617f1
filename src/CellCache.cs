/*
 * Cuts each cell rectangle out of every texture up front, so a cell index plus a texture set
 * number selects a ready-made sprite during playback.
 */
using UnityEngine;

/// <summary>
/// セル番号から参照を引く
/// </summary>
public class CellCache
{
    private CellRef[] _refs;

    public CellCache(Sbd.CellData[] cells, Texture2D[] textures)
    {
        _refs = new CellRef[cells.Length];

        for (int i = 0; i < cells.Length; i++)
        {
            Rect rect = new Rect(cells[i].x, cells[i].y, cells[i].width, cells[i].height);
            Sprite[] sprites = new Sprite[textures.Length];

            for (int t = 0; t < textures.Length; t++)
            {
                // The same rect is used on every texture, so all texture sets must share one
                // layout. The pivot is the cell's centre.
                sprites[t] = Sprite.Create(textures[t], rect, new Vector2(0.5f, 0.5f));
            }

            _refs[i] = new CellRef { sprites = sprites };
        }
    }

    public CellRef GetReference(int cellIndex)
    {
        // There is no range check, so an index outside the cell list throws
        // IndexOutOfRangeException.
        return _refs[cellIndex];
    }
}

public class CellRef
{
    /// <summary>
    /// One sprite per texture set, cut at the cell's rect.
    /// </summary>
    public Sprite[] sprites;
}
