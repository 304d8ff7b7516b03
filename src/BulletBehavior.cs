namespace DragonTrap
{
    /* -----------------------------------------------
     * CLASS : BulletBehavior
     * -----------------------------------------------
     * This behavior will be given to bullets,
     * mostly the ones the player shoots, but he can
     * get hurt from them too.
     * Will keep track of his action list, which he'll
     * cycle through. Hitting something will
     * make the bullet disapear. 
     * ----------------------------------------------- */

    using System.Drawing;
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Bullet behavior: steps through a motion list, resolves hits against the player, enemies,
    /// bosses and projectiles, and lives until its frame count runs out or it hits something.
    /// </summary>
    internal class BulletBehavior : Behavior
    {
        #region fields

        private bool unblockable;
        private bool destroyOnHitBackground;
        private GameObject thisObject;
        private int duration;

        // This is the list of actions the bullet
        // actions are given to this list to mimic movement.
        private List<GameAction> motion;
        /// <summary>
        /// Index into motion; starts at 0 so the list plays from its first entry.
        /// </summary>
        private int curMotion;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_object">the bullet</param>
        /// <param name="p_duration">frames the bullet stays alive</param>
        /// <param name="p_destroyOnHitbackground">wether the bullet ends when hitting the background</param>
        /// <param name="p_unblockable">wether the player's shield can block it</param>
        public BulletBehavior(GameObject p_object, int p_duration, bool p_destroyOnHitbackground, bool p_unblockable)
        {
            this.unblockable = p_unblockable;
            this.destroyOnHitBackground = p_destroyOnHitbackground;
            this.duration = p_duration;
            this.thisObject = p_object;
            this.motion = new List<GameAction>();
        }

        #endregion

        #region behavior methods

        /// <summary>
        /// Sets the lists of actions the bullet will
        /// cycle through.
        /// </summary>
        /// <param name="actions"></param>
        public void SetMotion(GameAction[] actions)
        {
            // Appends rather than replaces, so calling this twice makes the list longer.
            for (int i = 0; i < actions.Length; i++)
            {
                this.motion.Add(actions[i]);
            }
        }

        /// <summary>
        /// Plays the actions in the list and checks for collisions
        /// with monsters and environment.
        /// </summary>
        /// <param name="screenPos">the bullets position in the screen</param>
        /// <returns>true while still alive</returns>
        public bool Update(PointF screenPos)
        {
            // With an empty motion list the bullet only drifts on its current speeds.
            if (this.curMotion < this.motion.Count)
            {
                if (this.motion[curMotion].DoAction(thisObject))
                {
                    curMotion++;
                    // After the last action the cycle restarts at index 2, so entries 0 and 1 play
                    // only once. A list of two or fewer entries makes this index invalid once it
                    // wraps.
                    if (this.curMotion >= this.motion.Count)
                        curMotion = 2;
                    this.motion[curMotion].Reset();
                }
            }

            // Enemy shots test only against the player; player shots test against enemies, bosses
            // and, for LizardFire, enemy projectiles.
            if (thisObject.ObjClass == ObjectClass.EnemyProjectile)
            {
                GameObject player = GameEngine.Game.GetPlayer();
                // Player also has the ability to block monster bullets.
                if (!unblockable)
                {
                    // The block needs the shot to overlap the shield rectangle while the player is
                    // in an animation that carries the shield.
                    RectangleF bulletRectangle = thisObject.GetCollisionRectangle();
                    // Shield block
                    if (bulletRectangle.IntersectsWith(
                        player.GetShieldSwordRectangle()) &&
                        player.CurAnimHitType == AnimHitType.Shield)
                    {
                        // Pushes the player back 2 against his facing: +2 when facing left, -2
                        // when facing right.
                        player.XSpeed.CurrentSpeed = 2f;
                        if (player.CurrentDirection == Direction.Right)
                            player.XSpeed.CurrentSpeed = -2f;
                        GameEngine.Framework.PlaySound(SoundEffects.ShieldHit);
                        // A blocked shot ends at once and never reaches the body check below.
                        return false;
                    }
                }
                
                // Hits the player
                if(thisObject.GetCollisionRectangle().IntersectsWith(
                    player.GetCollisionRectangle()))
                {
                    player.ObjectBehavior.HandleHit(this.thisObject);
                    return false;
                }
            }
            // Bullets fired from the player.
            else if (thisObject.ObjClass == ObjectClass.PlayerProjectile)
            {
                // Try to hit an enemy
                GameObject obj = GameEngine.Game.CurrentMap.GetCollidingObject(
                    thisObject, ObjectClass.Enemy);
                // Enemies are checked before bosses, so a shot over both hits only the enemy.
                if (obj == null)
                    obj = GameEngine.Game.CurrentMap.GetCollidingObject(
                        thisObject, ObjectClass.Boss);
                if (obj != null)
                {
                    // Only one object is hit per shot, and the shot ends on that frame.
                    obj.ObjectBehavior.HandleHit(this.thisObject);
                    // Special: give an extra frame anim so the flash
                    // displays on the enemy, otherwise the hit would
                    // get lost.
                    obj.UpdateFrame(screenPos);
                    return false;
                }
                // Special: Lizardman's fire also hits enemy projectiles
                else if (thisObject.Type == ObjectType.LizardFire)
                {
                    obj = GameEngine.Game.CurrentMap.GetCollidingObject(
                        thisObject, ObjectClass.EnemyProjectile);
                    // LizardFire ends only if it touches an enemy projectile; that projectile's
                    // own HandleHit then sets its duration to 0.
                    if (obj != null)
                    {
                        obj.ObjectBehavior.HandleHit(this.thisObject);
                        return false;
                    }
                }
            }

            // check the bullets alive time
            this.duration--;
            // Alive while duration stays above 0, so a duration of 1 lasts one frame. HandleHit
            // sets it to 0, and the bullet ends on its next update.
            return duration > 0;
        }

        /// <summary>
        /// Ends the bullet when it hits an object.
        /// </summary>
        /// <param name="colObject"></param>
        public void HandleHit(GameObject colObject)
        {
            // This bullet hit an object. No matter what, his
            // shot ends.
            this.duration = 0;
        }

        /// <summary>
        /// Decides what to do depending on the type of collision.
        /// </summary>
        /// <param name="surfaceType">surface type.</param>
        /// <param name="block">collision rectangle.</param>
        /// <param name="side">direction.</param>
        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
            // Shots with Y speed die on any surface; level shots die only on a Right or None side,
            // so a left-side hit lets them continue.
            if (this.destroyOnHitBackground)
            {
                if (thisObject.YSpeed.CurrentSpeed != 0f ||
                    side == Direction.None || side == Direction.Right)
                    this.duration = 0;
                
            }
            if (thisObject.Type == ObjectType.SmogFireball2)
            {
                // SmogFireball2 stops falling on landing and keeps sliding along the ground.
                this.thisObject.YSpeed.SetSpeed(0);
            }
            else if (thisObject.Type == ObjectType.SmogFireball3)
            {
                // On its first contact in the air it becomes solid and accelerates toward the
                // player at 3 per frame.
                if (this.thisObject.IsOnGround == false)
                {
                    float target = 3f;
                    if (this.thisObject.X > GameEngine.Game.GetPlayer().X)
                        target = -3f;
                    this.thisObject.Solid = true;
                    this.thisObject.XSpeed.Acceleration = 0.2f;
                    this.thisObject.XSpeed.TargetSpeed = target;
                }
            }
            // Patch - prevent's breath bags from falling down.
            else if (thisObject.Type == ObjectType.ZombieBreath &&
                    thisObject.YSpeed.CurrentSpeed > 0)
            {
                this.thisObject.YSpeed.SetSpeed(0);
            }
            else if (thisObject.Type == ObjectType.PirateHook)
            {
                // A hook's bounce speed grows by 1 on each contact, for example 2 becomes 3.
                this.DoBounce(Math.Abs(thisObject.XSpeed.CurrentSpeed) + 1f);
            }
            else if (thisObject.Type == ObjectType.BouncingBullet)
            {
                // Rising bounces ignore contacts, so a ceiling hit does not count as a bounce.
                if (this.thisObject.YSpeed.CurrentSpeed < 0)
                    return;
                // First landing: it picks a random side and bounces with X speed 1 or 2.
                if (this.thisObject.XSpeed.CurrentSpeed == 0)
                {
                    if (Utility.RandomInt(1, 2) == 1)
                        this.thisObject.CurrentDirection = Direction.Left;
                    else
                        this.thisObject.CurrentDirection = Direction.Right;
                    this.thisObject.XSpeed.Acceleration = 0.5f;
                    this.DoBounce(Utility.RandomInt(1, 2));
                }
                else if (Math.Abs(this.thisObject.XSpeed.CurrentSpeed) == 1)
                {
                    // At speed 1 it makes one last small bounce and stops being solid, so it falls
                    // through the floor.
                    this.DoBounce(0.5f);
                    this.thisObject.Solid = false;
                }

                else if (this.thisObject.XSpeed.CurrentSpeed > 1)
                {
                    // Faster bounces lose 1 of X speed per contact until they reach magnitude 1. A
                    // fractional speed between -1 and 1, other than 0, matches no branch.
                    this.thisObject.XSpeed.CurrentSpeed -= 1;
                }
                else if (this.thisObject.XSpeed.CurrentSpeed < -1)
                {
                    this.thisObject.XSpeed.CurrentSpeed += 1;
                }
            }
            else if (this.thisObject.Type == ObjectType.MechaFireball2)
            {
                this.thisObject.YSpeed.SetSpeed(0);
            }
            else if (this.thisObject.Type == ObjectType.ExplodingFireball)
            {
                // The duration check makes the burst fire only once, even if more surface contacts
                // come before removal.
                if (this.duration > 0)
                {
                    this.duration = 0;
                    // BOOM.
                    for (int i = 0; i < 10; i++)
                    {
                        // Ten bouncing bullets with random X in -3..3 and upward Y in -6..-3.
                        Shoot shoot = new Shoot(ObjectType.BouncingBullet,
                            ObjectFactory.GetEnemyBulletDamage(10,2),
                            Utility.RandomInt(-3, 3),
                            Utility.RandomInt(-6, -3), 0.5f, 1, false);
                        shoot.DoAction(this.thisObject);
                    }
                }
            }
        }

        /// <summary>
        /// Given xSpeed makes this objec start bouncing.
        /// </summary>
        /// <param name="xSpeed"></param>
        private void DoBounce(float xSpeed)
        {
            // The Move action is given the X speed; then the upward launch is -4, easing toward +4
            // by 0.5 per frame, for a symmetric arc.
            Move move = new Move(xSpeed, 0);
            move.DoAction(thisObject);
            thisObject.YSpeed.CurrentSpeed = -4f;
            thisObject.YSpeed.TargetSpeed = 4f;
            thisObject.YSpeed.Acceleration = 0.5f;
        }

        /// <summary>
        /// this BulletBehavior class does not care about ledges.
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="block"></param>
        /// <param name="corner"></param>
        public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
        {
            
        }
        #endregion
    }
}
