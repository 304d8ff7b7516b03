/*
 * Sends a tornado horizontally in the player's facing direction, with an upward kick, for 260
 * updates. On contact with an enemy it queues deferred damage and then skips enemy checks for 30
 * updates, so it keeps moving and can strike again later. HandleHitSurface sets its direction and
 * speed from the side it is given.
 */
using System.Drawing;

namespace DragonTrap
{
    class TornadoBehavior : Behavior
    {
        private int hitDelay;
        private GameObject thisObject;
        private int duration;
        private int speed;

        public TornadoBehavior(GameObject p_object, GameObject p_player)
        {
            duration = 260;
            speed = 3;
            thisObject = p_object;
            if (p_player.CurrentDirection == Direction.Right)
            {
                thisObject.XSpeed.SetSpeed(speed);
            }
            else
            {
                thisObject.XSpeed.SetSpeed((-1) * speed);
            }
            thisObject.YSpeed.CurrentSpeed = -4;
        }

        public bool Update(PointF screenPos)
        {
            if( this.hitDelay == 0 )
            { 
                GameObject colObject =
                        GameEngine.Game.CurrentMap.GetCollidingObject(this.thisObject, ObjectClass.Enemy);
                if (colObject != null)
                {
                    this.hitDelay = 30;
                    EnemyBehavior enemy = colObject.ObjectBehavior as EnemyBehavior;
                    enemy.Damage(thisObject.AttackDamage, false);
                    this.HandleHit(colObject);
                    // Passing Right forces rightward travel after every hit, whatever direction
                    // the tornado had before.
                    this.HandleHitSurface(SurfaceType.Solid, RectangleF.Empty, Direction.Right);
                }
            }
            else
            {
                this.hitDelay--;
            }
            
            duration--;
            return duration > 0;
        }
        
        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
            // Left sends it left and Right sends it right; Up and Down change nothing, so floors
            // and ceilings leave its horizontal course alone.
            if (side == Direction.Left)
            {
                thisObject.CurrentDirection = Direction.Left;
                thisObject.XSpeed.SetSpeed((-1) * speed);
            }
            else if (side == Direction.Right)
            {
                thisObject.CurrentDirection = Direction.Right;
                thisObject.XSpeed.SetSpeed(speed);
            }
        }

        public void HandleHit(GameObject colObject)
        {
        }

        public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
        {
        }
    }
}
