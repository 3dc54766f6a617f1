/*
 * Indexes every animation of every anime pack by animation name. Each entry is paired with its
 * pack and with a part-name-to-index map that is built once per pack and shared by all of that
 * pack's entries, so a lookup is a single dictionary probe.
 */
using System.Collections.Generic;

/// <summary>
/// アニメーション名から参照を引く
/// </summary>
public class AnimeCache
{
    private Dictionary<string, AnimeRef> _refs = new Dictionary<string, AnimeRef>();

    public AnimeCache(Sbd.AnimePackData[] animePacks)
    {
        foreach (Sbd.AnimePackData apd in animePacks)
        {
            Dictionary<string, int> partIndices = new Dictionary<string, int>();

            foreach (Sbd.PartData pd in apd.parts)
            {
                // If two parts in a pack share a name, the later part's index wins.
                partIndices[pd.name] = pd.index;
            }

            foreach (Sbd.AnimationData ad in apd.animations)
            {
                // Animation names are keyed across all packs, so a same-named animation in a later
                // pack replaces the earlier entry.
                _refs[ad.name] = new AnimeRef { animePackData = apd, animationData = ad, partIndices = partIndices };
            }
        }
    }

    /// <summary>
    /// Null for an unknown name.
    /// </summary>
    public AnimeRef GetReference(string animeName)
    {
        AnimeRef animeRef;
        // An unknown name leaves animeRef null, but a null name throws ArgumentNullException from
        // the dictionary.
        _refs.TryGetValue(animeName, out animeRef);

        return animeRef;
    }
}

public class AnimeRef
{
    public Sbd.AnimePackData animePackData;
    public Sbd.AnimationData animationData;
    /// <summary>
    /// パーツ名からパーツ番号
    /// </summary>
    public Dictionary<string, int> partIndices;
}
