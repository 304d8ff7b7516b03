/*
 * Drives a spirit that dives at the player on a timer and, depending on its colors, either grants
 * a transformation or hurts the player. In normal colors it feeds a money generator for a while;
 * on contact it asks the map to transform the player and move him to the chosen next map, then
 * removes itself. In swapped colors, contact calls the player's HandleHit and each dive ends with
 * a three-bullet volley. State 0 waits on the dive timer, and state 1 waits for the climb back
 * above a random height.
 */
using Microsoft.DirectX;
namespace DragonTrap
{
    /* --------------------------------------------
     * CLASS: TransformSpiritBehavior
     * --------------------------------------------
     * moves toward the player, when player gets her cross,
     * she will transform into said object
     * --------------------------------------------
     */
    using System.Drawing;

    internal class TransformSpiritBehavior : Behavior
    {
        /// <summary>
        /// Must be set through SetMoneyGenerator before Update runs in normal colors, since Update
        /// calls FrameMove on it with no null check.
        /// </summary>
        private ObjectGenerator moneyGenerator;
        private string nextMap;
        // the type it will turn into
        private ObjectType transform;
        private GameObject thisObject;
        private CountDown moneyTimer = new CountDown(800, false);
        /// <summary>
        /// Dive interval: 180 at first, cut to 60 on the second dive and to 10 on the fourth.
        /// </summary>
        private CountDown diveTimer = new CountDown(180, true);
        private int totalDives;
        /// <summary>
        /// Height the spirit must climb back above to end a dive; Dive picks it between 140 and
        /// 200.
        /// </summary>
        private float yStop;
        private int state;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_thisObject"></param>
        /// <param name="p_transform"></param>
        public TransformSpiritBehavior(GameObject p_thisObject, ObjectType p_transform)
        {
            this.transform = p_transform;
            this.thisObject = p_thisObject;
            // A Fox spirit grants the player's latest form and leads to the town map instead of a
            // form's own map.
            if (p_transform == ObjectType.Fox)
            {
                this.transform = GameEngine.Game.GetPlayerStats().LatestTransform;
                this.nextMap = "town";
            }
            else
            {
                // Hawk is the last form: a spirit past it gives Hawk again.
                if (p_transform > ObjectType.Hawk)
                {
                    this.transform = ObjectType.Hawk;
                }
                // Each listed form has its own next map; Hawk and every type not named here fall
                // through to cave12.
                if (transform == ObjectType.Lizard)
                    this.nextMap = "castle6b";
                else if (transform == ObjectType.Mouse)
                    this.nextMap = "underdesert3";
                else if (transform == ObjectType.Piranha)
                    this.nextMap = "jungle10";
                else if (transform == ObjectType.Tiger)
                    this.nextMap = "ocean5";
                else
                    this.nextMap = "cave12";
            }
        }

        public void SetMoneyGenerator(ObjectGenerator generator)
        {
            this.moneyGenerator = generator;
        }

        /// <summary>
        /// updates the spirit.
        /// checks if player gets her cross and if he does it 
        /// transfroms hte player and ends the map.
        /// <returns>wether or not the spirit should stay alive</returns>
        /// </summary>
        public bool Update(PointF screenPos)
        {
            if (this.thisObject.ColorSwap == ColorSwaps.Normal)
            {
                // Money spawns only on frames before the money timer fires.
                if (!this.moneyTimer.Update())
                    this.moneyGenerator.FrameMove();

                // Check for transform
                RectangleF transformRectangle = this.thisObject.GetCollisionRectangle();
                if (transformRectangle.IntersectsWith(
                    GameEngine.Game.GetPlayer().GetCollisionRectangle()))
                {
                    // Returning false removes the spirit once the transform has been handed to the
                    // map.
                    GameEngine.Game.CurrentMap.HandleTransform(this.transform, this.nextMap);
                    return false;
                }
            }
            else
            {
                if (this.thisObject.GetCollisionRectangle().IntersectsWith(GameEngine.Game.GetPlayer().GetCollisionRectangle()))
                    GameEngine.Game.GetPlayer().ObjectBehavior.HandleHit(this.thisObject);
            }
            // normal behavior
            if (state == 0)
            {
                if (this.diveTimer.Update())
                {
                    state = 1;
                    // The count stops at 10, and each interval change happens only once, at counts
                    // 2 and 4.
                    if (this.totalDives < 10)
                        this.totalDives++;
                    if (this.totalDives == 2)
                    {
                        this.diveTimer.Max = 60;
                        this.diveTimer.Timer = 60;
                    }
                    if (this.totalDives == 4)
                    {
                        this.diveTimer.Max = 10;
                        this.diveTimer.Timer = 10;
                    }
                    this.Dive();
                }
            }
            else if (state == 1)
            {
                // A dive ends only on the way up. The speed must be negative and Y above yStop, so
                // the downward start never ends it.
                if (this.thisObject.YSpeed.CurrentSpeed < 0 && this.thisObject.Y < this.yStop)
                {
                    this.thisObject.YSpeed.SetSpeed(0);
                    this.thisObject.XSpeed.SetSpeed(0);
                    state = 0;
                    if (thisObject.ColorSwap != ColorSwaps.Normal)
                        DoShoot();
                }
            }   
            return true;
        }
        
        /// <summary>
        /// Shoots three bullets upward.
        /// </summary>
        private void DoShoot()
        {
            // The first shot goes straight up and the others go 2 to each side.
            Shoot shootCenter = new Shoot(ObjectType.BlueBullet,
                ObjectFactory.GetEnemyBulletDamage(12, 2), 0, -6, 1.00f, 1, false);
            Shoot shootLeft = new Shoot(ObjectType.BlueBullet,
                ObjectFactory.GetEnemyBulletDamage(12, 2), -2, -6, 1.00f, 1, false);
            Shoot shootRight = new Shoot(ObjectType.BlueBullet,
                ObjectFactory.GetEnemyBulletDamage(12, 2), 2, -6, 1.0f, 1, false);
            shootCenter.DoAction(this.thisObject);
            shootLeft.DoAction(this.thisObject);
            shootRight.DoAction(this.thisObject);
        }

        /// <summary>
        /// makes the spirit dive at the player.
        /// </summary>
        private void Dive()
        {
            // Sends the spirit down at a speed of 2 to 4, with a target of the same speed upward
            // and acceleration 0.4. X moves toward the player at half the rolled value, so a roll
            // of -3 gives -1.5.
            this.yStop = Utility.RandomInt(140, 200);
            PointF playerLoc = GameEngine.Game.GetPlayer().Location;
            if (playerLoc.X < this.thisObject.Location.X)
            {
                // to the left
                this.thisObject.XSpeed.CurrentSpeed = Utility.RandomInt(-4, -2) *.5f;
            }
            else
            {
                // to the right
                this.thisObject.XSpeed.CurrentSpeed = Utility.RandomInt(2, 4) * .5f;
            }
            this.thisObject.YSpeed.CurrentSpeed = Utility.RandomInt(2, 4);
            this.thisObject.YSpeed.TargetSpeed = -this.thisObject.YSpeed.CurrentSpeed;
            this.thisObject.YSpeed.Acceleration = .4f;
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
