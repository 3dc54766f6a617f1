/*
 * Loads a .sbd JSON resource and its textures once per texture format and data key, then builds
 * the anime and cell caches from them. Every caller gets the shared ResourceSet from the
 * process-wide instance. Textures come from a folder named after GameState.textureFormat, so the
 * format must be set before the first GetData for a key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// .sbdデータとテクスチャの管理
/// </summary>
public class ResourceManager
{
    private static ResourceManager s_instance = new ResourceManager();

    /// <summary>
    /// Loaded sets, keyed by texture format and data key.
    /// </summary>
    private Dictionary<string, ResourceSet> _sets = new Dictionary<string, ResourceSet>();

    public static ResourceManager Instance()
    {
        return s_instance;
    }

    /// <summary>
    /// データの取得（現在のテクスチャ形式で初回に読み込み、以後は保持）
    /// </summary>
    public ResourceSet GetData(string dataKey)
    {
        string format = GameState.textureFormat.ToString();
        // For example, "PNG/chara" and "DXT/chara" are separate entries, so both formats stay
        // cached side by side.
        string key = format + "/" + dataKey;

        if (!_sets.ContainsKey(key))
        {
            TextAsset sbd = Resources.Load(dataKey) as TextAsset;

            // A missing .sbd caches nothing, so a later call tries the load again.
            if (sbd == null) return null;

            Sbd.SbdData data = JsonUtility.FromJson<Sbd.SbdData>(sbd.text);
            Texture2D[] textures = new Texture2D[data.textures.Length];

            for (int i = 0; i < textures.Length; i++)
            {
                // Texture i becomes texture set i, and its path is format plus name, for example
                // "PNG/chara0".
                textures[i] = Resources.Load(format + "/" + data.textures[i]) as Texture2D;
            }

            _sets[key] = new ResourceSet(data, textures);
        }

        return _sets[key];
    }
}

/// <summary>
/// 1つの.sbdとそのテクスチャから作ったキャッシュ
/// </summary>
public class ResourceSet
{
    public AnimeCache animeCache;
    public CellCache cellCache;

    /// <summary>
    /// Both caches are built once here, and every caller of GetData for the same key shares them.
    /// </summary>
    public ResourceSet(Sbd.SbdData data, Texture2D[] textures)
    {
        animeCache = new AnimeCache(data.animePacks);
        cellCache = new CellCache(data.cells, textures);
    }
}
