// A stand-in for the Unity engine: cameras, renderers, materials and textures. The renderer draws no scene.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public RenderTexture targetTexture;

        /// <summary>
        /// The first active, enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(Cam => Cam.enabled && Cam.tag == "MainCamera");

        /// <summary>
        /// Fills the target with one blank placeholder colour.
        /// </summary>
        public void Render()
        {
            // A null targetTexture throws here, while Unity renders to the screen.
            for (int i = 0; i < targetTexture.Pixels.Length; i++)
            {
                targetTexture.Pixels[i] = (byte)(i % 4 == 3 ? 255 : 128);
            }
        }
    }

    public class Light : Behaviour
    {
    }

    public class Renderer : Component
    {
        Material Own;
        public bool enabled = true;

        /// <summary>
        /// A new blank Material is made on first use, whereas Unity hands out a copy of the
        /// renderer's shared material.
        /// </summary>
        public Material material => Own ??= new Material();
        public Bounds bounds => new Bounds(transform.position, transform.localScale);

        /// <summary>
        /// Enabled, active, and inside the frustum of some active, enabled camera.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy && FindObjectsOfType<Camera>().Any(Cam => Cam.enabled && GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Cam), bounds));
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> Textures = new Dictionary<string, Texture>();

        public void SetFloat(string Name, float Value) => Floats[Name] = Value;
        public float GetFloat(string Name) => Floats.GetValueOrDefault(Name);
        public void SetColor(string Name, Color Value) => Colors[Name] = Value;
        public Color GetColor(string Name) => Colors.GetValueOrDefault(Name);
        public void SetTexture(string Name, Texture Value) => Textures[Name] = Value;
        public Texture GetTexture(string Name) => Textures.GetValueOrDefault(Name);
    }

    /// <summary>
    /// RGBA pixels, four bytes each, bottom row first.
    /// </summary>
    public class Texture : Object
    {
        internal byte[] Pixels;

        public int width { get; protected set; }
        public int height { get; protected set; }

        protected void Resize(int Width, int Height)
        {
            width = Width;
            height = Height;
            Pixels = new byte[Width * Height * 4];
        }
    }

    public enum TextureFormat
    {
        RGBA32
    }

    public class Texture2D : Texture
    {
        public Texture2D(int Width, int Height) => Resize(Width, Height);

        /// <summary>
        /// Format and MipChain are ignored, so no mip levels are made, unlike Unity with MipChain
        /// true.
        /// </summary>
        public Texture2D(int Width, int Height, TextureFormat Format, bool MipChain) => Resize(Width, Height);

        /// <summary>
        /// Copies the Source rectangle of RenderTexture.active to (X, Y).
        /// </summary>
        public void ReadPixels(Rect Source, int X, int Y)
        {
            RenderTexture From = RenderTexture.active;
            for (int Row = 0; Row < (int)Source.height; Row++)
            {
                System.Array.Copy(From.Pixels, (((int)Source.y + Row) * From.width + (int)Source.x) * 4, Pixels, ((Y + Row) * width + X) * 4, (int)Source.width * 4);
            }
        }

        public byte[] EncodeToJPG(int Quality)
        {
            using MemoryStream Jpeg = new MemoryStream();
            new ImageWriter().WriteJpg(Pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, Jpeg, Quality);
            return Jpeg.ToArray();
        }

        /// <summary>
        /// Takes the image's pixels and size.
        /// </summary>
        public bool LoadImage(byte[] Bytes)
        {
            ImageResult Image = ImageResult.FromMemory(Bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = Image.Width;
            height = Image.Height;
            Pixels = Image.Data;
            // Bad data throws from the decoder here rather than giving false as Unity's LoadImage
            // does.
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int Width, int Height, int Depth) => Resize(Width, Height);
    }
}
