/// <summary>
/// タイトルで選んだ設定（シーンをまたいで保持）
/// </summary>
public static class GameState
{
    public enum Mode { SingleChar, SingleTexture, MultiTextures }

    public enum TextureFormat { PNG, DXT }

    public static Mode mode = Mode.SingleChar;
    /// <summary>
    /// PNG at first: the title's toggle starts checked.
    /// </summary>
    public static TextureFormat textureFormat = TextureFormat.PNG;
    public static bool withRandomScale = false;
}
