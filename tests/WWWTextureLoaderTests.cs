using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class WWWTextureLoaderTests : GameTest
{
    static byte[] Load(string url)
    {
        WWWTextureLoader loader = WWWTextureLoader.Create();
        Texture2D loaded = new Texture2D(null);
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

    [Fact]
    public async Task LoadsOverHttpOnThisMachine()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        Task serve = Task.Run(() =>
        {
            HttpListenerContext context = server.GetContext();
            context.Response.OutputStream.Write(new byte[] { 7, 8 });
            context.Response.Close();
        });

        Assert.Equal(new byte[] { 7, 8 }, Load("http://127.0.0.1:" + port + "/texture.png"));
        await serve;
    }
}
