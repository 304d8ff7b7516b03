namespace DragonTrap
{
    /* ------------------------------------------
     * CLASS: MusicTriggerBehavior
     * -------------------------------------------
     * 
     * This object is has no purpose other than
     * triggering music. 
     * 
     * When the player touches him suspense music
     * is played one time to indicate something is about
     * to happen
     * 
     * ------------------------------------------- */
    using System.Drawing;

    /// <summary>
    /// Trigger behavior: plays the suspense music on the first touch and never again for this
    /// object.
    /// </summary>
    internal class MusicTriggerBehavior : Behavior
    {
        private GameObject thisObject;
        private bool activated;

        /// <summary>
        /// Constructor stores this object.
        /// </summary>
        /// <param name="thisObject"></param>
        public MusicTriggerBehavior(GameObject thisObject)
        {
            this.thisObject = thisObject;
        }

        public bool Update(PointF screenPos)
        {
            // Stays latched after the first touch, even if the player leaves and comes back.
            if (!this.activated)
            {
                // check if player touchds it
                if (thisObject.GetCollisionRectangle().IntersectsWith(GameEngine.Game.GetPlayer().GetCollisionRectangle()))
                {
                    this.activated = true;
                    // play suspense music
                    GameEngine.Framework.PlayJunglefallMusic();
                }
            }
            // Never removed, so the latch stays in force while the map runs.
            return true;
        }


        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
            
        }

        public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
        {
          
        }

        public void HandleHit(GameObject colObject)
        {
            
        }
    }
}
