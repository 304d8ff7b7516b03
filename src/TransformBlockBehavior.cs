namespace DragonTrap
{
    /* ------------------------------------------
     * CLASS: TransformBlockBehavior
     * -------------------------------------------
     * runs the functionality of a transform block
     * 
     * when player touches one he turns into the next
     * available transformation. there are two of each
     * transformation. 
     * 
     * The second block of each pair of blocks will change
     * if there is now a next transformation.
     * 
     * To get the Pheonix transform, the player is turned
     * into Fox first via the SecretTransform() trigger method.
     * Then he becomes Pheonix.
     * ------------------------------------------- */
    using System.Drawing;

    /// <summary>
    /// Block behavior: each new touch transforms the player into nextTransform and moves on to the
    /// following form, wrapping at the latest unlocked one.
    /// </summary>
    internal class TransformBlockBehavior : Behavior
    {
        private GameObject thisObject;
        private bool overlapping;
        /// <summary>
        /// This starting value is replaced in the constructor.
        /// </summary>
        private ObjectType nextTransform = ObjectType.Lizard;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_thisObject">the block</param>
        public TransformBlockBehavior(GameObject p_thisObject)
        {
            this.thisObject = p_thisObject;
            this.nextTransform = GameEngine.Game.GetPlayerStats().CurrentTransform;
            // Starts one form past the player's current form, so the first touch changes his form.
            this.IncrementTransform();
        }

        /// <summary>
        /// Allows for a special transformation to Fox out of
        /// sequence, to get the hidden Pheonix.
        /// </summary>
        public void SecretTransform()
        {
            this.nextTransform = ObjectType.Fox;
        }

        /// <summary>
        /// Checks if player touched this object,
        /// if he did transform him and move onto
        /// the next status
        /// </summary>
        /// <param name="screenPos"></param>
        /// <returns></returns>
        public bool Update(PointF screenPos)
        {
            if (GameEngine.Game.GetPlayer().GetCollisionRectangle().IntersectsWith(thisObject.GetCollisionRectangle()))
            {
                // The overlapping flag makes one touch count once; the player must leave and touch
                // again to advance.
                if (!this.overlapping)
                {
                    this.overlapping = true;
                    // An empty map name passes the transform without a map change.
                    GameEngine.Game.CurrentMap.HandleTransform(this.nextTransform, "");
                    this.IncrementTransform();
                }
            }
            else
            {
                if (this.overlapping)
                {
                    this.overlapping = false;
                }
            }
            return true;
        }
        /// <summary>
        /// moves on to the next transformation
        /// </summary>
        private void IncrementTransform()
        {
            // Fox is a dead end: once it is set, the sequence stops advancing.
            if (this.nextTransform == ObjectType.Fox)
                return;
            // Relies on the transform values being numbered in order; passing LatestTransform
            // wraps back to Lizard.
            this.nextTransform = this.nextTransform + 1;
            if (this.nextTransform > GameEngine.Game.GetPlayerStats().LatestTransform)
                this.nextTransform = ObjectType.Lizard;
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
