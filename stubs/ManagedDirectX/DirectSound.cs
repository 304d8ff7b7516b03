// Stand-in for Managed DirectX's DirectSound: no device plays anything. A buffer reads its WAV
// stream and reports Playing for the clip's length after Play, until Stop.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
  public enum CooperativeLevel { Normal = 1, Priority = 2 }
  [Flags] public enum BufferPlayFlags { Default = 0, Looping = 1 }

  public class Device
  {
    public void SetCooperativeLevel(Control owner, CooperativeLevel level) { }
  }

  public class BufferDescription
  {
    public bool StaticBuffer;
  }

  public struct BufferStatus
  {
    public bool Playing { get; internal set; }
  }

  public class SecondaryBuffer : IDisposable
  {
    private readonly double lengthSeconds;
    private readonly Stopwatch clock = new Stopwatch();

    public SecondaryBuffer(Stream wav, BufferDescription description, Device device)
    {
      BinaryReader reader = new BinaryReader(wav);
      if (new string(reader.ReadChars(4)) != "RIFF") throw new ArgumentException("Not a WAV stream");
      reader.ReadInt32();
      if (new string(reader.ReadChars(4)) != "WAVE") throw new ArgumentException("Not a WAV stream");
      int byteRate = 0;
      while (wav.Position < wav.Length)
      {
        string chunk = new string(reader.ReadChars(4));
        int size = reader.ReadInt32();
        if (chunk == "fmt ")
        {
          byte[] fmt = reader.ReadBytes(size);
          byteRate = BitConverter.ToInt32(fmt, 8);
        }
        else if (chunk == "data")
        {
          lengthSeconds = byteRate > 0 ? size / (double)byteRate : 0;
          break;
        }
        else reader.ReadBytes(size);
      }
    }

    public BufferStatus Status
    {
      get { return new BufferStatus { Playing = clock.IsRunning && clock.Elapsed.TotalSeconds < lengthSeconds }; }
    }

    public void SetCurrentPosition(int newPosition)
    {
      if (clock.IsRunning) clock.Restart();
      else clock.Reset();
    }

    /// <summary>
    /// Looping is ignored, so Playing turns false after one clip length; DirectSound keeps looping
    /// until Stop.
    /// </summary>
    public void Play(int priority, BufferPlayFlags flags)
    {
      clock.Start();
    }

    public void Stop()
    {
      clock.Stop();
    }

    public void Dispose() { }
  }
}
