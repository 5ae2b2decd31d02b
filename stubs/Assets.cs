// Stand-in for the Unity engine's assets and Resources folder (the host engine is not rebuilt here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Resources
{
    static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

    public static Object Load(string path) => Load<Object>(path);

    public static T Load<T>(string path) where T : Object
    {
        if (!s_Cache.TryGetValue(path, out var asset))
            s_Cache[path] = asset = Read(path);
        // The texture of a .png comes back when a Texture2D is asked for.
        if (asset is Sprite sprite && typeof(Texture).IsAssignableFrom(typeof(T)))
            return sprite.texture as T;
        return asset as T;
    }

    static Object Read(string path)
    {
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
        var name = Path.GetFileName(path);
        if (File.Exists(file + ".txt"))
            return new TextAsset { text = File.ReadAllText(file + ".txt"), name = name };
        if (File.Exists(file + ".png"))
        {
            var tex = new Texture2D(1, 1) { name = name };
            tex.LoadImage(File.ReadAllBytes(file + ".png"));
            var sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }
        if (File.Exists(file + ".wav"))
            return new AudioClip { name = name };
        if (File.Exists(file + ".prefab"))
            return Prefab(name, File.ReadAllLines(file + ".prefab"));
        return null;
    }

    // A prefab file lists the component classes of its template, one a line.
    static GameObject Prefab(string name, string[] lines)
    {
        Engine.s_Template = true;
        var go = new GameObject(name);
        Engine.s_Template = false;
        foreach (var line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
            go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line)).First(t => t != null));
        return go;
    }
}

public class TextAsset : Object
{
    public string text;
}

public enum TextureFormat
{
    ARGB32,
    RGBA32
}

public class Texture : Object
{
    public int width, height;
}

public class Texture2D : Texture
{
    Color[] m_Pixels;

    public Texture2D(int width, int height)
    {
        Resize(width, height);
    }

    /// <summary>
    /// The format and mip chain arguments are ignored in this stub; Unity uses them to set the
    /// texture's pixel layout and mipmaps.
    /// </summary>
    public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
    {
    }

    void Resize(int w, int h)
    {
        width = w;
        height = h;
        m_Pixels = new Color[w * h];
    }

    public Color[] GetPixels() => (Color[])m_Pixels.Clone();

    public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
    {
        var block = new Color[blockWidth * blockHeight];
        for (var row = 0; row < blockHeight; row++)
            Array.Copy(m_Pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
        return block;
    }

    public void SetPixels(Color[] colors) => colors.CopyTo(m_Pixels, 0);

    /// <summary>
    /// Does nothing in this stub; Unity uploads the pixels set since the last Apply to the graphics
    /// card.
    /// </summary>
    public void Apply()
    {
    }

    // Only the size is read from a PNG's IHDR header; the pixels are not decoded.
    public bool LoadImage(byte[] data)
    {
        if (data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            return false;
        Resize(BigEndian(data, 16), BigEndian(data, 20));
        return true;
    }

    static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
}

public class Sprite : Object
{
    public Texture2D texture;
    public Rect rect, textureRect;

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, textureRect = rect };
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;

    public bool isPlaying { get; private set; }

    /// <summary>
    /// isPlaying stays true here until Stop is called, unlike Unity, where it turns false when a
    /// non-looping clip ends.
    /// </summary>
    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;

    /// <summary>
    /// The clip argument is ignored in this stub and nothing plays.
    /// </summary>
    public void PlayOneShot(AudioClip clip) => isPlaying = true;
}
