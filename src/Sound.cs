/*
 * Plays a short sound from an embedded resource through a pool of DirectSound buffers, so repeated
 * plays can overlap.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX.DirectSound;
using static DragonTrap.GameEngine;

namespace DragonTrap
{
    public class Sound
    {
        private DateTime lastPlayTime;
        private float soundDelayMS = 30f;
        private Device device;
        private string fileName;
        private BufferDescription desc;
        private List<SecondaryBuffer> soundBuffer;
        private int pointer = 0; // the sound buffer to use

        public Sound(string p_fileName, Device p_device)
        {
            device = p_device;
            fileName = p_fileName;
            desc = new BufferDescription();
            desc.StaticBuffer = true;
            soundBuffer = new List<SecondaryBuffer>();
            // Three static buffers are created up front, each from its own resource stream.
            for (int i = 0; i < 3; i++)
            {
                soundBuffer.Add(new SecondaryBuffer(Framework.GetResourceStream(fileName), desc, device));
            }
        }

        public void Play()
        {
            // Calls within 30 ms of the previous play are dropped; lastPlayTime starts at its
            // default value, so the first call always passes.
            if ((DateTime.Now - lastPlayTime).TotalMilliseconds > soundDelayMS)
            {
                // If the buffer whose turn it is is still sounding, a new buffer is appended and
                // used. The pool therefore grows as sounds overlap and is never trimmed.
                if (soundBuffer[pointer].Status.Playing)
                {
                    soundBuffer.Add(new SecondaryBuffer(Framework.GetResourceStream(fileName), desc, device));
                    pointer = soundBuffer.Count - 1;
                }
                soundBuffer[pointer].SetCurrentPosition(0);
                soundBuffer[pointer].Play(0, BufferPlayFlags.Default);
                pointer++;
                // After an appended buffer is used, this wraps the pointer back to 0.
                if (pointer >= soundBuffer.Count)
                {
                    pointer = 0;
                }
                lastPlayTime = DateTime.Now;
            }
        }

        public void Stop()
        {
            foreach(SecondaryBuffer buf in soundBuffer)
            {
                buf.Stop();
            }
        }
    }
}
