/*
 * Writes a small file and loads it through the texture loader, checking that the bytes come back
 * unchanged and that a missing file gives a null texture.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class WWWTextureLoaderTests : GameTest
{
    static byte[] Load(string url)
    {
        WWWTextureLoader loader = WWWTextureLoader.Create();
        // The placeholder is non-null, so a null result shows that OnLoad actually fired with
        // null.
        Texture2D loaded = new Texture2D(new byte[0]);
        loader.OnLoad += texture => loaded = texture;
        loader.LoadTexture(url);
        return loaded?.GetRawTextureData();
    }

    [Fact]
    public void LoadsAFileAndGivesNullForAMissingOne()
    {
        string file = Path.Combine(m_folder, "texture.png");
        File.WriteAllBytes(file, new byte[] { 1, 2, 3 });

        Assert.Equal(new byte[] { 1, 2, 3 }, Load("file://" + file));
        Assert.Null(Load("file://" + Path.Combine(m_folder, "missing.png")));
    }
}
