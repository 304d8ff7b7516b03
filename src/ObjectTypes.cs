/*
 * Shared enums and the Behavior interface used to describe game objects: their animations, hits,
 * activation rules, doors, facing and equipment states. Implicit values count from 0 in
 * declaration order, except where set explicitly.
 */
namespace DragonTrap
{
    enum ActionPresets
    {
        Gravity, LightGravity, Recoil, BossRecoil
    }

    enum ActivationTypes
    {
        ActivateIfClose, ActivateIfHorizontallyClose, ActivateIfAbove, ActivateIfFacing, AlwaysActivated
    }

    enum AnimHitType
    {
        Shield, Sword, None, Ghost, Invincible, HeadOnly, Fire, Shadow
    }

    enum AnimType
    {
        /// <summary>
        /// Walking = 1 gives it the same value as Stopped2, and counting resumes from there; Dead
        /// is an alias of Dying.
        /// </summary>
        Stopped, Stopped2, Walking = 1, Attacking, Jump, Hit, Dying, Ducking, DuckingAndAttacking, Special, None, Dead = Dying
    }

    interface Behavior
    {
        /// <summary>
        /// Each per-frame behavior receives the object's screen position and handles hits against
        /// other objects, surfaces and ledge corners.
        /// </summary>
        bool Update(System.Drawing.PointF screenPos);
        void HandleHit(GameObject colObject);
        void HandleHitSurface(SurfaceType surfaceType, System.Drawing.RectangleF block, Direction side);
        void HandleOnLedge(SurfaceType surface, System.Drawing.RectangleF block, Corner corner);
    }
     
    enum ColorSwaps
    {
        /// <summary>
        /// Normal is -1, so the first real swap, Red, is 0.
        /// </summary>
        Normal = -1, Red, Green, Blue, Yellow, CaveNormal, CaveAlternate, SkyNormal, SkyAlternate
    }
    enum Corner
    {
        TopLeft, TopRight, LeftTop, LeftBottom, BottomLeft, BottomRight, RightTop, RightBottom 
    }

    enum Direction
    {
        Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, None
    }

    enum DoorType 
    {
        Normal, Invisible, ExitOnly, Walk, VerticalEdge, HorizontalEdge, PlayerStart, Shop, Church, LockedGreen, LockedRed, Silent, StoneLocked 
    }

    enum EquipItemState
    {
        /// <summary>
        /// Shops treat NotFound as still for sale; buying moves an item to NotEquipped, and
        /// equipping it moves it to Equipped.
        /// </summary>
        NotFound, NotEquipped, Equipped
    }

    enum EquipItemType
    {
        Arm, Shield, Armor, None
    }

    enum FacePlayerBehavior
    {
        None, FaceWhenCreated, AlwaysFace, FaceIfFar 
    }

}
