namespace DragonTrap
{
    /* ------------------------------------------
     * CLASS: DeadPlayerBehavior
     * -------------------------------------------
     * This behavior makes the dead player slowly
     * rise and sway around.
     * ------------------------------------------- */
    using System.Drawing;

    /// <summary>
    /// Dead-player behavior: rises slowly and sways forever, and ignores hits and terrain.
    /// </summary>
    internal class DeadPlayerBehavior : Behavior
    {
        private GameAction sway;
        private GameObject thisObject;

        public DeadPlayerBehavior(GameObject p_thisObject, ObjectType p_type)
        {
            this.thisObject = p_thisObject;
            // Slow upward drift of -0.5 per frame that the sway does not cancel.
            this.thisObject.YSpeed.SetSpeed(-0.5f);

            // The hover length of 9999 keeps the sway going for as long as the object exists.
            this.sway = new Hover(
                new Speed(0,.5f,2),
                new Speed(0,0,0),
                9999);
        }

        /// <summary>
        /// Moves player around dead.
        /// </summary>
        /// <param name="screenPos">the position on the screen. no effect</param>
        /// <returns>wether or not he should still be alive. always true</returns>
        public bool Update(PointF screenPos)
        {
            this.sway.DoAction(this.thisObject);
            // Always alive; the object is never removed by its own behavior.
            return true;
        }

        /// <summary>
        /// thsi objct cant be hit, doesnt effect him.
        /// </summary>
        /// <param name="colObject"></param>
        public void HandleHit(GameObject colObject)
        {

        }

        /// <summary>
        /// doesnt do anything
        /// </summary>
        /// <param name="surfaceType"></param>
        /// <param name="block"></param>
        /// <param name="side"></param>
        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
          
        }

        /// <summary>
        /// doesnt care about ledges, it flies through anything.
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="block"></param>
        /// <param name="corner"></param>
        public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
        {
            
        }
    }
}
