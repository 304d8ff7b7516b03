// Stand-in for Managed DirectX's AudioVideoPlayback: plays no sound. A missing file throws, the
// duration is read from the MP3 frames, and the position advances with time while playing.
using System;
using System.Diagnostics;
using System.IO;

namespace Microsoft.DirectX.AudioVideoPlayback
{
  public class Audio : IDisposable
  {
    private readonly Stopwatch clock = new Stopwatch();
    private double startPosition;
    private bool paused;

    public double Duration { get; private set; }
    /// <summary>
    /// Kept only; the real Audio sets the playback volume with it, in hundredths of a decibel from
    /// -10000 to 0.
    /// </summary>
    public int Volume { get; set; }

    public Audio(string fileName)
    {
      Duration = Mp3Duration(File.ReadAllBytes(fileName));
    }

    public double CurrentPosition
    {
      get { return Math.Min(Duration, startPosition + clock.Elapsed.TotalSeconds); }
      set
      {
        startPosition = Math.Max(0, Math.Min(Duration, value));
        if (clock.IsRunning) clock.Restart();
        else clock.Reset();
      }
    }

    public bool Playing { get { return clock.IsRunning; } }
    public bool Paused { get { return paused; } }

    public void Play()
    {
      paused = false;
      clock.Start();
    }

    public void Pause()
    {
      startPosition = CurrentPosition;
      clock.Reset();
      paused = true;
    }

    public void Stop()
    {
      startPosition = 0;
      clock.Reset();
      paused = false;
    }

    public void Dispose()
    {
      Stop();
    }

    private static readonly int[] Mpeg1Layer3Bitrates = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
    private static readonly int[] Mpeg2Layer3Bitrates = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
    private static readonly int[] SampleRates = { 44100, 48000, 32000 };

    /// <summary>
    /// Seconds of MPEG audio layer III in the file: the frames are walked by their headers.
    /// </summary>
    private static double Mp3Duration(byte[] data)
    {
      int pos = 0;
      if (data.Length > 10 && data[0] == 'I' && data[1] == 'D' && data[2] == '3')
        pos = 10 + ((data[6] & 0x7F) << 21 | (data[7] & 0x7F) << 14 | (data[8] & 0x7F) << 7 | (data[9] & 0x7F));
      double seconds = 0;
      while (pos + 4 <= data.Length)
      {
        if (data[pos] != 0xFF || (data[pos + 1] & 0xE0) != 0xE0) { pos++; continue; }
        int version = (data[pos + 1] >> 3) & 3;     // 3: MPEG 1, 2: MPEG 2, 0: MPEG 2.5
        int layer = (data[pos + 1] >> 1) & 3;       // 1: layer III
        int bitrateIndex = data[pos + 2] >> 4;
        int rateIndex = (data[pos + 2] >> 2) & 3;
        int padding = (data[pos + 2] >> 1) & 1;
        if (version == 1 || layer != 1 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3) { pos++; continue; }
        int sampleRate = SampleRates[rateIndex] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
        int bitrate = (version == 3 ? Mpeg1Layer3Bitrates : Mpeg2Layer3Bitrates)[bitrateIndex] * 1000;
        int samples = version == 3 ? 1152 : 576;
        seconds += samples / (double)sampleRate;
        pos += samples / 8 * bitrate / sampleRate + padding;
      }
      return seconds;
    }
  }
}
