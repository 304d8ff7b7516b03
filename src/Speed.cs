namespace DragonTrap
{
    /// <summary>
    /// A speed that moves toward a target by one acceleration step every 5 calls to UpdateSpeed,
    /// stopping exactly on the target.
    /// </summary>
    class Speed
    {
        private float curSpeed;
        private float targetSpeed;
        private float acceleration;


        public float CurrentSpeed
        {
            get { return curSpeed; }
            set 
            { 
                curSpeed = value;
                // Writing the current or target speed clears the wait, so the next UpdateSpeed
                // steps at once.
                delay = 0;
            }
        }

        public float TargetSpeed
        {
            get { return targetSpeed; }
            set 
            { 
                targetSpeed = value;
                delay = 0;
            }
        }

        public float Acceleration
        {
            get { return acceleration; }
            set { acceleration = value; }
        }

        int delay = 0;

        public Speed()
        {

        }
        public Speed(float initSpeed)
        {
            curSpeed = initSpeed;
            targetSpeed = initSpeed;
            acceleration = 0;
        }

        public Speed(float initSpeed, float accel, float target)
        {
            curSpeed = initSpeed;
            acceleration = accel;
            targetSpeed = target;
        }

        public void UpdateSpeed()
        {
            //first wait for the motion delay to pass.
            delay--;

            if (delay > 0)
                return;

            delay = 5;

            if (curSpeed < targetSpeed)
            {
                // The acceleration is taken as positive. A step that goes past the target is
                // clipped to the target.
                curSpeed += acceleration;
            
                if (curSpeed > targetSpeed)
                {
                    curSpeed = targetSpeed;
                }
            }
            else if (curSpeed > targetSpeed)
            {
                curSpeed -= acceleration;

                if (curSpeed < targetSpeed)
                {
                    curSpeed = targetSpeed;
                }
            }
        }

        public void SetSpeed(float value)
        {
            curSpeed = value;
            targetSpeed = value;
        }

        public void SetSpeed(Speed s)
        {
            curSpeed = s.CurrentSpeed;
            targetSpeed = s.targetSpeed;
            acceleration = s.Acceleration;

        }

        /// <summary>
        /// Mirrors a speed given for rightward travel when the direction is Left; the acceleration
        /// stays positive.
        /// </summary>
        public void SetSpeed(Speed s, Direction dir)
        {
            if (dir == Direction.Left)
            {
                curSpeed = -1 * s.CurrentSpeed;
                targetSpeed = -1 * s.targetSpeed;
                acceleration = s.Acceleration;
            }
            else
            {
                SetSpeed(s);
            }
        }

        /// <summary>
        /// Returns the number of ticks it would take for the speed to halt
        /// assuming that the speed's target is 0.
        /// </summary>
        /// <param name="currentSpeed">current speed to use for estimation.</param>
        public float GetDuration(float currentSpeed)
        {
            float duration = (currentSpeed - targetSpeed) / acceleration * 5f;
            return duration;
        }
        /// <summary>
        /// Returns the number of ticks it would take for the speed to halt
        /// assuming that the speed's target is 0.
        /// </summary>
        public float GetDuration()
        {
            return this.GetDuration(curSpeed);
        }

        public float GetDistance()
        {
            return this.GetDistance(curSpeed);
        }

        /// <summary>
        /// Assuming that the speed object has a target speed of 0, returns the
        /// distance that that the current speed will travel before reaching 
        /// that point.
        /// </summary>
        public float GetDistance(float currentSpeed)
        {
            float d = GetDuration(currentSpeed);
            float a = acceleration / 5;
            float result = (currentSpeed * d) - 
                (a * (d * d)) / 2;
            return result; 
        }

    }
}
