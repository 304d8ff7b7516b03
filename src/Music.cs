/*
 * Plays one song from the Music folder beside the executable and loops it between a loop point and
 * an end point, with Update as the per-frame driver. Interrupt swaps in another song that plays
 * once; afterwards Update rebuilds the original song through Init and resumes it.
 */
using System;
using Microsoft.DirectX.AudioVideoPlayback;

namespace DragonTrap
{
    public class Music : IDisposable
    {
        private Audio audio;
        private string musicFile;
        private double endPosition;
        private double loopPosition;
        /// <summary>
        /// Keeps naming the original song during an interrupt, so Init can restore it.
        /// </summary>
        private Songs song;
        private bool interupted;

        public double CurPos
        {
            get
            {
                return audio.CurrentPosition;
            }
        }

        public double LoopPosition
        {
            get { return loopPosition; }
        }
        public double EndPosition
        {
            get { return endPosition; }
        }
        public Songs Song
        {
            get { return song; }
        }

        public Music(Songs p_song, double p_end, double p_loop)
        {
            Init(p_song, p_end, p_loop);
        }

        public void Interrupt(Songs p_song)
        {
            audio.Stop();
            audio.Dispose();
            // The song field is left unchanged. Nothing plays the new clip here; the next Update
            // starts it.
            audio = new Audio(Utility.FindMediaFile(@"\Music\" + p_song.ToString() + ".mp3"));
            audio.Volume = -500;
            interupted = true;
        }

        private void Init(Songs p_song, double p_end, double p_loop)
        {
            song = p_song;
            musicFile = Utility.FindMediaFile(@"\Music\" + song.ToString() + ".mp3");
            audio = new Audio(musicFile);
            audio.Volume = -500;
            loopPosition = p_loop;
            endPosition = p_end;
            // Zero means the loop jump happens at the end of the file.
            if (endPosition == 0)
            {
                endPosition = audio.Duration;
            }
        }

        public void SetLoopPositions(double p_end, double p_loop)
        {
            endPosition = p_end;
            loopPosition = p_loop;
            if (endPosition == 0)
            {
                endPosition = audio.Duration;
            }
        }

        public void SetPaused(bool paused)
        {
            if (paused)
            {
                audio.Pause();
            }
            else
            {
                audio.Play();
            }
        }

        public void Stop()
        {
            audio.Stop();
        }

        public void Update()
        {
            // Restarts playback whenever the audio is neither playing nor paused, which includes
            // after Stop.
            if (!audio.Playing && !audio.Paused)
            {
                audio.Play();
            }
            if (interupted)
            {
                // When the interrupting clip reaches its end, the original song is rebuilt and
                // resumed at position 10 rather than from its start.
                if (audio.CurrentPosition >= audio.Duration)
                {
                    interupted = false;
                    audio.Dispose();
                    Init(song, endPosition, loopPosition);
                    audio.CurrentPosition = 10;
                }
            }
            else if (audio.CurrentPosition > endPosition)
            {
                // Example: with end 95.5 and loop 12, crossing 95.5 jumps back to 12.
                audio.CurrentPosition = loopPosition;
            }
        }

        public void MoveNearEnd()
        {
            // Two before the end point, so the loop jump follows shortly.
            audio.CurrentPosition = endPosition - 2;
        }

        public void MoveToLoop()
        {
            audio.CurrentPosition = loopPosition;
        }

        public void Dispose()
        {
            audio.Dispose();
        }

    }
}
