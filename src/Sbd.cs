// .sbdデータ（JSONテキスト）
namespace Sbd
{
    /// <summary>
    /// Mirrors the JSON parsed by JsonUtility.FromJson; its members are public fields so that
    /// deserialization can fill them.
    /// </summary>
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
    public class CellData
    {
        /// <summary>
        /// The rectangle is in texture pixels and is copied into the sprite rect as is; the tests
        /// expect an arm cell of (32, 32, 16, 32).
        /// </summary>
        public float x;
        public float y;
        public float width;
        public float height;
    }

    public class AnimePackData
    {
        public PartData[] parts;
        public AnimationData[] animations;
    }

    public class PartData
    {
        public string name;
        /// <summary>
        /// This is the part number used as the second index of frameData and stored in
        /// AnimeRef.partIndices.
        /// </summary>
        public int index;
        public int parentIndex;
    }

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

    public class FrameData
    {
        /// <summary>
        /// Selects an entry of CellCache by position in SbdData.cells.
        /// </summary>
        public int cellIndex;
        public float x;
        public float y;
        public float rotationZ;
        public float scaleX;
        public float scaleY;
    }
}
