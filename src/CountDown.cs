/*
 * A countdown of Max ticks that signals when it reaches zero and, when looping, starts over from
 * Max.
 */
namespace DragonTrap
{
    internal class CountDown
    {
        private bool looping;
        private int max;
        private int time;

        public int Timer
        {
            get { return time; }
            set { time = value; }
        }

        public int Max
        {
            get { return max; }
            set { max = value; }
        }

        public CountDown(int delay, bool p_looping)
        {
            max = delay;
            time = delay;
            looping = p_looping;
        }

        public bool Update()
        {
            // Returns false on each of the first Max calls and true on the next one. A non-looping
            // timer then stays at zero, so it returns true on every later call.
            if (time == 0)
            {
                if (looping)
                {
                    time = max;
                }
                return true;
            }


            time--;
            return false;
        }
    }
}
