// .sbdデータ（JSONテキスト）
namespace Sbd
{
    [System.Serializable]
    public class SbdData
    {
        /// <summary>
        /// One texture name per texture set, in set order.
        /// </summary>
        public string[] textures;
        public CellData[] cells;
        public AnimePackData[] animePacks;
    }

    /// <summary>
    /// テクスチャ内の矩形
    /// </summary>
    [System.Serializable]
    public class CellData
    {
        public float x;
        public float y;
        public float width;
        public float height;
    }

    [System.Serializable]
    public class AnimePackData
    {
        public PartData[] parts;
        public AnimationData[] animations;
    }

    [System.Serializable]
    public class PartData
    {
        public string name;
        public int index;
        public int parentIndex;
    }

    [System.Serializable]
    public class AnimationData
    {
        public string name;
        public int fps;
        public int numFrames;
        /// <summary>
        /// frameData[frame][part]
        /// </summary>
        public FrameData[][] frameData;
    }

    [System.Serializable]
    public class FrameData
    {
        public int cellIndex;
        public float x;
        public float y;
        public float rotationZ;
        public float scaleX;
        public float scaleY;
    }
}
