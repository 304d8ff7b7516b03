/*
 * Throws a boomerang out from the player and brings it back. On the way out it damages the first
 * enemy it touches, and after it turns it can damage one more; it also touches any item it meets.
 * The boomerang goes back into the player's inventory when it overlaps the player on the return
 * leg. The constructor sets the horizontal speed toward the player's facing and the target to the
 * opposite speed. Update treats the moment that speed reaches zero as the turn point and switches
 * to the returning phase. A repeating countdown plays the spin sound every ten updates.
 */
using System.Drawing;

namespace DragonTrap
{
    class BoomerangBehavior : Behavior
    {
        const int soundPlayDelay = 10;
        private GameObject thisObject;
        private int speed;
        private bool hitEnemy;
        private bool returning;
        private int soundPlayTime = soundPlayDelay;

        public BoomerangBehavior(GameObject p_object, GameObject p_player)
        {
            speed = 4;
            thisObject = p_object;
            if (p_player.CurrentDirection == Direction.Right)
            {
                thisObject.XSpeed.CurrentSpeed = speed;
            }
            else
            {
                thisObject.XSpeed.CurrentSpeed = (-1) * speed;
            }

            // The target is the negated starting speed, so a rightward throw at 4 heads toward -4
            // and passes through zero on the way; Update treats that zero as the turn point.
            thisObject.XSpeed.TargetSpeed = -1 * thisObject.XSpeed.CurrentSpeed;

            thisObject.XSpeed.Acceleration = 0.5f;
        }

        public bool Update(PointF screenPos)
        {
            this.soundPlayTime--;
            if (this.soundPlayTime <= 0)
            {
                this.soundPlayTime = soundPlayDelay;
                GameEngine.Framework.PlaySound(SoundEffects.Boomerang);
            }
            
            // hitEnemy limits damage to one enemy per leg; it is cleared at the turn, so the
            // boomerang can strike once more on the way back.
            if (!hitEnemy)
            {
                GameObject colObject =
                        GameEngine.Game.CurrentMap.GetCollidingObject(this.thisObject, ObjectClass.Enemy);
                if (colObject != null && colObject.CurAnimHitType != AnimHitType.Ghost && colObject.CurAnimHitType != AnimHitType.Invincible)
                {
                    hitEnemy = true;
                    EnemyBehavior enemy = colObject.ObjectBehavior as EnemyBehavior;
                    // With immediate set to false, Damage only adds to the enemy's pending damage,
                    // which the enemy's own Update applies when it is hittable and its hit delay
                    // is zero.
                    enemy.Damage(thisObject.AttackDamage, false);
                    HandleHit(colObject);
                }
            }

            GameObject itemObject =
                    GameEngine.Game.CurrentMap.GetCollidingObject(this.thisObject, ObjectClass.Item);
            if (itemObject != null)
            {
                itemObject.ObjectBehavior.HandleHit(this.thisObject);
            }
            if (returning)
            {
                if( thisObject.GetCollisionRectangle().IntersectsWith(
                    GameEngine.Game.GetPlayer().GetCollisionRectangle()))
                {
                    // The player is only checked in the returning phase, so the overlap at launch
                    // does not end the throw; returning false ends this object.
                    GameEngine.Game.GiveItem(ObjectType.Boomerang);
                    return false;
                }
            }
            else
            {
                if (thisObject.XSpeed.CurrentSpeed == 0)
                {
                    //turn around
                    float y = GameEngine.Game.GetPlayer().Location.Y;
                    float off = y - thisObject.Y;
                    thisObject.YSpeed.Acceleration = 0.5f;
                    // Vertical steering only starts when the player is more than 16 units away
                    // vertically; for example, a player 40 below gives off = 40 and a target speed
                    // of 1, so the boomerang drifts down.
                    if (off > 16)
                        thisObject.YSpeed.TargetSpeed = 1;
                    else if (off < -16)
                        thisObject.YSpeed.TargetSpeed = -1;
                    this.hitEnemy = false;
                    this.returning = true;
                }
            }

            return true;
        }
        
        public void HandleHit(GameObject colObject)
        {
        }
        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
        }
        public void HandleOnLedge(SurfaceType surfacetype, System.Drawing.RectangleF block, Corner corner)
        {
        }
    }
}
