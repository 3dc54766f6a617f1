/*
 * Plays .sbd animation data by driving one child GameObject with a SpriteRenderer per part.
 * Callers use Create, then SetData to choose a ResourceSet from ResourceManager, then Play to pick
 * an animation by name. Play builds the part objects and their parent links and shows the start
 * frame. Each Update advances a fractional frame counter from elapsed time and fps, wraps to frame
 * 0 and raises PlayEnd past the last frame, then SetFrame applies sprite, visibility and transform
 * to every part. Per-part PartInfo entries hold the visibility and texture set choices that
 * SetFrame reapplies each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// .sbdデータ再生機
/// </summary>
public class SbdPlayer : MonoBehaviour
{
    /// <summary>
    /// Raised from Update each time playback runs past the last frame and wraps to frame 0.
    /// </summary>
    public delegate void PlayEndHandler();

    public event PlayEndHandler PlayEnd;

    /// <summary>
    /// パーツ情報へのアクセスを可能にしたクラス
    /// </summary>
    public class PartInfo
    {
        /// <summary>
        /// Index into a cell's sprites array, read by SetFrame, so a change takes effect on the
        /// next frame drawn.
        /// </summary>
        public int textureSetNo { get; set; }
        /// <summary>
        /// Visibility the caller asked for, reapplied by SetFrame on frames where the part has a
        /// cell.
        /// </summary>
        public bool visible { get; set; } = true;
    }

    private ResourceManager _resman = ResourceManager.Instance();
    private ResourceSet _currentRs = null;
    private AnimeRef _currentAnimeRef = null;
    private GameObject[] _parts = null;
    private PartInfo[] _partInfos = null;
    /// <summary>
    /// Fractional frame position; the integer part selects the frame data shown.
    /// </summary>
    private float _playingFrame = 0;

    /// <summary>
    /// 生成（このメソッドを使用して作成する）
    /// </summary>
    public static SbdPlayer Create(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SbdPlayer>();

        return go.GetComponent<SbdPlayer>();
    }

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        if (_currentAnimeRef == null) return;

        float delta = Time.deltaTime;
        // Frames to advance equal elapsed seconds divided by seconds per frame. Example: fps 30,
        // delta 0.05 gives 0.05 / (1/30) = 1.5 frames.
        float frameStep = delta / (1f / _currentAnimeRef.animationData.fps);
        float nextPlayingFrame = _playingFrame + frameStep;
        int thisFrameNo = (int)nextPlayingFrame;

        // Example: numFrames 60, _playingFrame 58.8, step 1.5 gives 60.3, so frame 60 is out of
        // range and playback wraps to 0, dropping the 0.3 remainder.
        if (thisFrameNo >= _currentAnimeRef.animationData.numFrames)
        {
            //再生完了
            nextPlayingFrame = 0;
            thisFrameNo = 0;

            if (PlayEnd != null)
            {
                PlayEnd();
            }
        }

        _playingFrame = nextPlayingFrame;

        SetFrame(thisFrameNo);
    }

    /// <summary>
    /// データのセット
    /// </summary>
    public void SetData(string dataKey)
    {
        ResourceSet rs = _resman.GetData(dataKey);

        if (rs == null)
        {
            throw new System.ArgumentException("Not found data: " + dataKey);
        }

        // Parts are destroyed only when the resource set actually changes; clearing
        // _currentAnimeRef makes the next Play rebuild and stops Update until then.
        if (_currentRs != rs)
        {
            ReleaseParts();

            _currentRs = rs;
            _currentAnimeRef = null;
        }
    }

    /// <summary>
    /// 再生開始
    /// </summary>
    public void Play(string animeName, int loop = 0, int startFrameNo = 0)
    {
        if (animeName == null)
        {
            throw new System.ArgumentException();
        }

        AnimeRef animeRef = _currentRs.animeCache.GetReference(animeName);

        if (animeRef == null)
        {
            throw new System.ArgumentException("Not found animation: " + animeName);
        }

        Play(animeRef, loop, startFrameNo);
    }

    private void Play(AnimeRef animeRef, int loop, int startFrameNo)
    {
        // Playing the animation that is already current does nothing, so startFrameNo is ignored
        // and playback continues from where it is.
        if (_currentAnimeRef != animeRef)
        {
            //異なる時だけ

            _currentAnimeRef = animeRef;

            AllocParts(animeRef.animePackData.parts);

            SetRelation(animeRef.animePackData.parts);

            //既に再生中の状態を考慮しない
            _playingFrame = startFrameNo;

            SetFrame(startFrameNo);
        }
    }

    /// <summary>
    /// ゲームオブジェクトをパーツに割り当て
    /// </summary>
    private void AllocParts(Sbd.PartData[] partList)
    {
        // While parts exist they are kept and not rebuilt, so part objects persist until
        // ReleaseParts clears them.
        if (_parts != null) return;

        List<GameObject> parts = new List<GameObject>();

        // Parts are created in reverse order, and the list is reversed back afterwards so that
        // _parts[i] matches partList[i].
        foreach (Sbd.PartData pd in partList.Reverse())
        {
            GameObject go = new GameObject(pd.name);

            go.AddComponent<SpriteRenderer>();
            
            parts.Add(go);
        }

        parts.Reverse();
        _parts = parts.ToArray();

        List<PartInfo> partInfos = new List<PartInfo>();

        foreach (GameObject go in parts)
        {
            partInfos.Add(new PartInfo());
        }

        _partInfos = partInfos.ToArray();
    }

    private void SetRelation(Sbd.PartData[] partList)
    {
        // pd.index and pd.parentIndex are used directly as positions in _parts; a negative
        // parentIndex attaches the part to the player's own transform.
        foreach (Sbd.PartData pd in partList.Reverse())
        {
            GameObject go = _parts[pd.index];

            if (pd.parentIndex >= 0)
            {
                GameObject goParent = _parts[pd.parentIndex];

                go.transform.parent = goParent.transform;
            }
            else
            {
                go.transform.parent = this.transform;
            }
        }
    }

    /// <summary>
    /// ゲームオブジェクト開放
    /// </summary>
    private void ReleaseParts()
    {
        if (_parts != null)
        {
            foreach (GameObject go in _parts.Reverse())
            {
                // Object.Destroy takes effect at the end of the current frame, not immediately.
                Object.Destroy(go);
            }

            _parts = null;
        }
    }

    private void SetFrame(int frameNo)
    {
        if (_currentAnimeRef == null) return;

        //最初に取得
        var fds = _currentAnimeRef.animationData.frameData[frameNo];

        for (int i = 0; i < _parts.Length; i++)
        {
            GameObject go = _parts[i];
            PartInfo partInfo = _partInfos[i];
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            Sprite spr = null;

            // A negative cellIndex means the part shows nothing this frame: a sprite from cell 0
            // is still assigned but the renderer is disabled regardless of visible.
            if (fds[i].cellIndex >= 0)
            {
                CellRef cr = _currentRs.cellCache.GetReference(fds[i].cellIndex);
                spr = cr.sprites[partInfo.textureSetNo];
                sr.enabled = partInfo.visible;
            }
            else
            {
                CellRef cr = _currentRs.cellCache.GetReference(0);
                spr = cr.sprites[partInfo.textureSetNo];

                sr.enabled = false;
            }

            // The sprite is assigned only when it differs from the one already set.
            if (sr.sprite != spr)
            {
                sr.sprite = spr;
            }

            go.transform.localPosition = new Vector3(fds[i].x, fds[i].y, 0);
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, fds[i].rotationZ));
            go.transform.localScale = new Vector3(fds[i].scaleX, fds[i].scaleY, 1);
        }
    }

    /// <summary>
    /// パーツの表示・非表示
    /// </summary>
    public void SetPartVisible(string partName, bool isVisibled)
    {
        if (_currentAnimeRef == null) return;

        if (_currentAnimeRef.partIndices.ContainsKey(partName))
        {
            GameObject go = _parts[_currentAnimeRef.partIndices[partName]];
            // The renderer changes immediately, and the PartInfo record keeps the setting when
            // SetFrame runs on later frames.
            go.renderer.enabled = isVisibled;
            _partInfos[_currentAnimeRef.partIndices[partName]].visible = isVisibled;
        }
    }

    /// <summary>
    /// パーツのテクスチャ設定
    /// </summary>
    public void SetPartTextureSet(string partName, int textureSetNo)
    {
        if (_currentAnimeRef == null) return;

        // Unknown part names are ignored silently.
        if (_currentAnimeRef.partIndices.ContainsKey(partName))
        {
            PartInfo pi = _partInfos[_currentAnimeRef.partIndices[partName]];
            pi.textureSetNo = textureSetNo;
        }
    }

    /// <summary>
    /// 全てのパーツの同時テクスチャ設定
    /// </summary>
    public void SetAllPartsTextureSet(int textureSetNo)
    {
        if (_currentAnimeRef == null) return;

        foreach (var info in _partInfos)
        {
            info.textureSetNo = textureSetNo;
        }
    }
}
