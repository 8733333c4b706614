// Stand-ins for what Unity draws and plays. Nothing is rendered: cameras give rays through a 60° view,
// materials and textures hold their colour and pixels (images decode and encode through StbImageSharp
// and StbImageWriteSharp), GUI.Label and Gizmos.DrawLine record what was drawn this frame, and
// Animation, AudioSource and ParticleSystem keep the state the scripts set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public RenderTexture targetTexture;

        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        static float Focal => Screen.height / 2f / (float)Math.Tan(Math.PI / 6);

        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }

        // The host's part: where a world point shows on the screen, to aim the mouse at it.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(Screen.width / 2f + v.x * Focal / v.z, Screen.height / 2f + v.y * Focal / v.z, v.z);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class RenderTexture : Texture { }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlue);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Nothing is rendered: the screen read is blank.
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);

        public void Apply() { }

        public byte[] EncodeToJPG()
        {
            var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, 75);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        // The clip last played or faded to, and whether it still plays.
        public string playing;
        public bool isPlaying;

        public bool Play() => Play("default");

        public bool Play(string clip)
        {
            playing = clip;
            isPlaying = true;
            return true;
        }

        public void CrossFade(string clip) => Play(clip);
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
        public Color startColor;
    }

    public static class Gizmos
    {
        // The lines drawn, in world space.
        public static readonly List<(Vector3 from, Vector3 to)> lines = new List<(Vector3, Vector3)>();
        public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((matrix.MultiplyPoint(from), matrix.MultiplyPoint(to)));
    }

    public static class GUI
    {
        // The labels drawn this frame.
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text) => labels.Add(text);
    }
}
