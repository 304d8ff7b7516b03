// Stand-in for Managed DirectX's Direct3D: a renderer is not rebuilt, so devices, scenes and
// sprites draw nothing. Textures are decoded for real, since the game reads their bytes back.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
  public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }
  [Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
  public enum SwapEffect { Discard = 1, Flip = 2, Copy = 3 }
  public enum PresentInterval { Default = 0, One = 1 }
  public enum Format { Unknown = 0, A8R8G8B8 = 21, X8R8G8B8 = 22 }
  public enum Compare { Never = 1, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
  [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }
  [Flags] public enum SpriteFlags { None = 0, AlphaBlend = 16 }
  [Flags] public enum Usage { None = 0 }
  public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }
  [Flags] public enum Filter { None = 1 }
  [Flags] public enum LockFlags { None = 0 }

  public class DeviceLostException : Exception { }

  public struct ColorValue
  {
    private int argb;

    public ColorValue(int red, int green, int blue, int alpha)
    {
      argb = (alpha << 24) | (red << 16) | (green << 8) | blue;
    }

    public int ToArgb() { return argb; }
  }

  public class DisplayMode
  {
    /// <summary>
    /// Always X8R8G8B8 here, whereas the real DisplayMode reports the adapter's current format.
    /// </summary>
    public Format Format { get { return Format.X8R8G8B8; } }
  }

  public class AdapterInformation
  {
    public int Adapter { get; internal set; }
    public DisplayMode CurrentDisplayMode { get { return new DisplayMode(); } }
  }

  public class AdapterListCollection
  {
    public AdapterInformation this[int index] { get { return new AdapterInformation { Adapter = index }; } }
    public AdapterInformation Default { get { return this[0]; } }
  }

  public static class Manager
  {
    public static readonly AdapterListCollection Adapters = new AdapterListCollection();
  }

  public class PresentParameters
  {
    public Format BackBufferFormat;
    public int BackBufferWidth;
    public int BackBufferHeight;
    public bool Windowed;
    public SwapEffect SwapEffect;
    public PresentInterval PresentationInterval;
  }

  public class RenderStateManager
  {
    public int ReferenceAlpha { get; set; }
    public Compare AlphaFunction { get; set; }
  }

  public class Device : IDisposable
  {
    public RenderStateManager RenderState { get; private set; }
    public PresentParameters PresentationParameters { get; private set; }
    /// <summary>
    /// None of these events is ever raised here; the real device raises them when its window
    /// resizes, when it is lost and when it is reset.
    /// </summary>
    public event CancelEventHandler DeviceResizing;
    public event EventHandler DeviceLost;
    public event EventHandler DeviceReset;

    public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
    {
      RenderState = new RenderStateManager();
      PresentationParameters = presentationParameters;
    }

    public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) { }
    public void BeginScene() { }
    public void EndScene() { }
    public void Present() { }

    public void Dispose()
    {
      // Only drops the handlers, whereas the real Dispose releases the Direct3D device.
      DeviceResizing = null;
      DeviceLost = null;
      DeviceReset = null;
    }
  }

  /// <summary>
  /// A decoded image: BGRA bytes, four a pixel, rows of Width * 4 bytes.
  /// </summary>
  public class Texture : IDisposable
  {
    public int Width { get; private set; }
    public int Height { get; private set; }
    private byte[] pixels;
    private byte[] locked;

    internal Texture(int width, int height, byte[] bgra)
    {
      Width = width;
      Height = height;
      pixels = bgra;
    }

    public Array LockRectangle(Type typeLock, int level, LockFlags flags, params int[] ranks)
    {
      // Always gives bytes, whatever typeLock asks for, and ignores level and flags; the real call
      // gives an array of the element type that typeLock names.
      locked = new byte[Math.Min(ranks[0], pixels.Length)];
      Buffer.BlockCopy(pixels, 0, locked, 0, locked.Length);
      return locked;
    }

    public void UnlockRectangle(int level)
    {
      if (locked == null) return;
      Buffer.BlockCopy(locked, 0, pixels, 0, locked.Length);
      locked = null;
    }

    /// <summary>
    /// Empty here, whereas the real Dispose releases the texture's Direct3D resource.
    /// </summary>
    public void Dispose() { }
  }

  public static class TextureLoader
  {
    /// <summary>
    /// Decodes the image; pixels of the colour key (compared without alpha) get alpha 0.
    /// </summary>
    public static Texture FromStream(Device device, Stream stream, int width, int height, int mipLevels,
      Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
    {
      using (Bitmap source = new Bitmap(stream))
      using (Bitmap bmp = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb))
      {
        using (Graphics g = Graphics.FromImage(bmp)) g.DrawImage(source, 0, 0, source.Width, source.Height);
        BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        byte[] bgra = new byte[bmp.Width * bmp.Height * 4];
        for (int y = 0; y < bmp.Height; y++)
          Marshal.Copy(data.Scan0 + y * data.Stride, bgra, y * bmp.Width * 4, bmp.Width * 4);
        bmp.UnlockBits(data);
        for (int i = 0; i < bgra.Length; i += 4)
        {
          int rgb = (bgra[i + 2] << 16) | (bgra[i + 1] << 8) | bgra[i];
          if (rgb == (colorKey & 0xFFFFFF)) bgra[i + 3] = 0;
        }
        return new Texture(bmp.Width, bmp.Height, bgra);
      }
    }
  }

  /// <summary>
  /// Sprite batch: keeps its transform, draws nothing.
  /// </summary>
  public class Sprite : IDisposable
  {
    public Matrix Transform { get; set; }

    public Sprite(Device device)
    {
      Transform = Matrix.Identity;
    }

    public void Begin(SpriteFlags flags) { }
    public void End() { }
    public void Draw(Texture srcTexture, Rectangle srcRectangle, Vector3 center, Vector3 position, Color color) { }
    public void Draw2D(Texture srcTexture, Rectangle srcRectangle, SizeF destinationSize, PointF position, Color color) { }
    public void Dispose() { }
  }
}
