/*
 * Drives a keyboard-controlled GameObject each frame: walking, ducking, jumping, floating,
 * attacking and firing, with speeds and accelerations tuned to the current physics mode and to the
 * side of a block the object clings to. Update is the per-frame entry point, while the collision
 * callbacks HandleHitSurface, HandleHit and HandleOnLedge change physics, rotation, animation and
 * pending fields that the next Update acts on. Frame counters (hitDelay, actionDelay, floatDelay
 * and the CountDown timers) space out repeated actions. SetPhysics recomputes walkSpeed, jumpSpeed
 * and the object's axis targets, so it is re-run whenever physics or rotation changes.
 */
using System;
using System.Drawing;

namespace DragonTrap {
    /// <summary>
    /// Holds per-player state across frames; one instance is bound to a single GameObject passed to
    /// the constructor and mutated through it.
    /// </summary>
    class PlayerBehavior : Behavior {
        /// <summary>
        /// Horizontal speed along the current surface, assigned by SetPhysics; the InWater branch
        /// sets it only for the Up rotation, so other rotations keep the previous value.
        /// </summary>
        private float walkSpeed;
        /// <summary>
        /// Initial speed along the jump axis, set by SetPhysics; its sign depends on rotation so a
        /// jump always pushes away from the surface, e.g. -4.4 upward when standing on top, 3 when
        /// clinging below.
        /// </summary>
        private float jumpSpeed;
        private bool canDuck;
        /// <summary>
        /// True while the Hawk or Piranha is in its Float state; cleared on landing, attacking or
        /// being hit.
        /// </summary>
        private bool floating = false;
        /// <summary>
        /// Frames left before Float may give another upward push; Float sets it to 5 and Update
        /// counts it down.
        /// </summary>
        private int floatDelay = 0;
        private GameObject thisObject;
        /// <summary>
        /// Starts as Flying, but the constructor overwrites it with None before the first
        /// SetPhysics call.
        /// </summary>
        private Physics currentPhysics = Physics.Flying;
        /// <summary>
        /// Hit state: positive counts frames of hit recovery, 0 triggers recovery in Update, and -1
        /// means no hit pending; HandleHit only deals damage while it is 0 or below.
        /// </summary>
        private int hitDelay = 0;
        /// <summary>
        /// Frames until another attack or secondary-weapon shot is allowed; both require it to be
        /// exactly 0.
        /// </summary>
        private int actionDelay = 0;
        /// <summary>
        /// Ticks only while in InWater physics with bubbles enabled; each time its Update reports
        /// true a bubble is spawned.
        /// </summary>
        private CountDown airBubbleTimer = new CountDown(60, true);
        /// <summary>
        /// A Timer of -1 keeps it paused, and Update skips it in that state; HandleHitSurface
        /// starts it by setting Timer to 1.
        /// </summary>
        private CountDown lavaDamageTimer = new CountDown(80, true);
        /// <summary>
        /// Reset to its Max when the Mouse turns a corner; while its Timer is above zero, jumping
        /// is blocked.
        /// </summary>
        private CountDown cornerJumpDelay = new CountDown(5, false);
        /// <summary>
        /// Pending rotation for the clinging Mouse, recorded in HandleHitSurface and applied at the
        /// start of the next Update.
        /// </summary>
        private bool mouseRotationChanged = false;
        private Direction mouseNewRotation = Direction.Up;

        /// <summary>
        /// Sets the starting physics from the player stats and decides from the object type whether
        /// Down can duck; types not listed in the switch keep canDuck false.
        /// </summary>
        public PlayerBehavior(GameObject p_object, ObjectType t) {
            // Start the lava damage timer paused (since in Normal physics)
            lavaDamageTimer.Timer = -1;

            thisObject = p_object;
            // Forcing None makes the next SetPhysics call differ from the current physics, so its
            // settings are always applied here even without the force flag.
            currentPhysics = Physics.None;

            // If reading the player stats throws, the catch falls back to Normal physics so the
            // object still gets valid speeds.
            try {
                if (GameEngine.Game.GetPlayerStats().IsUnderwater) {
                    SetPhysics(Physics.InWater);
                }
                else {
                    SetPhysics(Physics.Normal);
                }
            }
            catch {
                SetPhysics(Physics.Normal);
            }

            switch (t) {
                case ObjectType.Human:
                    canDuck = true;
                    break;
                case ObjectType.Lizard:
                    canDuck = true;
                    break;
                case ObjectType.Mouse:
                    canDuck = false;
                    break;
                case ObjectType.Piranha:
                    canDuck = false;
                    break;
                case ObjectType.Tiger:
                    canDuck = false;
                    break;
                case ObjectType.Hawk:
                    canDuck = false;
                    break;
                case ObjectType.Fox:
                    canDuck = true;
                    break;
            }
        }

        /// <summary>
        /// Runs one frame of player logic in a fixed order: re-apply physics, tick counters, apply
        /// a pending Mouse rotation, resolve hit recovery, then walking, ducking, jumping,
        /// attacking, bubbles and lava damage. It always returns true, and screenPos is not read.
        /// </summary>
        public bool Update(PointF screenPos) {
            bool isAttacking = false;
            bool canMove = false;
            bool canJump = false;
            bool stopped = true;
            // Captured before any pending Mouse rotation is applied below, so input in this frame
            // uses the old rotation and a new one affects movement from the next frame.
            Direction rotation = thisObject.CurrentRotation;
            bool bRotatedLeftOrRight = ((rotation == Direction.Left) || (rotation == Direction.Right));

            // Change back to the current physics if necessary
            if (thisObject.YSpeed.TargetSpeed == 0.0) {
                // Change back to the current physics if necessary, but force it because sometimes we end up with the
                // wrong physics settings due to changing directions while (say) climbing 
                SetPhysics(currentPhysics, true);
            }

            // Decrease the action delay if necessary
            if (actionDelay > 0) actionDelay--;

            // Decrease the hit-by-enemy delay if necessary
            if (hitDelay > 0) hitDelay--;

            // Decrease float delay if necessary
            if (floatDelay > 0) floatDelay--;

            // If the Mouse changed rotation while grabbing a block,
            // apply the new rotation now
            if (mouseRotationChanged && thisObject.StopsAtLedges && mouseNewRotation != thisObject.CurrentRotation) {
                // Nudges the Mouse 8 units along its old rotation.
                PointF location = thisObject.Location;
                // Example: moving from the top of a block (Up) to its right side pushes Y up by 8
                // before the rotation switches to Right.
                if (thisObject.CurrentRotation == Direction.Up)
                    location.Y -= 8;
                else if (thisObject.CurrentRotation == Direction.Down)
                    location.Y += 8;
                else if (thisObject.CurrentRotation == Direction.Left)
                    location.X -= 8;
                else if (thisObject.CurrentRotation == Direction.Right)
                    location.X += 8;
                thisObject.Location = location;

                // Speeds are zeroed so momentum from the old surface is not carried onto the new
                // axis.
                thisObject.XSpeed.SetSpeed(0);
                thisObject.YSpeed.SetSpeed(0);

                // If we're upside down (i.e. going up the ceiling backwards),
                // then flip horizontal directions after changing rotation...
                if (mouseNewRotation == Direction.Down || thisObject.CurrentRotation == Direction.Down) {
                    // Flipping when either rotation is Down keeps the relative walking direction
                    // consistent when crossing onto or off the underside of a block.
                    if (thisObject.CurrentDirection == Direction.Left)
                        thisObject.CurrentDirection = Direction.Right;
                    else if (thisObject.CurrentDirection == Direction.Right)
                        thisObject.CurrentDirection = Direction.Left;
                }
                // The pending flag is cleared before the new rotation is applied, and the forced
                // SetPhysics below then switches gravity to the new side.
                mouseRotationChanged = false;
                thisObject.CurrentRotation = mouseNewRotation;

                SetPhysics(currentPhysics, true);
            }

            // See if we're performing an action but want to change direction, etc.
            isAttacking = thisObject.CurrentAnimation == AnimType.Attacking ||
                          thisObject.CurrentAnimation == AnimType.DuckingAndAttacking;
            // Attacking, ducking or being hit freezes walking input for this frame.
            canMove = thisObject.CurrentAnimation != AnimType.Attacking &&
                      thisObject.CurrentAnimation != AnimType.DuckingAndAttacking &&
                      thisObject.CurrentAnimation != AnimType.Ducking &&
                      thisObject.CurrentAnimation != AnimType.Hit;
            // Away from the Up rotation jumping is allowed in any state; on the Up rotation the
            // object must be on the ground and in a standing, ducking or Special animation.
            canJump = thisObject.CurrentRotation != Direction.Up ||
                      (thisObject.IsOnGround && (thisObject.CurrentAnimation == AnimType.Stopped ||
                                                 thisObject.CurrentAnimation == AnimType.Stopped2 ||
                                                 thisObject.CurrentAnimation == AnimType.Ducking ||
                                                 thisObject.CurrentAnimation == AnimType.Special));

            // No jumping right after going around a corner
            if (cornerJumpDelay.Timer > 0) {
                // The countdown advances only while it is above zero, so after a corner turn it
                // blocks jumps for the next few frames.
                cornerJumpDelay.Update();
                canJump = false;
            }

            // If we got hit, then animate back to normal
            if (hitDelay == 0) {
                // Reached when the hit counter counts down from a positive value, and also on the
                // first Update because hitDelay starts at 0; setting -1 makes this run once.
                hitDelay = -1; // Reset back to no hit

                // Hawk goes back to normal physics after a hit...
                if (thisObject.Type == ObjectType.Hawk) {
                    if (GameEngine.Game.GetPlayerStats().IsUnderwater) {
                        SetPhysics(Physics.InWater);
                    }
                    else {
                        // As well as go back to normal physics
                        SetPhysics(Physics.Normal);
                    }
                }

                // A floating object or a Mouse clinging to a block resumes its Special pose;
                // everything else returns to the standing animation.
                if (floating || (thisObject.StopsAtLedges && thisObject.Type == ObjectType.Mouse)) {
                    thisObject.CurrentAnimation = AnimType.Special;
                }
                else {
                    thisObject.CurrentAnimation = AnimType.Stopped;
                }
            }

            // A Piranha left in its swimming pose after leaving the water drops back to standing.
            if (thisObject.Type == ObjectType.Piranha && !GameEngine.Game.GetPlayerStats().IsUnderwater &&
                thisObject.CurrentAnimation == AnimType.Special) {
                floating = false;
                thisObject.CurrentAnimation = AnimType.Stopped;
            }

            // If the Hawk lands while floating, he should stop floating...
            if (thisObject.IsOnGround && floating) {
                floating = false;
                thisObject.CurrentAnimation = AnimType.Stopped;

                if (thisObject.Type == ObjectType.Hawk)
                    SetPhysics(Physics.Normal);
            }

            // If the char is on the ground stop them from attacking...
            if (thisObject.IsOnGround) {
                // An attack on the ground halts motion along the walking axis, which is X on top
                // or bottom surfaces and Y on side surfaces.
                if (isAttacking) {
                    if (!bRotatedLeftOrRight) {
                        thisObject.XSpeed.TargetSpeed = 0;
                    }
                    else {
                        thisObject.YSpeed.TargetSpeed = 0;
                    }
                }
            }

            // Check for movement left/right
            if (canMove) {
                // Stopped2 serves as a provisional walking state; the stopped branch below turns
                // it back to Stopped if no direction key is held.
                if (thisObject.CurrentAnimation != AnimType.Special && thisObject.CurrentAnimation != AnimType.Jump)
                    thisObject.CurrentAnimation = AnimType.Stopped2;

                if (!bRotatedLeftOrRight) // Rotated up or down
                {
                    // If both keys are held, Right is checked second and wins.
                    if (GameEngine.Framework.KeyDown(GameKey.Left)) {
                        stopped = false;
                        thisObject.CurrentDirection = Direction.Left;
                    }
                    if (GameEngine.Framework.KeyDown(GameKey.Right)) {
                        stopped = false;
                        thisObject.CurrentDirection = Direction.Right;
                    }

                    if (!stopped && thisObject.CurrentDirection == Direction.Right) {
                        thisObject.XSpeed.TargetSpeed = walkSpeed;
                    }
                    else if (!stopped && thisObject.CurrentDirection == Direction.Left) {
                        thisObject.XSpeed.TargetSpeed = -1.0f * walkSpeed;
                    }
                }
                else if (rotation == Direction.Right) // Rotated right
                {
                    // On a right-side surface, Up means direction Left with negative Y speed and
                    // Down means direction Right with positive Y speed; Down wins if both keys are
                    // held.
                    if (GameEngine.Framework.KeyDown(GameKey.Up)) {
                        stopped = false;
                        thisObject.CurrentDirection = Direction.Left;
                    }
                    if (GameEngine.Framework.KeyDown(GameKey.Down)) {
                        stopped = false;
                        thisObject.CurrentDirection = Direction.Right;
                    }

                    if (!stopped && thisObject.CurrentDirection == Direction.Right) {
                        thisObject.YSpeed.TargetSpeed = walkSpeed;
                    }
                    else if (!stopped && thisObject.CurrentDirection == Direction.Left) {
                        thisObject.YSpeed.TargetSpeed = -1 * walkSpeed;
                    }
                }
                else if (rotation == Direction.Left) // Rotated left
                {
                    // On a left-side surface the mapping is mirrored: Up becomes direction Right
                    // moving up (negative Y), and Down becomes direction Left moving down.
                    if (GameEngine.Framework.KeyDown(GameKey.Up)) {
                        stopped = false;
                        thisObject.CurrentDirection = Direction.Right;
                    }
                    if (GameEngine.Framework.KeyDown(GameKey.Down)) {
                        stopped = false;
                        thisObject.CurrentDirection = Direction.Left;
                    }

                    if (!stopped && thisObject.CurrentDirection == Direction.Right) {
                        thisObject.YSpeed.TargetSpeed = -1 * walkSpeed;
                    }
                    else if (!stopped && thisObject.CurrentDirection == Direction.Left) {
                        thisObject.YSpeed.TargetSpeed = 1 * walkSpeed;
                    }
                }
            }

            // Stop walking left/right
            if (stopped == true) {
                // Also reached when canMove was false, so attacks, ducks and hits zero the
                // walking-axis target as well.
                if (thisObject.CurrentAnimation == AnimType.Stopped2)
                    thisObject.CurrentAnimation = AnimType.Stopped;

                if (!bRotatedLeftOrRight) {
                    thisObject.XSpeed.TargetSpeed = 0;
                }
                else {
                    thisObject.YSpeed.TargetSpeed = 0;
                }
            }

            // Check for ducking
            if (GameEngine.Framework.KeyDown(GameKey.Down) && canDuck) {
                // Ducking starts only from a standing animation on the ground; releasing Down
                // while ducking stands the object back up.
                if (thisObject.IsOnGround && (thisObject.CurrentAnimation == AnimType.Stopped ||
                                              thisObject.CurrentAnimation == AnimType.Stopped2)) {
                    if (!bRotatedLeftOrRight) {
                        thisObject.XSpeed.TargetSpeed = 0;
                    }
                    else {
                        thisObject.YSpeed.TargetSpeed = 0;
                    }
                    thisObject.CurrentAnimation = AnimType.Ducking;
                }
            }
            else if (thisObject.CurrentAnimation == AnimType.Ducking) {
                thisObject.CurrentAnimation = AnimType.Stopped; // Stand straight up
            }

            // Check for 'jump' or move up underwater
            if (GameEngine.Framework.KeyPressed(GameKey.Jump)) {
                // Down plus Jump fires the secondary weapon instead of jumping, at most once every
                // 20 frames through actionDelay.
                if (GameEngine.Framework.KeyDown(GameKey.Down) && GameEngine.Game.GetPlayerStats().CurrentSecondaryWeapon != null) {
                    if (actionDelay == 0) {
                        actionDelay = 20;
                        GameEngine.Game.GetPlayerStats().CurrentSecondaryWeapon.OnFire();
                    }
                }
                else if (canJump) {
                    // Play jump sound
                    GameEngine.Framework.PlaySound(SoundEffects.Jump);

                    thisObject.CurrentAnimation = AnimType.Jump;

                    // The jump impulse goes on the axis perpendicular to the surface, using
                    // jumpSpeed whose sign SetPhysics chose for the current rotation.
                    if (!bRotatedLeftOrRight)
                        thisObject.YSpeed.CurrentSpeed = jumpSpeed;
                    else
                        thisObject.XSpeed.CurrentSpeed = jumpSpeed;

                    // A clinging Mouse lets go: its sideways speed is cleared, rotation resets to
                    // Up and physics is re-applied so normal gravity returns.
                    if (thisObject.StopsAtLedges) {
                        if (!bRotatedLeftOrRight)
                            thisObject.XSpeed.SetSpeed(0);
                        else
                            thisObject.YSpeed.SetSpeed(0);

                        thisObject.StopsAtLedges = false;
                        thisObject.CurrentRotation = Direction.Up;
                        SetPhysics(currentPhysics, true);
                    }
                }
                else {
                    // When a jump is not allowed, an airborne Hawk or an underwater Piranha floats
                    // instead.
                    if ( // Hawk can fly, and Piranha can swim...
                        (!thisObject.IsOnGround && thisObject.Type == ObjectType.Hawk) ||
                        (GameEngine.Game.GetPlayerStats().IsUnderwater && thisObject.Type == ObjectType.Piranha)) {
                        Float();
                    }
                }
            }

            // Check for attack
            if (actionDelay == 0 && GameEngine.Framework.KeyPressed(GameKey.Attack)) {
                // Any attack press with actionDelay at 0 starts a 10-frame delay, even when the
                // current animation allows no attack.
                actionDelay = 10;

                // Attacking from the Special pose ends floating; from a standing or jumping pose
                // or from ducking, the Lizard breathes fire while other types play the sword
                // sound.
                if (thisObject.CurrentAnimation == AnimType.Special) {
                    thisObject.CurrentAnimation = AnimType.Attacking;
                    GameEngine.Framework.PlaySound(SoundEffects.Sword);

                    floating = false;
                }
                else if (thisObject.CurrentAnimation == AnimType.Stopped ||
                         thisObject.CurrentAnimation == AnimType.Stopped2 ||
                         thisObject.CurrentAnimation == AnimType.Jump) {
                    thisObject.CurrentAnimation = AnimType.Attacking;

                    if (thisObject.Type == ObjectType.Lizard)
                        LizardFire();
                    else
                        GameEngine.Framework.PlaySound(SoundEffects.Sword);
                }
                else if (thisObject.CurrentAnimation == AnimType.Ducking) {
                    thisObject.CurrentAnimation = AnimType.DuckingAndAttacking;

                    if (thisObject.Type == ObjectType.Lizard)
                        LizardFire();
                    else
                        GameEngine.Framework.PlaySound(SoundEffects.Sword);
                }
            }

            // If we are under water, we need to make air bubbles...
            if (currentPhysics == Physics.InWater && thisObject.MakeAirBubbles) {
                // The bubble spawns one collision-box height above the object's position and
                // drifts upward at 0.5 per frame.
                if (airBubbleTimer.Update()) {
                    GameObject airBubble = ObjectFactory.CreateObjectOfType(ObjectType.AirBubble);
                    airBubble.Location = new PointF(thisObject.X,
                        thisObject.Y - thisObject.GetCollisionRectangle().Height);
                    airBubble.YSpeed.SetSpeed(-0.5f);

                    GameEngine.Game.CurrentMap.AddObject(airBubble);
                }
            }

            // Take damage from lava if we're swimming in it...
            if ((lavaDamageTimer.Timer > -1) && lavaDamageTimer.Update() &&
                GameEngine.Game.GetItemByName("DRAGON MAIL").State != EquipItemState.Equipped) {
                // The damage goes through HandleHit with a fresh LavaSplash, which gives no
                // knockback speed and the lava-specific Jump below.
                HandleHit(ObjectFactory.CreateObjectOfType(ObjectType.LavaSplash));
            }

            // The result is constant; callers cannot tell from it whether anything changed.
            return true;
        }

        /// <summary>
        /// Spawns a projectile carrying the player's attack damage, placed by
        /// GetProjectileSpawnLocation for a 16x16 size.
        /// </summary>
        void LizardFire() {
            GameEngine.Framework.PlaySound(SoundEffects.LizardFire);

            GameObject fire = ObjectFactory.CreateObjectOfType(ObjectType.LizardFire);
            fire.AttackDamage = thisObject.AttackDamage;

            PointF loc = thisObject.GetProjectileSpawnLocation(new SizeF(16, 16));
            fire.Location = new PointF(loc.X, loc.Y);

            fire.CurrentDirection = thisObject.CurrentDirection;
            // Any direction other than Right sends the fire left at speed 3.
            int speed = (thisObject.CurrentDirection == Direction.Right) ? 3 : -3;
            fire.XSpeed.SetSpeed(speed);

            GameEngine.Game.CurrentMap.AddObject(fire);
        }

        /// <summary>
        /// Reacts to touching a block: landing on top resets jump state, handles springs, water and
        /// lava, and restores physics; for a Mouse on a MouseBlock it also grabs the block or
        /// schedules a corner turn.
        /// </summary>
        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side) {
            bool rotationChanged = false;
            bool treatDragonWaterAsLava = false;

            if (side == Direction.Up) {
                // If we were jumping, we are not anymore...
                if (thisObject.CurrentAnimation == AnimType.Jump)
                    thisObject.CurrentAnimation = AnimType.Stopped;

                // Bounce off spring?
                if (surfaceType == SurfaceType.Spring) {
                    // The spring sets Y speed to -7, which is stronger than any jumpSpeed set by
                    // SetPhysics.
                    GameEngine.Game.CurrentMap.HandleHitSurface();

                    GameEngine.Framework.PlaySound(SoundEffects.Spring);
                    thisObject.CurrentAnimation = AnimType.Jump;
                    thisObject.YSpeed.CurrentSpeed = -7;
                }
                else if (surfaceType == SurfaceType.WaterSurface) {
                    // Hawk treats water as lava
                    treatDragonWaterAsLava = (thisObject.Type == ObjectType.Hawk);
                }
                else if (surfaceType == SurfaceType.LavaSurface) {
                    // Only lizard can go into lava
                    treatDragonWaterAsLava = (thisObject.Type != ObjectType.Lizard);
                }

                // Surfaces that do not hurt this type just restore physics from the underwater
                // flag.
                if (treatDragonWaterAsLava == false) {
                    if (GameEngine.Game.GetPlayerStats().IsUnderwater)
                        SetPhysics(Physics.InWater);
                    else
                        SetPhysics(Physics.Normal);
                }
                else {
                    // The lava timer is set after SetPhysics because Normal physics pauses it.
                    // InWater leaves the timer untouched, so once started it keeps running until
                    // Normal physics pauses it.
                    if (GameEngine.Game.GetPlayerStats().IsUnderwater) {
                        SetPhysics(Physics.InWater);
                        lavaDamageTimer.Timer = 1;
                    }
                    else {
                        SetPhysics(Physics.Normal);
                        lavaDamageTimer.Timer = -1;
                    }
                }
            }

            // Change behavior for "special" blocks
            if (surfaceType == SurfaceType.MouseBlock && thisObject.Type == ObjectType.Mouse &&
                thisObject.CurrentAnimation != AnimType.Hit) {
                // Grabbing needs Jump held and the Mouse not already clinging; when clinging, the
                // else branch handles reaching an edge instead.
                if (GameEngine.Framework.KeyDown(GameKey.Jump) && thisObject.StopsAtLedges == false) {
                    bool bGrabbing = false;

                    // Check to see if we're in the right position...
                    switch (side) {
                        case Direction.Up:
                        case Direction.Down:
                            // The bounds are exclusive, so a position exactly on a block edge does
                            // not grab.
                            if (thisObject.X > block.Left && thisObject.X < block.Right) bGrabbing = true;
                            break;
                        case Direction.Left:
                        case Direction.Right:
                            if (thisObject.Y > block.Top && thisObject.Y < block.Bottom) bGrabbing = true;
                            break;
                    }

                    // Adjust his position accordingly...
                    switch (side) {
                        // The snap to the touched face happens even when the position check failed
                        // and no grab follows.
                        case Direction.Up:
                            thisObject.Y = block.Top;
                            break;
                        case Direction.Down:
                            thisObject.Y = block.Bottom;
                            break;
                        case Direction.Left:
                            thisObject.X = block.Left;
                            break;
                        case Direction.Right:
                            thisObject.X = block.Right;
                            break;
                    }

                    // On a grab, StopsAtLedges marks the Mouse as clinging, rotation becomes the
                    // touched side and forced physics makes gravity pull toward the block; the
                    // early return skips the corner handling.
                    if (bGrabbing) {
                        thisObject.UpdateLocation = false;
                        thisObject.XSpeed.CurrentSpeed = 0;
                        thisObject.YSpeed.CurrentSpeed = 0;
                        thisObject.CurrentAnimation = AnimType.Special;
                        thisObject.StopsAtLedges = true;
                        thisObject.CurrentRotation = side;

                        SetPhysics(currentPhysics, true);
                        return;
                    }
                }
                else if (thisObject.StopsAtLedges) {
                    // Top or Bottom (Up or Down)
                    if ((thisObject.CurrentRotation == Direction.Up || thisObject.CurrentRotation == Direction.Down) &&
                        side == Direction.Right && thisObject.XSpeed.CurrentSpeed < 0) {
                        // Example: crawling left on top of a block (rotation Up, negative X speed)
                        // and touching a block's Right face snaps X to that face and schedules
                        // rotation Right for the next Update.
                        thisObject.UpdateLocation = false;
                        rotationChanged = true;
                        thisObject.X = block.Right;
                        thisObject.YSpeed.CurrentSpeed = 0;
                    }
                    else if ((thisObject.CurrentRotation == Direction.Up || thisObject.CurrentRotation == Direction.Down) &&
                             side == Direction.Left && thisObject.XSpeed.CurrentSpeed > 0) {
                        thisObject.UpdateLocation = false;
                        thisObject.X = block.Left;
                        rotationChanged = true;
                        thisObject.YSpeed.CurrentSpeed = 0;
                    }

                    // Left or Right
                    else if ((thisObject.CurrentRotation == Direction.Left ||
                              thisObject.CurrentRotation == Direction.Right) && side == Direction.Up &&
                             thisObject.YSpeed.CurrentSpeed > 0) {
                        // The same corner turn for side surfaces: moving down onto a block's top
                        // face snaps Y to it, and moving up into its bottom face snaps to that
                        // face.
                        thisObject.UpdateLocation = false;
                        rotationChanged = true;
                        thisObject.Y = block.Top;
                        thisObject.XSpeed.CurrentSpeed = 0;
                    }
                    else if ((thisObject.CurrentRotation == Direction.Left ||
                              thisObject.CurrentRotation == Direction.Right) && side == Direction.Down &&
                             thisObject.YSpeed.CurrentSpeed < 0) {
                        thisObject.UpdateLocation = false;
                        thisObject.Y = block.Bottom;
                        rotationChanged = true;
                        thisObject.XSpeed.CurrentSpeed = 0;
                    }

                    // Handle rotation change on the next update
                    if (rotationChanged) {
                        // Restarting the corner delay keeps the Mouse from jumping during the
                        // turn, and the rotation itself is deferred to the next Update.
                        cornerJumpDelay.Timer = cornerJumpDelay.Max;
                        mouseNewRotation = side;
                        mouseRotationChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Applies contact with another object: knockback always, but damage, blinking and the Hit
        /// animation only when hitDelay is 0 or below and the object is not blinking.
        /// </summary>
        public void HandleHit(GameObject colObject) {
            int bounceSpeed;

            // Cannot be hit by normal stuff!
            if (colObject.Type == ObjectType.Crystal &&
                GameEngine.Game.GetItemByName("CRYSTAL BREAKER").State == EquipItemState.Equipped) {
                // With CRYSTAL BREAKER equipped, touching a crystal deals it 9999 damage and
                // returns before any knockback or damage to the player.
                EnemyBehavior eb = colObject.ObjectBehavior as EnemyBehavior;
                eb.Damage(9999, false);

                return;
            }

            // Floating ends on any hit, even when the player is already dead and the method
            // returns next.
            floating = false;

            // If we're dead, do nothing...
            if (GameEngine.Game.GetPlayerStats().HP <= 0)
                return;

            // Decide on how hard to bounce back ('normal' is 1).
            if (colObject.Type == ObjectType.LavaSplash || colObject.Type == ObjectType.FallingBlock)
                bounceSpeed = 0;
            else if (colObject.XSpeed.CurrentSpeed == 0)
                bounceSpeed = 1;
            else
                bounceSpeed = 2;

            // Move object back away from colObject...
            PointF location = thisObject.Location;
            // Knockback pushes away from the other object along X; e.g. with the player to its
            // left and a moving enemy, X speed becomes -2 with a target of 0 so it eases back to
            // rest.
            if (location.X < colObject.Location.X) {
                thisObject.XSpeed.CurrentSpeed = -bounceSpeed;
                thisObject.XSpeed.TargetSpeed = 0;
            }
            else {
                thisObject.XSpeed.CurrentSpeed = bounceSpeed;
                thisObject.XSpeed.TargetSpeed = 0;
            }

            // Damage is passed a flag that is true only for enemy projectiles. Rotation resets to
            // Up and any clinging ends, with physics re-applied.
            if (hitDelay <= 0 && thisObject.IsBlinking == false) {
                GameEngine.Game.GetPlayerStats().Damage(colObject.AttackDamage,
                    (colObject.ObjClass == ObjectClass.EnemyProjectile));
                thisObject.CurrentRotation = Direction.Up;
                
                floating = false;

                // Change back from 'sideways' physics...
                if (thisObject.StopsAtLedges) {
                    thisObject.StopsAtLedges = false;
                    SetPhysics(currentPhysics, true);
                }

                // Start blinking, but longer if alive
                if (GameEngine.Game.GetPlayerStats().HP > 0)
                    thisObject.Blink(50);
                else
                    thisObject.Blink(30);

                thisObject.CurrentAnimation = AnimType.Hit;
                GameEngine.Framework.PlaySound(SoundEffects.GotHit);

                thisObject.YSpeed.CurrentSpeed = 0;

                // Lava splashes and falling blocks use a fixed Jump(0, 2); other hits use the
                // knockback value as the Jump's first argument.
                if (colObject.Type == ObjectType.LavaSplash || colObject.Type == ObjectType.FallingBlock)
                {
                    Jump jump = new Jump(0, 2, false, true);
                    jump.DoAction(thisObject);
                }
                else
                {
                    Jump jump = new Jump(-bounceSpeed, 0, false, true);
                    jump.DoAction(thisObject);
                }
                // After 30 Updates, hitDelay reaches 0 and Update restores the standing or Special
                // animation.
                hitDelay = 30;
            }
        }

        /// <summary>
        /// Lets a Mouse crawl around the outer edge of a MouseBlock: a matching corner with the key
        /// pointing around it sets the new rotation, and any other combination returns without
        /// changes.
        /// </summary>
        public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner) {
            if (surface != SurfaceType.MouseBlock)
                return;

            // Example: at the TopRight corner holding Down turns the Mouse onto the block's right
            // side (rotation Right).
            if ((corner == Corner.TopRight && GameEngine.Framework.KeyDown(GameKey.Down))) {
                thisObject.CurrentRotation = Direction.Right;
            }
            else if ((corner == Corner.RightTop && GameEngine.Framework.KeyDown(GameKey.Left))) {
                thisObject.CurrentRotation = Direction.Up;
            }
            else if ((corner == Corner.RightBottom && GameEngine.Framework.KeyDown(GameKey.Left))) {
                thisObject.CurrentRotation = Direction.Down;
            }
            else if ((corner == Corner.BottomRight && GameEngine.Framework.KeyDown(GameKey.Up))) {
                thisObject.CurrentRotation = Direction.Right;
            }
            else if ((corner == Corner.BottomLeft && GameEngine.Framework.KeyDown(GameKey.Up))) {
                thisObject.CurrentRotation = Direction.Left;
            }
            else if ((corner == Corner.LeftBottom && GameEngine.Framework.KeyDown(GameKey.Right))) {
                thisObject.CurrentRotation = Direction.Down;
            }
            else if ((corner == Corner.LeftTop && GameEngine.Framework.KeyDown(GameKey.Right))) {
                thisObject.CurrentRotation = Direction.Up;
            }
            else if ((corner == Corner.TopLeft && GameEngine.Framework.KeyDown(GameKey.Down))) {
                thisObject.CurrentRotation = Direction.Left;
            }
            else {
                return;
            }

            SetPhysics(currentPhysics, true);
        }

        /// <summary>
        /// Re-applies the current physics with force, for callers outside this class after they
        /// change rotation or state.
        /// </summary>
        public void SetPhysics() {
            SetPhysics(currentPhysics, true);
        }

        /// <summary>
        /// Unforced form: it can return early when the physics is unchanged and Y speed already has
        /// a target.
        /// </summary>
        public void SetPhysics(Physics p) {
            SetPhysics(p, false);
        }

        /// <summary>
        /// Stores the physics mode and sets walkSpeed, jumpSpeed, accelerations and the target
        /// speed toward the surface for the current rotation, so it must run after every rotation
        /// change to keep gravity pointing at the clung-to side.
        /// </summary>
        public void SetPhysics(Physics p, bool force) {
            // Skips only when nothing would change and the vertical target is nonzero; a zero Y
            // target marks settings that need re-applying, which Update checks each frame.
            if (p == currentPhysics && thisObject.YSpeed.TargetSpeed != 0 && !force)
                return;
            else if (p != currentPhysics)
                currentPhysics = p;

            switch (p) {
                case Physics.Normal:
                    // In the Normal physics type, we start the lava damage timer paused, so they
                    // don't get damaged while on the lava surface.
                    lavaDamageTimer.Timer = -1;
                    walkSpeed = 2f;

                    // Standing on top: gravity pulls +Y toward a terminal speed of 4 and the jump
                    // is negative (upward), with the Fox using -5.0 instead of -4.4.
                    if (thisObject.CurrentRotation == Direction.Up) {
                        thisObject.XSpeed.Acceleration = 0.1f;
                        thisObject.YSpeed.Acceleration = 1;
                        thisObject.YSpeed.TargetSpeed = 4;

                        // Fox gets a slightly higher jump
                        jumpSpeed = (thisObject.Type == ObjectType.Fox) ? -5.0f : -4.4f;
                    }
                    else if (thisObject.CurrentRotation == Direction.Down) {
                        // Clinging under a block reverses gravity to -4, and the jump of 3 pushes
                        // down, away from the block.
                        thisObject.XSpeed.Acceleration = 0.1f;
                        thisObject.YSpeed.Acceleration = 2;
                        thisObject.YSpeed.TargetSpeed = -4;
                        jumpSpeed = 3;
                    }
                    else if (thisObject.CurrentRotation == Direction.Left) {
                        // On a block's left face gravity pulls +X into the block, and the -3 jump
                        // pushes left, away from it; the right face mirrors these signs.
                        thisObject.YSpeed.Acceleration = 0.1f;
                        thisObject.XSpeed.Acceleration = 2;
                        thisObject.XSpeed.TargetSpeed = 4;
                        jumpSpeed = -3;
                    }
                    else if (thisObject.CurrentRotation == Direction.Right) {
                        thisObject.YSpeed.Acceleration = 0.1f;
                        thisObject.XSpeed.Acceleration = 2;
                        thisObject.XSpeed.TargetSpeed = -4;
                        jumpSpeed = 3;
                    }
                    break;

                case Physics.InWater: // Under water
                    // Underwater on top, gravity is gentler (acceleration 0.5, target 2) and jumps
                    // are weaker (-3, or -4 for the Fox); the other rotations use the same values
                    // as Normal.
                    if (thisObject.CurrentRotation == Direction.Up) {
                        thisObject.XSpeed.Acceleration = 0.1f;
                        walkSpeed = 2f;

                        jumpSpeed = (thisObject.Type == ObjectType.Fox) ? -4 : -3.0f;

                        thisObject.YSpeed.Acceleration = 0.5f;
                        thisObject.YSpeed.TargetSpeed = 2;
                    }
                    else if (thisObject.CurrentRotation == Direction.Down) {
                        thisObject.XSpeed.Acceleration = 0.1f;
                        thisObject.YSpeed.Acceleration = 2;
                        thisObject.YSpeed.TargetSpeed = -4;
                        jumpSpeed = 3;
                    }
                    else if (thisObject.CurrentRotation == Direction.Left) {
                        thisObject.YSpeed.Acceleration = 0.1f;
                        thisObject.XSpeed.Acceleration = 2;
                        thisObject.XSpeed.TargetSpeed = 4;
                        jumpSpeed = -3;
                    }
                    else if (thisObject.CurrentRotation == Direction.Right) {
                        thisObject.YSpeed.Acceleration = 0.1f;
                        thisObject.XSpeed.Acceleration = 2;
                        thisObject.XSpeed.TargetSpeed = -4;
                        jumpSpeed = 3;
                    }
                    break;

                case Physics.Flying: // In the air
                    // Flying ignores rotation: slower gravity toward 2.5 and a stronger -5.5 jump.
                    walkSpeed = 2f;
                    thisObject.XSpeed.Acceleration = 0.1f;
                    thisObject.YSpeed.Acceleration = 0.7f;
                    thisObject.YSpeed.TargetSpeed = 2.5f;
                    jumpSpeed = -5.5f;
                    break;
            }
        }

        /// <summary>
        /// Launches along Y at 1.5 times jumpSpeed, e.g. -6.6 for a non-Fox standing on top in
        /// Normal physics. Setting hitDelay to 60 blocks damage from HandleHit, and when it runs
        /// out Update restores the standing animation.
        /// </summary>
        public void Boost() {
            thisObject.YSpeed.CurrentSpeed = jumpSpeed * 1.5f;
            hitDelay = 60; // Is hit for rest of boost period...
        }

        /// <summary>
        /// Gives a Hawk or Piranha an upward push, switching the Hawk to Flying first; other types
        /// only enter the Special pose.
        /// </summary>
        void Float() {
            // Hawk goes into flying mode to float...
            if (thisObject.Type == ObjectType.Hawk && currentPhysics != Physics.Flying) {
                // Set flying physics
                SetPhysics(Physics.Flying);
            }

            // Pushes are at least 5 Updates apart because Update decrements floatDelay once per
            // frame; calls in between do nothing.
            if (floatDelay == 0) {
                if (floating == false) {
                    floating = true;

                    thisObject.CurrentAnimation = AnimType.Special;
                }

                if (thisObject.Type == ObjectType.Piranha) {
                    thisObject.YSpeed.CurrentSpeed = -2;
                }
                else if (thisObject.Type == ObjectType.Hawk) {
                    thisObject.YSpeed.CurrentSpeed = -3;
                }

                // Set on every accepted call, including the first, so repeated Jump presses cannot
                // stack impulses.
                floatDelay = 5; // Needs time to be charged...
            }
        }
    }
}
