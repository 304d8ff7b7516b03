/*
 * Moves a fireball through a fixed list of actions while a twenty-update life counts down. It ends
 * on its first contact with an enemy, after queuing deferred damage through EnemyBehavior.Damage.
 */
using System.Drawing;

namespace DragonTrap
{
    class FireballBehavior : Behavior
    {
        GameObject thisObject;
        int duration;
        GameAction[] motion;
        int curMotion;

        public FireballBehavior(GameObject p_object, GameObject p_player)
        {
            duration = 20;
            thisObject = p_object;
            // Steps 0 and 1 run once; after step 6 the index wraps to 2, so steps 2 to 6 repeat as
            // an up-and-down wave until duration reaches zero.
            motion = new GameAction[7];
	        motion[0] = new Move (4, -6);
	        motion[1] = new Wait (2);
	        motion[2] = new Move (4, 6);
	        motion[3] = new Wait (4);
	        motion[4] = new Move (4, -6);
	        motion[5] = new Wait (4);
	        motion[6] = new Move (4, 6);
        }

        public bool Update(PointF screenPos)
        { 
            GameObject colObject = 
                    GameEngine.Game.CurrentMap.GetCollidingObject(this.thisObject, ObjectClass.Enemy);
            if (colObject != null)
            {
                EnemyBehavior enemy = colObject.ObjectBehavior as EnemyBehavior;
                // The damage is deferred and applied later by the enemy's own Update; returning
                // false removes the fireball right away.
                enemy.Damage(thisObject.AttackDamage, false);
                HandleHit(colObject);
                return false;
            }

            if (motion[curMotion].DoAction(thisObject))
            {
                curMotion++;
                if (curMotion >= motion.Length)
                    curMotion = 2;
            }

            duration--;
            return duration > 0;
        }
        
        public void HandleHit(GameObject colObject)
        {
        }
        
        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
        }

        public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
        {
        }
    }
}
