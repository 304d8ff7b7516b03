/*
 * Runs a pickup. Each update checks for overlap with the player, and on contact it plays the
 * collect sound and applies an effect chosen by object type, such as gold, stones, healing, a
 * heart refill, a heart container, a key, a granted item or a revealed door. If an equipable item
 * is set, contact marks that item as found instead. timeRemaining serves as both the lifetime and
 * the collected flag: HandleHit sets it to zero, so later contacts do nothing and the next Update
 * returns false. Single-move items rise, can't be collected until their time runs out, and are
 * then granted automatically. HandleHitSurface makes landed items bounce with shrinking strength.
 */
using System;
using System.Drawing;

namespace DragonTrap
{
    class ItemBehavior : Behavior
    {
        bool singleMove; //Item was created after an enemy died
        SoundEffects dropSound;
        SoundEffects collectSound;
        GameObject thisObject;
        CountDown animCountDown = new CountDown(1, true);
        int itemValue = 0;
        int timeRemaining;
        int bounceStrength = 0;
        EquipableItem item;

        public int Value
        {
            get { return this.itemValue; }
            set { this.itemValue = value; }
        }
        public SoundEffects DropSound
        {
            get { return this.dropSound; }
            set { this.dropSound = value; }
        }
        public SoundEffects CollectSound
        {
            get { return this.collectSound; }
            set { this.collectSound = value; }
        }

        /// <summary>
        /// Constructs a new onject with the default values (basic item)
        /// If bounce strength is -1, the object will hover perfectly still!
        /// </summary>
        public ItemBehavior(GameObject p_object, int p_bounceStrength, int duration)
        {
            thisObject = p_object;
            bounceStrength = p_bounceStrength;
            timeRemaining = duration;
        }

        /// <summary>
        /// Returns type if successful, or EquipItemType.None if unsuccessful.
        /// Returns "None" if the item was already obtained
        /// </summary>
        public EquipItemType SetItem(String itemString)
        {
            // When an item is set here, HandleHit takes the equip branch; with item left null, the
            // object-type switch decides the effect instead.
            item = GameEngine.Game.GetItemByName(itemString);
            if (item.State == EquipItemState.NotFound)
                return item.Type;
            else
                return EquipItemType.None;
        }

        public void SetAsSingleMove()
        {
            singleMove = true;
            thisObject.Solid = false;
            thisObject.XSpeed.SetSpeed(0);
            thisObject.YSpeed.SetSpeed(-0.5f);
            // This replaces the constructor's duration with 180 updates of upward drift before
            // Update hands the item over.
            timeRemaining = 180;
        }

        public bool Update(PointF screenPos)
        {
            // Once its Stopped animation passes frame 1, a money bag switches to Stopped2, and
            // HandleHitSurface then no longer resets it to Stopped.
            if (this.thisObject.Type == ObjectType.MoneyBag &&
                this.thisObject.CurrentAnimation == AnimType.Stopped &&
                this.thisObject.GetAnimation(AnimType.Stopped).CurrentFrame > 1)
            {
                this.thisObject.CurrentAnimation = AnimType.Stopped2;
            }

            GameObject player = GameEngine.Game.GetPlayer();
            RectangleF playerRect = player.GetCollisionRectangle();
            if (playerRect.IntersectsWith(thisObject.GetCollisionRectangle()))
            {
                // The item passes itself as the collider; HandleHit never reads its argument.
                this.HandleHit(thisObject);
            }
            if (timeRemaining <= 0)
            {
                if (singleMove)
                {
                    //Item stopped moving, so let the hero grab it
                    timeRemaining = 1;
                    singleMove = false;
                    this.HandleHit(player);
                    return false;
                }
                return false;
            }
            // A duration of zero or less means the item is removed on its first update.
            timeRemaining--;
            return true;
        }

        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
            if (side == Direction.Up)
            {
                if (thisObject.Type == ObjectType.MoneyBag &&
                    thisObject.CurrentAnimation != AnimType.Stopped2)
                {
                    this.thisObject.CurrentAnimation = AnimType.Stopped;
                }

                if (bounceStrength > 0)
                {
                    // Integer division keeps about three quarters each bounce: 8 becomes 6, then
                    // 5, 4 and 3. From 3 on, the fraction rounds to zero, so the strength no
                    // longer drops.
                    bounceStrength -= bounceStrength / 4;
                    thisObject.YSpeed.CurrentSpeed = ((-1) * bounceStrength);
                    if (thisObject.XSpeed.CurrentSpeed == 0)
                    {
                        // Subtracting one from the random value lets the nudge point left; only an
                        // item with no sideways speed gets one.
                        thisObject.XSpeed.CurrentSpeed = Utility.RandomInt(0, 2) - 1;
                    }
                }
            }
            else if (side == Direction.Down)
            {
                thisObject.YSpeed.CurrentSpeed = 0;
            }
        }

        public void HandleHit(GameObject colObject)
        {
            // A value of zero means the item was already collected or has expired.
            if (timeRemaining == 0)
                return;
            if (singleMove)
                return; //Not valid for collection just yet!

            timeRemaining = 0;
            GameEngine.Framework.PlaySound(collectSound);

            // For an equipable item, a NotFound state becomes NotEquipped and the type switch
            // below is skipped.
            if (item != null)
            {
                if (item.State == EquipItemState.NotFound)
                {
                    item.State = EquipItemState.NotEquipped;
                }
                return; //Equipable items do their own thing
            }

            switch (this.thisObject.Type)
            {
                case ObjectType.Coin:
                case ObjectType.MoneyBag:
                    GameEngine.Game.GetPlayerStats().GiveGold(itemValue);
                    break;
                case ObjectType.Stone:
                    GameEngine.Game.GetPlayerStats().Stones += 1;
                    break;
                case ObjectType.Heart:
                    GameEngine.Game.GetPlayerStats().Heal(itemValue);
                    break;
                case ObjectType.LargeHeart:
                    GameEngine.Game.CurrentMap.HeartRefill();
                    break;
                case ObjectType.ItemPickup:
                    // For generic pickups, itemValue holds an ObjectType value cast to int.
                    GameEngine.Game.GiveItem((ObjectType)itemValue);
                    break;
                case ObjectType.ExtraHeart:
                    GameEngine.Game.GetPlayerStats().AddHeartContainer();
                    break;
                case ObjectType.Key:
                    GameEngine.Game.GetPlayerStats().Keys += 1;
                    break;
                case ObjectType.MysteryBlock:
                    GameEngine.Game.CurrentMap.RevealDoor(true);
                    break;
            }
        }

        void Behavior.HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
        {
        }
    }
}
