/*
 * Defines the per-frame actions that objects run to script their motion, facing, animation and
 * shooting, with some actions composing others. Each action's DoAction is called repeatedly with
 * the acting object. It returns false while the action is still in progress and true once it is
 * finished. Most actions keep progress flags or counters between calls, and Reset clears them so
 * the same instance can run again. The wrapper actions here (TryJump, MultiAction, PickAction,
 * SkeletonAction, MechaDragonMotion) drive inner actions through the same DoAction/Reset contract,
 * often resetting an inner action as soon as it reports true.
 */
using System;
using System.Drawing;

namespace DragonTrap
{
    /// <summary>
    /// Base action: by default it never finishes, and Finish and Reset do nothing. Subclasses
    /// override DoAction to change the object's speeds, direction or animation, returning true when
    /// complete.
    /// </summary>
    class GameAction
    {
        public virtual bool DoAction(GameObject o)
        {
            return false;
        }

        public virtual void Finish()
        { }

        public virtual void Reset()
        { }
    }

    /// <summary>
    /// Launches the object once, then optionally keeps reporting unfinished until it lands;
    /// horizontal and vertical choose which axes the launch touches.
    /// </summary>
    class Jump : GameAction
    {
        private bool horizontal = true, vertical = true;
        /// <summary>
        /// hasJumped separates the single launch frame from the later frames that only wait;
        /// dqOnLand makes those later frames wait for ground contact instead of finishing at once.
        /// </summary>
        private bool hasJumped, dqOnLand = true, playAnim;

        private Speed xSpeed, ySpeed;
        /// <summary>
        /// When set, only current speed and acceleration are copied at launch, leaving the object's
        /// own target speeds alone; only the float-strength constructor sets it.
        /// </summary>
        private bool setSpeedOnly;

        /// <summary>
        /// A zero strength disables that axis. The Y strength is negated, so a positive yStrength
        /// becomes a negative Y speed; the same sign is used by BatReturn to move toward a smaller
        /// Y.
        /// </summary>
        public Jump(float xStrength, float yStrength, bool playJumpAnim, bool dequeueOnLand)
        {
            dqOnLand = dequeueOnLand;
            playAnim = playJumpAnim;
            horizontal = !(xStrength == 0);
            vertical = !(yStrength == 0);
            xSpeed = new Speed(xStrength);
            ySpeed = new Speed(-1 * yStrength);
            setSpeedOnly = true;
        }

        public Jump(Speed p_xspeed, Speed p_yspeed, bool playJumpAnim, bool dequeueOnLand)
        {
            horizontal = true;
            vertical = true;
            dqOnLand = dequeueOnLand;
            playAnim = playJumpAnim;
            xSpeed = p_xspeed;
            ySpeed = p_yspeed;
        }

        /// <summary>
        /// Drives a single axis with the given speed; the other axis's Speed field stays unassigned
        /// and is skipped because its flag is false.
        /// </summary>
        public Jump(Speed p_speed, bool p_horizontal, bool playJumpAnim, bool dequeueOnLand)
        {
            dqOnLand = dequeueOnLand;
            playAnim = playJumpAnim;
            if (p_horizontal)
            {
                vertical = false;
                horizontal = true;
                xSpeed = p_speed;
            }
            else
            {
                vertical = true;
                horizontal = false;
                ySpeed = p_speed;
            }
        }

        /// <summary>
        /// Recoil leaves horizontal and vertical at their true defaults and pushes on both axes.
        /// BossRecoil pushes only on X and finishes on the next call instead of waiting to land.
        /// Any other preset leaves both Speed fields unassigned.
        /// </summary>
        public Jump(ActionPresets preset)
        {
            if (preset == ActionPresets.Recoil)
            {
                xSpeed = new Speed(-3, .5f, 0);
                ySpeed = new Speed(-1.5f, 1, 4);
                playAnim = false;
                dqOnLand = true;
            }
            if (preset == ActionPresets.BossRecoil)
            {
                xSpeed = new Speed(-3, .5f, 0);
                playAnim = false;
                dqOnLand = false;
                horizontal = true;
                vertical = false;
            }
        }

        /// <summary>
        /// First call: zeroes both of the object's speeds, applies the stored speeds and returns
        /// false. Later calls finish immediately, or once the object is on the ground when dqOnLand
        /// is set.
        /// </summary>
        public override bool DoAction(GameObject o)
        {
            if (!hasJumped)
            {
                o.XSpeed.CurrentSpeed = 0;
                o.YSpeed.CurrentSpeed = 0;

                if (horizontal)
                {
                    // A zero acceleration in the template keeps whatever acceleration the object
                    // already has.
                    if (xSpeed.Acceleration != 0)
                        o.XSpeed.Acceleration = xSpeed.Acceleration;

                    if (!setSpeedOnly)
                    {
                        // The stored X values describe a rightward jump and are mirrored for any
                        // other facing. For example, a current speed of 3 becomes -3 when the
                        // object faces left, Up or Down.
                        if (o.CurrentDirection == Direction.Right)
                            o.XSpeed.TargetSpeed = xSpeed.TargetSpeed;
                        else
                            o.XSpeed.TargetSpeed = xSpeed.TargetSpeed * -1;
                    }

                    if (o.CurrentDirection == Direction.Right)
                        o.XSpeed.CurrentSpeed = xSpeed.CurrentSpeed;
                    else
                        o.XSpeed.CurrentSpeed = xSpeed.CurrentSpeed * -1;
                }

                if (vertical)
                {
                    if (ySpeed.Acceleration != 0)
                        o.YSpeed.Acceleration = ySpeed.Acceleration;

                    if (!setSpeedOnly)
                        o.YSpeed.TargetSpeed = ySpeed.TargetSpeed;

                    // Vertical values are applied unmirrored, since only the horizontal launch
                    // depends on facing.
                    o.YSpeed.CurrentSpeed = ySpeed.CurrentSpeed;
                }

                if (playAnim)
                    o.CurrentAnimation = AnimType.Jump;
                hasJumped = true;

                return false;
            }

            if (dqOnLand)
                return o.IsOnGround;
            else
                return true;
        }

        /// <summary>
        /// Clearing hasJumped lets the next DoAction launch again.
        /// </summary>
        public override void Reset()
        {
            hasJumped = false;
        }
    }


    /// <summary>
    /// Counts down a number of DoAction calls, optionally switching to the stopped animation on the
    /// first one.
    /// </summary>
    class Wait : GameAction
    {
        /// <summary>
        /// waitTime keeps the original delay so Reset can restore timeLeft. For the random
        /// constructor, this means the same random delay is reused and not rolled again.
        /// </summary>
        private int timeLeft, waitTime;
        private bool playStopped;
        private bool played;
        public Wait(int delay)
        {
            playStopped = false;
            timeLeft = delay;
            waitTime = delay;
        }
        public Wait(int delay, bool p_playStopped)
        {
            playStopped = p_playStopped;
            timeLeft = delay;
            waitTime = delay;
        }
        /// <summary>
        /// The delay is drawn once here with Utility.RandomInt between the two bounds.
        /// </summary>
        public Wait(int delayMin, int delayMax)
        {
            playStopped = false;
            timeLeft = Utility.RandomInt(delayMin, delayMax);
            waitTime = timeLeft;
        }

        /// <summary>
        /// Decrements before testing, so a delay of 3 finishes on the third call. A delay of 0 or
        /// less finishes on the first call.
        /// </summary>
        public override bool DoAction(GameObject o)
        {
            if (!played && playStopped)
            {
                o.CurrentAnimation = AnimType.Stopped;
                played = true;
            }
            timeLeft--;
            return timeLeft <= 0;
        }

        public override void Reset()
        {
            played = false;
            timeLeft = waitTime;
        }
    }

    /// <summary>
    /// Turns the object toward the player along X in a single call.
    /// </summary>
    class FacePlayer : GameAction
    {
        public FacePlayer()
        { }
        public override bool DoAction(GameObject o)
        {
            GameObject player = GameEngine.Game.GetPlayer();
            // Only a strictly smaller X faces right; equal X positions face left.
            if (o.Location.X < player.Location.X)
            {
                o.CurrentDirection = Direction.Right;
            }
            else
            {
                o.CurrentDirection = Direction.Left;
            }

            return true;
        }
    }

    /// <summary>
    /// Halts motion on the chosen axes, either at once or by making zero the target so the object
    /// decelerates with its current acceleration. It finishes in one call.
    /// </summary>
    class Stop : GameAction
    {
        private bool stopX, stopY, stopImmediate;
        public Stop(bool p_stopX, bool p_stopY, bool p_stopImmediate)
        {
            stopImmediate = p_stopImmediate;
            stopX = p_stopX;
            stopY = p_stopY;
        }

        public override bool DoAction(GameObject o)
        {
            if (stopImmediate)
            {
                if (stopX)
                {
                    o.XSpeed.SetSpeed(0);
                }
                if (stopY)
                {
                    o.YSpeed.SetSpeed(0);
                }
            }
            else
            {
                if (stopX)
                    o.XSpeed.TargetSpeed = 0;
                if (stopY)
                    o.YSpeed.TargetSpeed = 0;
            }
            return true;
        }
    }

    /// <summary>
    /// Sets a target speed on one axis, either instantly or through acceleration, with optional
    /// initial speed and mirroring by facing. It finishes in one call.
    /// </summary>
    class SetSpeed : GameAction
    {
        private float initialSpeed, targetSpeed;
        float accel;
        /// <summary>
        /// horizontal picks the X or Y axis. byDirection makes DoAction recompute horizontal from
        /// the object's facing on every call, overwriting the stored value.
        /// </summary>
        private bool setInitial, horizontal, byDirection;

        public SetSpeed(float p_initSpeed, float p_targetSpeed, float p_accel, bool p_horizontal)
        {
            horizontal = p_horizontal;
            setInitial = true;
            initialSpeed = p_initSpeed;
            targetSpeed = p_targetSpeed;
            accel = p_accel;
        }

        /// <summary>
        /// No initial speed is applied; an accel of 0 or less makes DoAction set the speed outright
        /// instead of accelerating toward it.
        /// </summary>
        public SetSpeed(float p_targetSpeed, float p_accel, bool p_horizontal)
        {
            horizontal = p_horizontal;
            setInitial = false;
            targetSpeed = p_targetSpeed;
            accel = p_accel;
        }

        public SetSpeed(float p_targetSpeed, bool p_horizontal)
        {
            horizontal = p_horizontal;
            setInitial = false;
            targetSpeed = p_targetSpeed;
            accel = 0;
        }

        /// <summary>
        /// Axis comes from facing at run time; accel stays 0, so the speed is set immediately.
        /// </summary>
        public SetSpeed(float p_targetSpeed)
        {
            byDirection = true;
            targetSpeed = p_targetSpeed;
        }

        /// <summary>
        /// Gravity presets target a downward-positive Y speed of 4, reached at acceleration 2 or
        /// the gentler 1.5. Other presets leave every field at its default.
        /// </summary>
        public SetSpeed(ActionPresets preset)
        {
            if (preset == ActionPresets.Gravity)
            {
                horizontal = false;
                targetSpeed = 4;
                accel = 2f;
            }
            else if (preset == ActionPresets.LightGravity)
            {
                horizontal = false;
                targetSpeed = 4;
                accel = 1.5f;
            }
        }

        public override bool DoAction(GameObject o)
        {
            // Local copies let the sign be flipped per call without altering the stored values, so
            // the same action can serve either facing.
            float initSpeed = initialSpeed;
            float speed = targetSpeed;
            if (byDirection)
            {
                switch (o.CurrentDirection)
                {
                    case Direction.Up:
                    case Direction.Down:
                        horizontal = false;
                        break;
                    case Direction.Left:
                    case Direction.Right:
                    default:
                        horizontal = true;
                        break;
                }
            }
            // Left-facing objects get negated speeds so positive values mean forward. Bosses are
            // exempt and take the stored sign as given, so a target of 2 moves them right whatever
            // they face.
            if (horizontal && o.CurrentDirection == Direction.Left && o.ObjClass != ObjectClass.Boss)
            {
                initSpeed *= -1;
                speed *= -1;
            }

            if (horizontal)
            {
                if (setInitial)
                    o.XSpeed.CurrentSpeed = initSpeed;
                // With positive acceleration only the target and rate change and the object
                // reaches the speed over later frames; otherwise SetSpeed applies it at once.
                if (accel > 0)
                {
                    o.XSpeed.Acceleration = accel;
                    o.XSpeed.TargetSpeed = speed;
                }
                else
                {
                    o.XSpeed.SetSpeed(speed);
                }
            }
            else
            {
                if (setInitial)
                    o.YSpeed.CurrentSpeed = initSpeed;
                if (accel > 0)
                {
                    o.YSpeed.Acceleration = accel;
                    o.YSpeed.TargetSpeed = speed;
                }
                else
                {
                    o.YSpeed.SetSpeed(speed);
                }
            }
            return true;
        }

        public override void Reset()
        {
        }
    }


    /// <summary>
    /// Applies a speed pair once, then finishes when both axes have reached their targets.
    /// </summary>
    class Move : GameAction
    {
        private Speed xSpeed, ySpeed;
        private bool hasMoved;
        public Move(Speed p_xSpeed, Speed p_ySpeed)
        {
            xSpeed = p_xSpeed;
            ySpeed = p_ySpeed;
        }

        public Move(float p_xSpeed, float p_ySpeed)
        {
            xSpeed = new Speed(p_xSpeed);
            ySpeed = new Speed(p_ySpeed);
        }

        public override bool DoAction(GameObject o)
        {
            if (!hasMoved)
            {
                hasMoved = true;
                // The X speed is handed over together with the object's facing, while the Y speed
                // is applied without it.
                o.XSpeed.SetSpeed(xSpeed, o.CurrentDirection);
                o.YSpeed.SetSpeed(ySpeed);
            }
            // Finishing is judged by exact equality of current and target speed on both axes, so
            // an axis still accelerating keeps the action running.
            return (o.XSpeed.CurrentSpeed == o.XSpeed.TargetSpeed &&
                o.YSpeed.CurrentSpeed == o.YSpeed.TargetSpeed);
        }

        public override void Reset()
        {
            hasMoved = false;
        }
    }

    /// <summary>
    /// Starts a downward move and finishes once the object's Y passes a target line. The line is
    /// either an offset from where the move began or an offset from the player's current Y.
    /// </summary>
    class MoveDownTo : GameAction
    {
        bool relativeToPlayer;
        private int target, speed;
        private bool started;
        /// <summary>
        /// curTarget is the resolved Y line. For a fixed target it is fixed at start: target 50
        /// from Y 100 gives 150, finishing once Y exceeds 150.
        /// </summary>
        private int curTarget;
        public MoveDownTo(int p_speed, int p_target, bool p_relativeToPlayer)
        {
            relativeToPlayer = p_relativeToPlayer;
            speed = p_speed;
            target = p_target;
        }
        public override bool DoAction(GameObject o)
        {
            // The start frame only sets the line and speed and never finishes, even if the object
            // is already past the line.
            if (!started)
            {
                curTarget = target;
                if (!relativeToPlayer)
                {
                    curTarget += (int)o.Location.Y;
                }

                started = true;
                o.YSpeed.SetSpeed(speed);
                return false;
            }
            else
            {
                // A player-relative line is recomputed every call, so it follows the player as
                // they move.
                if (relativeToPlayer)
                {
                    curTarget = target + (int)GameEngine.Game.GetPlayer().Location.Y;
                }

                if (o.Location.Y > curTarget)
                    return true;
            }
            return false;
        }

        public override void Reset()
        {
            started = false;
        }
    }

    /// <summary>
    /// Records a home Y the first time it runs, and on later runs moves the object back to it at
    /// speed 2.
    /// </summary>
    class BatReturn : GameAction
    {
        private float basePosition;
        private bool positionSet;
        private bool started;
        
        public override bool DoAction(GameObject o)
        {
            // The recording call finishes immediately, so a first run only stores the position.
            if (!positionSet)
            {
                //so we know where to return to
                positionSet = true;
                basePosition = o.Location.Y;
                return true;
            }
            else if (!started)
            {
                //determine direction of initial movement to quickly get back home
                started = true;
                // For example, with home Y 40 and the object at 70, the speed is -2 and the action
                // finishes once Y is at or below 40 while still moving up.
                if (o.Location.Y > basePosition)
                    o.YSpeed.SetSpeed(-2);
                else
                    o.YSpeed.SetSpeed(2);
                return false;
            }
            else
            {
                //check the return condition
                if ((o.Location.Y <= basePosition && o.YSpeed.CurrentSpeed < 0) ||
                    (o.Location.Y >= basePosition && o.YSpeed.CurrentSpeed > 0))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// positionSet is not cleared here, so the home Y recorded on the first run stays for every
        /// later return.
        /// </summary>
        public override void Reset()
        {
            started = false;
        }
    }

    /// <summary>
    /// Oscillates the object around a pivot by flipping its target speeds whenever it has passed
    /// the pivot at full speed, for a number of calls set by Reset.
    /// </summary>
    class Hover : GameAction
    {
        private Speed yMove, xMove;
        /// <summary>
        /// The pivot is the object's own starting spot, or a point tied to the player that is
        /// refreshed every call.
        /// </summary>
        private float pivotX, pivotY;
        private int duration, timeLeft;
        /// <summary>
        /// started marks that the one-time setup below has run.
        /// </summary>
        public bool started;
        bool relativeToPlayer;
        public Hover(Speed p_xMove, Speed p_yMove, int p_duration)
        {
            relativeToPlayer = false;
            duration = p_duration;
            yMove = p_yMove;
            xMove = p_xMove;
        }
        public Hover(Speed p_xMove, Speed p_yMove, int p_duration, bool p_relativeToPlayer)
        {
            relativeToPlayer = p_relativeToPlayer;
            duration = p_duration;
            yMove = p_yMove;
            xMove = p_xMove;
        }
        /// <summary>
        /// Setup runs once: it picks the pivot and copies each axis template whose acceleration is
        /// non-zero. Every call then reverses axes that have overshot the pivot and counts down the
        /// duration.
        /// </summary>
        public override bool DoAction(GameObject o)
        {
            bool atTargetSpeed = false;

            if (!started)
            {
                started = true;

                if (relativeToPlayer)
                {
                    GameObject player = GameEngine.Game.GetPlayer();

                    pivotX = player.X;
                    // The pivot sits above or below the player depending on their rotation. This
                    // setup value is replaced at once by the per-call update below, which also
                    // accounts for this object's height.
                    if (player.CurrentRotation == Direction.Up)
                    {
                        pivotY = player.Y - player.GetCollisionRectangle().Height / 2;
                    }
                    else
                    {
                        pivotY = player.Y + player.GetCollisionRectangle().Height;
                    }
                }
                else
                {
                    pivotX = o.Location.X;
                    pivotY = o.Location.Y;
                }

                // Axes whose template has zero acceleration are left untouched, both here and in
                // the per-call reversal.
                if (yMove.Acceleration != 0)
                {
                    o.YSpeed.Acceleration = yMove.Acceleration;
                    o.YSpeed.TargetSpeed = yMove.TargetSpeed;
                    if (yMove.CurrentSpeed != 0)
                        o.YSpeed.CurrentSpeed = yMove.CurrentSpeed;
                }

                if (xMove.Acceleration != 0)
                {
                    o.XSpeed.Acceleration = xMove.Acceleration;
                    o.XSpeed.TargetSpeed = xMove.TargetSpeed;
                    if (xMove.CurrentSpeed != 0)
                        o.XSpeed.CurrentSpeed = xMove.CurrentSpeed;

                    //bootstrap some movement
                    if (o.Location.X > pivotX)
                        o.XSpeed.TargetSpeed *= -1;
                }
            }

            // Re-centring each call makes a player-relative hover follow the player. pivotY is
            // offset by half of each collision height so the two shapes sit edge to edge above or
            // below.
            if (relativeToPlayer)
            {
                GameObject player = GameEngine.Game.GetPlayer();

                pivotX = player.X;
                if (player.CurrentRotation == Direction.Up)
                {
                    pivotY = player.Y - player.GetCollisionRectangle().Height / 2 + o.GetCollisionRectangle().Height / 2;
                }
                else
                {
                    pivotY = player.Y + player.GetCollisionRectangle().Height / 2 + o.GetCollisionRectangle().Height / 2;
                }
            }

            //apply horizontal movement
            if (xMove.Acceleration != 0)
            {
                // A swing reverses only after reaching full speed past the pivot. For example,
                // target 2, current 2 and X beyond pivotX flips the target to -2, and the object
                // then decelerates and returns.
                atTargetSpeed = (o.XSpeed.CurrentSpeed == o.XSpeed.TargetSpeed);

                if (((o.XSpeed.TargetSpeed > 0 && atTargetSpeed && o.Location.X > pivotX) ||
                    (o.XSpeed.TargetSpeed < 0 && atTargetSpeed && o.Location.X < pivotX)))
                {
                    o.XSpeed.TargetSpeed *= -1;
                }
            }

            //apply vertical movement
            if (yMove.Acceleration != 0)
            {
                // The vertical check also accepts a current speed of zero, so a hover that starts
                // from rest can turn around.
                atTargetSpeed = (o.YSpeed.CurrentSpeed == o.YSpeed.TargetSpeed || o.YSpeed.CurrentSpeed == 0);

                if (((o.YSpeed.TargetSpeed > 0 && atTargetSpeed && o.Location.Y > pivotY) ||
                    (o.YSpeed.TargetSpeed < 0 && atTargetSpeed && o.Location.Y < pivotY)))
                {
                    o.YSpeed.TargetSpeed *= -1;
                }
            }

            // timeLeft comes from Reset; once it reaches 0 every call reports finished.
            if (timeLeft > 0)
                timeLeft--;

            return (timeLeft <= 0);
        }

        /// <summary>
        /// Restarting also repeats setup, recentring the pivot and reapplying the templates.
        /// </summary>
        public override void Reset()
        {
            timeLeft = duration;
            started = false;
        }
    }

    /// <summary>
    /// Knocks the object away once and finishes when friction-like acceleration has brought both
    /// axes to rest.
    /// </summary>
    class Bounce : GameAction
    {
        /// <summary>
        /// acceleration is the rate at which both axes decay toward zero; the two-argument
        /// constructor uses 0.2.
        /// </summary>
        private int xStrength, yStrength;
        private float acceleration;
        private bool moved;

        public Bounce(int p_xStrength, int p_yStrength)
        {
            xStrength = p_xStrength;
            yStrength = p_yStrength;
            acceleration = .2f;
        }

        public Bounce(int p_xStrength, int p_yStrength, float p_accel)
        {
            xStrength = p_xStrength;
            yStrength = p_yStrength;
            acceleration = p_accel;
        }

        public override bool DoAction(GameObject o)
        {
            // The push follows the current X motion, falling back to facing when stationary. For
            // example, xStrength 3 with current speed -1 gives -3. A stationary object facing Up
            // or Down gets no horizontal push.
            if (!moved)
            {
                moved = true;

                //figure out which direction we want to force the object.
                int xDirection = 0;

                //if they are moving, use that direction
                if (o.XSpeed.CurrentSpeed > 0)
                    xDirection = xStrength;
                else if (o.XSpeed.CurrentSpeed < 0)
                    xDirection = -1 * xStrength;

                //they don't have a direction going. use their facing
                else if (o.XSpeed.CurrentSpeed == 0)
                {
                    if (o.CurrentDirection == Direction.Right)
                    {
                        xDirection = xStrength;
                    }
                    else if (o.CurrentDirection == Direction.Left)
                    {
                        xDirection = -1 * xStrength;
                    }
                }

                o.XSpeed.CurrentSpeed = xDirection;
                o.YSpeed.CurrentSpeed = yStrength;

                o.XSpeed.Acceleration = acceleration;
                o.YSpeed.Acceleration = acceleration;

                // Zero targets on both axes make the acceleration bleed the push away. The action
                // ends only when both current speeds read exactly 0.
                o.XSpeed.TargetSpeed = 0;
                o.YSpeed.TargetSpeed = 0;
            }

            return (o.XSpeed.CurrentSpeed == 0 && o.YSpeed.CurrentSpeed == 0);
        }

        public override void Reset()
        {
            moved = false;
        }
    }

    /// <summary>
    /// Switches the object to a fixed animation and finishes in the same call.
    /// </summary>
    class PlayAnimation : GameAction
    {
        AnimType animation;
        public PlayAnimation(AnimType p_anim)
        {
            animation = p_anim;
        }
        public override bool DoAction(GameObject o)
        {
            // The animation is assigned only when it differs from the current one.
            if (o.CurrentAnimation != animation)
            {
                o.CurrentAnimation = animation;
            }
            return true;
        }

        public override void Reset()
        {
        }
    }

    /// <summary>
    /// Makes a grounded object jump, then reverses it if the jump ended without moving it more than
    /// 2 pixels forward.
    /// </summary>
    class TryJump : GameAction
    {
        GameAction jump;
        public TryJump(GameAction p_jump)
        {
            jump = p_jump;
        }
        /// <summary>
        /// phase 0 checks the ground and records the start X; phase 1 runs the jump. phase stays 1
        /// after completion until Reset.
        /// </summary>
        int phase = 0;
        int jumpSpot = 0;

        public override bool DoAction(GameObject o)
        {
            if (phase == 0)
            {
                // An airborne object skips the whole attempt and finishes at once.
                if (!o.IsOnGround)
                    return true;

                phase = 1;
                jumpSpot = (int)o.Location.X;
                // The wrapped jump is reset so its launch runs again from this spot; this setup
                // call returns false.
                jump.Reset();
            }
            else if (phase == 1)
            {
                if (jump.DoAction(o))
                {
                    // For example, from jumpSpot 100 facing right, landing at X 103 counts as
                    // progress, while landing at 101 reverses direction before finishing.
                    if ((o.CurrentDirection == Direction.Right && o.Location.X > jumpSpot + 2) ||
                        (o.CurrentDirection == Direction.Left && o.Location.X < jumpSpot - 2))
                    {
                        return true;
                    }
                    else
                    {
                        new Reverse().DoAction(o);
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        public override void Reset()
        {
            phase = 0;
            jump.Reset();
        }
    }

    /// <summary>
    /// Repeats an inner action a set number of times, waiting a fixed number of calls after each
    /// completion.
    /// </summary>
    class MultiAction : GameAction
    {
        private GameAction action;
        /// <summary>
        /// numLeft and timeLeft are only initialised by Reset, so Reset must be called before the
        /// first run.
        /// </summary>
        private int count, delay, numLeft, timeLeft;
        private bool waiting;
        public MultiAction(GameAction p_action, int p_count, int p_delay)
        {
            action = p_action;
            count = p_count;
            delay = p_delay;
            waiting = false;
        }

        public override bool DoAction(GameObject o)
        {
            // Each waiting call uses one tick and returns false. With delay 3 the pause lasts
            // three calls before the inner action runs again.
            if (waiting)
            {
                timeLeft--;
                waiting = timeLeft > 0;
                return false;
            }
            else
            {
                // The inner action is reset as soon as it finishes so the next repetition starts
                // fresh.
                if (action.DoAction(o))
                {
                    action.Reset();
                    timeLeft = delay;
                    waiting = true;
                    numLeft--;
                    // Finishing happens on the completion that brings numLeft to 0, without
                    // waiting out the trailing delay.
                    if (numLeft == 0) return true;
                }
            }

            return false;
        }
        public override void Reset()
        {
            waiting = false;
            numLeft = count;
            timeLeft = delay;
        }
    }

    /// <summary>
    /// Chooses one of several actions by a 1–100 roll, runs it to completion, then waits that
    /// action's delay before finishing.
    /// </summary>
    class PickAction : GameAction
    {
        GameAction[] actions;
        /// <summary>
        /// chances act as ascending cumulative thresholds. For example, chances {30, 100} pick the
        /// first action for rolls 1–30 and the second for 31–100.
        /// </summary>
        int[] chances, delays;
        
        /// <summary>
        /// delay of -1 means the chosen action is still running; a value of 0 or more counts down
        /// the post-action pause.
        /// </summary>
        int delay;
        int chosen = -1;
        public PickAction(GameAction[] p_actions, int[] p_chances, int[] p_delays)
        {
            actions = new GameAction[p_actions.Length];
            chances = new int[p_chances.Length];
            delays = new int[p_chances.Length];

            for (int i = 0; i < p_actions.Length; i++)
            {
                actions[i] = p_actions[i];
                chances[i] = p_chances[i];
                delays[i] = p_delays[i]; 
            }
        }
        
        public override bool DoAction(GameObject o)
        {
            // Only the first index whose threshold is at or above the roll is taken; a roll above
            // every threshold leaves chosen at -1.
            if (chosen == -1)
            {
                int pick = Utility.RandomInt(1, 100);
                for (int i = 0; i < actions.Length && chosen == -1; i++)
                {
                    if (pick <= chances[i])
                        chosen = i;
                }
            }

            // With a delay of 5, the calls after completion count 5 down to 0 and the fifth
            // returns true.
            if (delay >= 0)
            {
                delay--;
                return (delay == 0);
            }
            else
            {
                // When the chosen action finishes, its own delay is loaded and the countdown
                // starts on the next call.
                if (actions[chosen].DoAction(o))
                {
                    delay = delays[chosen];
                }
            }
            return false;
        }

        /// <summary>
        /// Resetting every candidate, not just the chosen one, leaves each ready if the next roll
        /// picks it.
        /// </summary>
        public override void Reset()
        {
            foreach(GameAction a in actions)
            {
                a.Reset();
            }
            delay = -1;
            chosen = -1;
        }
    }

    /// <summary>
    /// Rolls a behaviour for a skeleton: about three quarters of rolls repeatedly face the player
    /// and jump, and the rest turn around and finish.
    /// </summary>
    class SkeletonAction : GameAction
    {
        GameAction jump;
        GameAction reverse;
        GameAction facePlayer;
        GameAction wait;
        /// <summary>
        /// state 0 means not yet rolled, 1 is the jumping loop and 2 is the turn-around.
        /// </summary>
        int state;
        bool started;

        public SkeletonAction(GameAction p_jump)
        {
            jump = p_jump;
            reverse = new Reverse();
            facePlayer = new FacePlayer();
            wait = new Wait(120);
        }

        public override bool DoAction(GameObject o)
        {
            if (state == 0)
            {
                started = false;
                int pick = Utility.RandomInt(1, 100);
                // A roll below 75 selects jumping, so with a 1–100 roll, values 1–74 jump and
                // 75–100 turn around.
                if (pick < 75)
                    state = 1;
                else
                    state = 2;
            }
            // The jumping state never reports finished. Each completed jump resets itself and
            // clears started, so the next call faces the player again before another jump.
            if (state == 1)
            {
                if (!started)
                {
                    started = true;
                    facePlayer.DoAction(o);
                }
                if (jump.DoAction(o))
                {
                    jump.Reset();
                    started = false;
                }
                return false;
            }
            else if (state == 2)
            {
                // The turn-around reverses once and ticks the wait a single time, but finishes on
                // this same call.
                if (!started)
                {
                    started = true;
                    reverse.DoAction(o);
                }
                wait.DoAction(o);
                return true;
            }
            return true;
        }

        /// <summary>
        /// Returning state to 0 makes the next DoAction roll again.
        /// </summary>
        public override void Reset()
        {
            state = 0;
            jump.Reset();
            reverse.Reset();
        }

    }

    /// <summary>
    /// Turns a moving object around, reversing its speed on the axis matching its facing, unless a
    /// chance roll skips it.
    /// </summary>
    class Reverse : GameAction
    {
        /// <summary>
        /// chance is the percentage threshold. A roll above it skips reversal, and a chance of 0
        /// disables the roll so the object always reverses.
        /// </summary>
        int chance;
        /// <summary>
        /// When false, facing is kept and only the X speed sign is flipped.
        /// </summary>
        bool changeDirection = true;
        public Reverse(int p_chance)
        {
            chance = p_chance;
        }

        public Reverse(bool p_changeDir)
        {
            chance = 100;
            changeDirection = p_changeDir;
        }

        public Reverse()
        {
            chance = 100;
        }
        public override bool DoAction(GameObject o)
        {
            if (chance > 0 && Utility.RandomInt(0, 100) > chance)
            {
                return true;
            }

            int speed = 0;
            if (o.CurrentDirection == Direction.Left || o.CurrentDirection == Direction.Right)
            {
                // The target speed is truncated to an integer, so 1.5 reverses as 1 and any target
                // below 1 in size causes no change at all.
                speed = (int)o.XSpeed.TargetSpeed;
                if (speed != 0)
                {
                    //if theyre stopped at the peak of their jump, they need to use their facing to determine which way to go.
                    //otherwise the common bounce velocity must speed them up to be facing the right way
                    if (!changeDirection)
                    {
                        o.XSpeed.SetSpeed(-1 * speed);
                    }
                    else if (o.CurrentDirection == Direction.Left)
                    {
                        // The speed is rebuilt from its magnitude in the new facing, so a target
                        // of 2 while facing left becomes +2 facing right whatever sign it had.
                        o.CurrentDirection = Direction.Right;
                        o.XSpeed.SetSpeed(Math.Abs(speed));
                    }
                    else
                    {
                        o.CurrentDirection = Direction.Left;
                        o.XSpeed.SetSpeed(-1 * Math.Abs(speed));
                    }
                }
            }
            else if (o.CurrentDirection == Direction.Up || o.CurrentDirection == Direction.Down)
            {
                // Vertical facings swap Up and Down and set the Y speed positive for Down and
                // negative for Up.
                speed = (int)o.YSpeed.TargetSpeed;
                if (speed != 0)
                {

                    if (o.CurrentDirection == Direction.Left)
                    {
                        o.CurrentDirection = Direction.Right;
                        o.YSpeed.SetSpeed(Math.Abs(speed));
                    }
                    else if (o.CurrentDirection == Direction.Right)
                    {
                        o.CurrentDirection = Direction.Left;
                        o.YSpeed.SetSpeed(-1 * Math.Abs(speed));
                    }
                    else if (o.CurrentDirection == Direction.Up)
                    {
                        o.CurrentDirection = Direction.Down;
                        o.YSpeed.SetSpeed(Math.Abs(speed));
                    }
                    else
                    {
                        o.CurrentDirection = Direction.Up;
                        o.YSpeed.SetSpeed(-1 * Math.Abs(speed));
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Walks the object around the inside faces of a wall loop, one call per wall. The next wall is
    /// chosen from which way the object was travelling when it arrived.
    /// </summary>
    class ClimbWall : GameAction
    {
        /// <summary>
        /// climbDirection is the state naming the wall to switch onto on the next call; it starts
        /// on Up.
        /// </summary>
        Direction climbDirection = Direction.Up;
        /// <summary>
        /// The object's behavior is fetched lazily on the first call and cast to EnemyBehavior, so
        /// this action expects an enemy.
        /// </summary>
        EnemyBehavior behavior;
        
        public override bool DoAction(GameObject o)
        {
            float speed = 1;
            if (behavior == null)
                behavior = (EnemyBehavior)o.ObjectBehavior;

            if (climbDirection == Direction.Up)
            {
                //climbing a left wall
                behavior.IgnoreHitFloor = false;
                // The magnitude of the old axis's target carries over to the new axis, keeping the
                // climb speed constant around corners.
                speed = Math.Abs(o.XSpeed.TargetSpeed);

                // Arriving with positive X speed means the next corner is a Left state; otherwise
                // it is Right.
                if (o.XSpeed.CurrentSpeed > 0)
                    climbDirection = Direction.Left;
                else
                    climbDirection = Direction.Right;

                o.YSpeed.SetSpeed(-1 * speed);
                o.XSpeed.SetSpeed(0);

                o.CurrentDirection = Direction.Up;
                o.CurrentRotation = climbDirection;
            }
            else if (climbDirection == Direction.Right)
            {
                //climbing an up wall
                behavior.IgnoreHitFloor = true;
                // Upward-facing climbs take speed from the Y target and set IgnoreHitFloor, so the
                // behavior skips its floor handling while stuck to a ceiling.
                speed = Math.Abs(o.YSpeed.TargetSpeed);

                if (o.YSpeed.CurrentSpeed > 0)
                    climbDirection = Direction.Up;
                else
                    climbDirection = Direction.Down;

                o.YSpeed.SetSpeed(0);
                o.XSpeed.SetSpeed(speed);

                o.CurrentDirection = Direction.Right;
                o.CurrentRotation = climbDirection;
            }
            else if (climbDirection == Direction.Left)
            {
                //climbing a down wall
                behavior.IgnoreHitFloor = true;
                speed = Math.Abs(o.YSpeed.TargetSpeed);

                if (o.YSpeed.CurrentSpeed > 0)
                    climbDirection = Direction.Up;
                else
                    climbDirection = Direction.Down;

                o.YSpeed.SetSpeed(0);
                o.XSpeed.SetSpeed(-1 * speed);

                o.CurrentDirection = Direction.Left;
                o.CurrentRotation = climbDirection;
            }
            else if (climbDirection == Direction.Down)
            {
                //climbing a right wall
                behavior.IgnoreHitFloor = false;
                speed = Math.Abs(o.XSpeed.TargetSpeed);

                if (o.XSpeed.CurrentSpeed > 0)
                    climbDirection = Direction.Left;
                else
                    climbDirection = Direction.Right;

                o.YSpeed.SetSpeed(speed);
                o.XSpeed.SetSpeed(0);

                o.CurrentDirection = Direction.Down;
                o.CurrentRotation = climbDirection;
            }

            return true;
        }
    }

    /// <summary>
    /// Fires one projectile after a pre-delay, then finishes after a post-delay, optionally playing
    /// the attack animation.
    /// </summary>
    class Shoot : GameAction
    {
        /// <summary>
        /// time counts down the pre-delay, then is reloaded with the post-delay once firing
        /// happens.
        /// </summary>
        int damage, preDelay, postDelay, time;
        ObjectType bullet;
        /// <summary>
        /// xSpeed is the projectile's forward speed and ySpeed its initial vertical speed.
        /// gravityAcccel is the rate at which the vertical speed swings toward the opposite value.
        /// </summary>
        float xSpeed, ySpeed, gravityAcccel;
        bool applyGravity, fired, playedAnim, playAnim;
        SoundEffects sound = SoundEffects.Nothing;

        public Shoot(ObjectType p_bullet, int p_damage, float p_xSpeed, float p_ySpeed, 
            int p_preDelay, int p_postDelay, bool p_applyGravity, bool playShootAnimation)
        {
            damage = p_damage;
            playAnim = playShootAnimation;
            bullet = p_bullet;
            preDelay = p_preDelay;
            postDelay = p_postDelay;
            xSpeed = p_xSpeed;
            ySpeed = p_ySpeed;
            applyGravity = p_applyGravity;
            gravityAcccel = 2;
            time = preDelay;
        }
        public Shoot(ObjectType p_bullet, int p_damage, float p_xSpeed, float p_ySpeed, 
            int p_preDelay, int p_postDelay, bool p_applyGravity, bool playShootAnimation, SoundEffects p_sound)
        {
            sound = p_sound;
            playAnim = playShootAnimation;
            damage = p_damage;
            bullet = p_bullet;
            preDelay = p_preDelay;
            postDelay = p_postDelay;
            xSpeed = p_xSpeed;
            ySpeed = p_ySpeed;
            applyGravity = p_applyGravity;
            gravityAcccel = 2;
            time = preDelay;
        }
        /// <summary>
        /// preDelay of 1 makes this variant fire on the first call, always with gravity, using the
        /// given acceleration.
        /// </summary>
        public Shoot(ObjectType p_bullet, int p_damage, float p_xSpeed, float p_ySpeed,
            float p_gravityAccel, int delay, bool playShootAnimation)
        {
            damage = p_damage;
            playAnim = playShootAnimation;
            bullet = p_bullet;
            preDelay = 1;
            postDelay = delay;
            xSpeed = p_xSpeed;
            ySpeed = p_ySpeed;
            applyGravity = true;
            gravityAcccel = p_gravityAccel;
            time = preDelay;
        }

        public override bool DoAction(GameObject o)
        {
            bool doesMove = true;
            if (!playedAnim)
            {
                if (playAnim)
                    o.CurrentAnimation = AnimType.Attacking;
                playedAnim = true;
            }

            // With preDelay 10 and postDelay 20 the shot fires on the 10th call and the action
            // finishes on the 30th.
            time--;
            if (time == 0 && !fired)
            {
                fired = true;
                time = postDelay;
                // The projectile is created from its type, then given damage, speed, direction and
                // location before it is added to the map.
                GameObject shootee = ObjectFactory.CreateObjectOfType(bullet);

                shootee.AttackDamage = damage;

                if (o.CurrentDirection == Direction.Right)
                {
                    shootee.XSpeed.SetSpeed(xSpeed);
                    shootee.CurrentDirection = Direction.Right;
                }
                else if (o.CurrentDirection == Direction.Left)
                {
                    shootee.XSpeed.SetSpeed(-1 * xSpeed);
                    shootee.CurrentDirection = Direction.Left;
                }
                else if (o.CurrentDirection == Direction.Up)
                {
                    // Vertical facings send the shot along Y using the forward speed, and skip the
                    // ySpeed and gravity settings below.
                    shootee.YSpeed.SetSpeed(-1 * xSpeed);
                    doesMove = false;
                }
                else if (o.CurrentDirection == Direction.Down)
                {
                    shootee.YSpeed.SetSpeed(xSpeed);
                    doesMove = false;
                }

                if (doesMove)
                {
                    if (ySpeed != 0)
                    {
                        shootee.YSpeed.CurrentSpeed = ySpeed;
                    }

                    // Gravity aims the vertical speed at its own negation. For example, an initial
                    // ySpeed of -3 is pulled toward +3 at gravityAcccel per step, giving an arc.
                    if (applyGravity)
                    {
                        shootee.YSpeed.TargetSpeed = -1 * ySpeed;
                        shootee.YSpeed.Acceleration = gravityAcccel;
                    }
                }

                if (sound != SoundEffects.Nothing)
                {
                    GameEngine.Framework.PlaySound(sound);
                }

                //set our spawn location
                SizeF spawnSize = shootee.GetCollisionRectangle().Size;

                shootee.Location = o.GetProjectileSpawnLocation(spawnSize);

                GameEngine.Game.CurrentMap.AddObject(shootee);
            }
            else if (time == 0 && fired)
            {
                // Only AntLion shooters go back to the stopped animation after the post-delay.
                if (playAnim && o.Type == ObjectType.AntLion)
                    o.CurrentAnimation = AnimType.Stopped;
                return true;
            }

            return false;
        }

        public override void Reset()
        {
            time = preDelay;
            fired = false;
            playedAnim = false;
        }
    }

    /// <summary>
    /// Paces the object left and right at speed 2 between X bounds for a random number of calls,
    /// picking a fresh turn interval each time it turns.
    /// </summary>
    class MechaDragonMotion : GameAction
    {
        SetSpeed moveLeftAct = new SetSpeed(-2, .5f, true);
        SetSpeed moveRightAct = new SetSpeed(2, .5f, true);
        /// <summary>
        /// timer paces the turns; each time its Update returns true the direction flips and a new
        /// random limit of 30–180 is set.
        /// </summary>
        CountDown timer = new CountDown(10, true);
        /// <summary>
        /// movingLeft names the current heading. A flip sends the object the opposite way and
        /// records that as the new heading.
        /// </summary>
        bool movingLeft = true;

        /// <summary>
        /// -1 marks that no run length has been drawn yet; the first call draws 60–180 calls.
        /// </summary>
        int duration = -1;

        /// <summary>
        /// Below leftBound or above rightBound the heading flag is set so the next flip heads back
        /// inward, and the timer is zeroed.
        /// </summary>
        int leftBound = 50, rightBound = 260;
        public override bool DoAction(GameObject o)
        {
            if (duration == -1)
            {
                duration = Utility.RandomInt(60, 180);
            }
            if (o.Location.X < leftBound)
            {
                movingLeft = true;
                timer.Timer = 0;
            }
            else if (o.Location.X > rightBound)
            {
                movingLeft = false;
                timer.Timer = 0;
            }

            if (timer.Update())
            {
                if (movingLeft)
                {
                    movingLeft = false;
                    moveRightAct.DoAction(o);
                }
                else
                {
                    movingLeft = true;
                    moveLeftAct.DoAction(o);
                }

                timer.Max = Utility.RandomInt(30, 180);
            }

            // The action finishes when the drawn duration counts down to exactly 0.
            duration--;
            return duration == 0;
        }

        /// <summary>
        /// Restarting clears the run length and sets a longer first turn interval of 180–360.
        /// </summary>
        public override void Reset()
        {
            duration = -1;
            timer.Timer = 0;
            timer.Max = Utility.RandomInt(180, 360);
        }
    }
}
