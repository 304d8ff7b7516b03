using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DragonTrap
{
    enum BehaviorStates
    {
        Far,
        Near,
        Hit,
        Killed,
        Start,
        PlayerAttacked,
        HitWall
    }

    /// <summary>
    /// Defines how the character's movement and actions are controlled.
    /// It also handles the character's reaction to events such as player collision and being hit.
    /// </summary>
    class EnemyBehavior : Behavior
    {
        SoundEffects hitSound, dieSound;

        FacePlayerBehavior fpBehavior;
        ActivationTypes actType;
        /// <summary>
        /// Frames to wait before waking; the setter also loads the live countdown in timerOffset.
        /// </summary>
        private int initialTimerOffset = 0; //How long to wait before activating
        /// <summary>
        /// Live countdown: positive while waiting, then -1 after waking. FinalDragon and
        /// MechaDragonX death later set it to 999 so their death handlers run only once.
        /// </summary>
        int timerOffset = 0;
        string items;
        GameObject thisObject;
        EventResponse nearEventResponse;
        EventResponse farEventResponse;
        EventResponse hitEventResponse;
        EventResponse hitWallEventResponse;
        EventResponse playerAttackEventResponse;
        Queue<GameAction> actionQueue;
        GameAction currentAction;
        int maxHitpoints;
        int hitPoints = 5;
        int hitDelay;
        float xDist;
        float yDist;
        int damageToSuffer;
        int awakenDistance = 300;
        int attackDistance = 60;

        bool ignoreHitFloor = true;
        bool inRange = false;
        BehaviorStates currentState;
        /// <summary>
        /// Checked in list order against one roll from 1 to 100, so each Chance must be a running
        /// total.
        /// </summary>
        List<ItemDropProfile> itemDrops; //Defines what items will be dropped and at what probably

        public int TimerOffset
        {
            get { return this.initialTimerOffset; }
            set
            {
                timerOffset = value;
                initialTimerOffset = value;
            }
        }

        public String ItemDropsGeneratingString
        {
            get { return items; }
            set { items = value; }
        }

        public bool IgnoreHitFloor
        {
            get { return ignoreHitFloor; }
            set { ignoreHitFloor = value; }
        }

        public int AttackDistance
        {
            get { return attackDistance; }
            set { attackDistance = value; }
        }

        public int AwakenDistance
        {
            get { return awakenDistance; }
            set { awakenDistance = value; }
        }

        /// <summary>
        /// Constructs a new object with basic behavior
        /// </summary>
        public EnemyBehavior(GameObject p_object, int p_hitPoints, int delay)
        {
            this.Init(p_object, p_hitPoints, delay, ActivationTypes.ActivateIfClose, FacePlayerBehavior.None);
        }

        /// <summary>
        /// Constructs a new object capable of complex behavior
        /// </summary>
        public EnemyBehavior(GameObject p_object, int p_hitPoints, int delay, ActivationTypes p_activationType, 
            FacePlayerBehavior p_fpBehavior)
        {
            Init(p_object, p_hitPoints, delay, p_activationType, p_fpBehavior);
        }

        private void Init(GameObject p_object, int p_hitPoints, int delay, ActivationTypes p_activationType,
            FacePlayerBehavior p_fpBehavior)
        {
            actType = p_activationType;
            fpBehavior = p_fpBehavior;

            hitPoints = p_hitPoints;
            maxHitpoints = p_hitPoints;
            actionQueue = new Queue<GameAction>();
            thisObject = p_object;
            nearEventResponse = new EventResponse();
            farEventResponse = new EventResponse();
            hitEventResponse = new EventResponse();
            hitWallEventResponse = new EventResponse();
            playerAttackEventResponse = new EventResponse();
            itemDrops = new List<ItemDropProfile>();
            TimerOffset = delay;
            // Forces at least one waiting frame so the enemy turns to face the player before its
            // first action runs.
            if (fpBehavior == FacePlayerBehavior.FaceWhenCreated && timerOffset <= 0)
                timerOffset = 1;
            currentState = BehaviorStates.Start;

            if (thisObject.ObjClass == ObjectClass.Boss)
            {
                hitSound = SoundEffects.BossHit;
                dieSound = SoundEffects.BossDie;
            }
            else
            {
                hitSound = SoundEffects.HitEnemy;
                dieSound = SoundEffects.EnemyDie;
            }
        }

        /// <summary>
        /// Adds a possible item drop
        /// </summary>
        public void AddItemDrop(ItemDropProfile drop)
        {
            itemDrops.Add(drop);
        }

        /// <summary>
        /// Adds an action to the queue that will be triggered when the player is near.
        /// </summary>
        public void AddNearAction(GameAction action)
        {
            nearEventResponse.AddAction(action);
        }

        /// <summary>
        /// Adds an action to the queue that will be triggered when the player is far away.
        /// </summary>
        public void AddFarAction(GameAction action)
        {
            farEventResponse.AddAction(action);
        }

        /// <summary>
        /// Adds an action to the queue that will be triggered when the object is hit by the player.
        /// </summary>
        public void AddHitAction(GameAction action)
        {
            hitEventResponse.AddAction(action);
        }

        /// <summary>
        /// Adds an action to the queue that will be triggered when the object hits a wall. 
        /// The object will try to stay in the near state when this happens unless it is moving
        /// away from the player.
        /// </summary>
        public void AddHitWallAction(GameAction action)
        {
            hitWallEventResponse.AddAction(action);
        }

        /// <summary>
        /// Adds an action to the queue that will be triggered when the object is attacked by the player,
        /// but only if it is near.
        /// </summary>
        public void AddPlayerAttackAction(GameAction action)
        {
            this.playerAttackEventResponse.AddAction(action);
        }

        /// <summary>
        /// Updates the state of the character. Returns true if active, and false otherwise. Think of the return value
        /// as "do I want to be alive?"
        /// </summary>
        public bool Update(PointF screenPos)
        {
            GameObject player = GameEngine.Game.GetPlayer();

            // While waiting, the enemy reports itself alive but does nothing else, not even damage
            // or contact checks.
            if (timerOffset > 0)
            {
                timerOffset--;
                //Face the player immediately when the object is created.  
                //It does not face the player while the object is waiting to activate.
                if (fpBehavior == FacePlayerBehavior.FaceWhenCreated)
                {
                    FacePlayer facePlayer = new FacePlayer();
                    facePlayer.DoAction(thisObject);
                }
                return true; //Not visible yet
            }
            else if (timerOffset == 0)
            {
                // Set to -1 so the wake-up block runs only once; the far actions become the first
                // queue.
                timerOffset = -1;
                //He's woken up!
                farEventResponse.CopyActions(ref actionQueue);
                currentState = BehaviorStates.Far;
                currentAction = actionQueue.Dequeue();
            }

            xDist = thisObject.Location.X - player.Location.X;
            yDist = thisObject.Location.Y - player.Location.Y;

            // FaceIfFar turns the enemy only while the player is outside a 200 by 150 box around
            // it.
            if (fpBehavior == FacePlayerBehavior.FaceIfFar)
            {
                if (Math.Abs(yDist) > 150 || Math.Abs(xDist) > 200)
                {
                    FacePlayer facePlayer = new FacePlayer();
                    facePlayer.DoAction(thisObject);
                }
            }
            else if (fpBehavior == FacePlayerBehavior.AlwaysFace && hitPoints > 0)
            {
                //Dying enemies shouldn't face the player
                FacePlayer facePlayer = new FacePlayer();
                facePlayer.DoAction(thisObject);
            }

            //Damage the enemy if the player attacked him
            if (thisObject.CurAnimHitType != AnimHitType.Ghost && thisObject.CurAnimHitType != AnimHitType.Invincible)
            {
                // Damage queued by projectiles waits until the hit delay has expired, then lands
                // all at once.
                if (damageToSuffer > 0 && hitPoints > 0 && hitDelay == 0)
                {
                    Damage(damageToSuffer, true);
                    damageToSuffer = 0;
                }

                //Allow the player to hit the enemy with his sword
                if (hitDelay == 0 && player.CurAnimHitType == AnimHitType.Sword)
                {
                    // HeadOnly enemies can be struck only on their shield/sword rectangle, not
                    // their whole body.
                    if (this.thisObject.CurAnimHitType == AnimHitType.HeadOnly)
                    {
                        RectangleF swordRectangle = player.GetShieldSwordRectangle();
                        if (swordRectangle.IntersectsWith(thisObject.GetShieldSwordRectangle()))
                        {
                            HandleHit(player);
                        }
                    }
                    else
                    {
                        RectangleF swordRectangle = player.GetShieldSwordRectangle();
                        if (swordRectangle.IntersectsWith(thisObject.GetCollisionRectangle()))
                        {
                            HandleHit(player);
                        }
                    }
                }
            }
            //Special case for crystal
            else if (this.thisObject.Type == ObjectType.Crystal && this.damageToSuffer >= 9999 && hitPoints > 0 && hitDelay == 0)
            {
                Damage(damageToSuffer, true);
                damageToSuffer = 0;
            }

            //Prevent repeated hits and injure the hero immediately if necessary
            if (thisObject.CurAnimHitType != AnimHitType.Ghost)
            {
                // The hit delay also blocks contact damage to the player, so a freshly hit enemy
                // can't hurt him until it expires.
                if (hitDelay > 0)
                    hitDelay--;
                else
                {
                    if (!this.thisObject.IsBlinking && hitPoints > 0)
                    {
                        RectangleF playerRectangle = player.GetCollisionRectangle();
                        if (playerRectangle.IntersectsWith(thisObject.GetCollisionRectangle()))
                        {
                            player.ObjectBehavior.HandleHit(thisObject);
                        }
                    }
                }
            }

            //Player stabbed enemy in the back!
            if (hitPoints > 0 && hitDelay == 0 && GameEngine.Game.GetPlayer().CurrentAnimation == AnimType.Attacking
                && !playerAttackEventResponse.IsEmpty && this.currentState == BehaviorStates.Near &&
                thisObject.X - player.X <= this.attackDistance / 2)
            {
                playerAttackEventResponse.CopyActions(ref actionQueue);
                currentState = BehaviorStates.PlayerAttacked;
                currentAction.Finish();
                currentAction = actionQueue.Dequeue();
            }

            if (thisObject.ObjClass == ObjectClass.Boss)
            {
                // Boss health as a percentage for display, e.g. 3 of 12 hitpoints gives 25.
                GameEngine.Game.BossHP = (int)((float)hitPoints / (float)maxHitpoints * 100);
            }

            // xDist is signed, so any enemy left of the player passes. Once it passes, the
            // distance becomes 9999 so the enemy never goes back to sleep.
            if (xDist <= awakenDistance)
            {
                awakenDistance = 9999;
                return HandleEvents(); //continue doing actions
            }
            return true;
        }

        private bool HandleEvents()
        {
            // With no current action, the proximity check picks a new queue first.
            if (currentAction == null)
                CheckProximity();

            //True means "We're done with this action, let's go onto the next one."
            if (currentAction.DoAction(thisObject))
            {
                // A dying enemy's current action is the 60-frame Wait set in Damage, so this
                // branch runs when that wait ends.
                if (hitPoints <= 0)
                {
                    currentAction.Finish();

                    if (thisObject.Type == ObjectType.FinalDragon)
                    {
                        // timerOffset guards against calling the final boss death handler twice.
                        // This returns true so the object stays in the map.
                        if (timerOffset <= 0)
                        {
                            timerOffset = 999;
                            GameEngine.Game.CurrentMap.HandleFinalBossDeath();
                            return true;
                        }
                    }
                    else if (thisObject.Type == ObjectType.MechaDragonX)
                    {
                        if (timerOffset <= 0)
                        {
                            timerOffset = 999;
                            GameEngine.Game.CurrentMap.HandleMechaXDeath(thisObject);
                            return false;
                        }
                    }
                    else if (thisObject.ObjClass == ObjectClass.Boss)
                    {
                        //Enemy exploding stars
                        Shoot[] stars = new Shoot[8];

                        int speed = 8;
                        stars[0] = new Shoot(ObjectType.BossDieStar, 0, 0, -1 * speed,
                            1, 1, false, false, SoundEffects.Nothing);
                        stars[1] = new Shoot(ObjectType.BossDieStar, 0, -1 * speed, -1 * speed,
                            1, 1, false, false, SoundEffects.Nothing);
                        stars[2] = new Shoot(ObjectType.BossDieStar, 0, -1 * speed, 0,
                            1, 1, false, false, SoundEffects.Nothing);
                        stars[3] = new Shoot(ObjectType.BossDieStar, 0, -1 * speed, speed,
                            1, 1, false, false, SoundEffects.Nothing);
                        stars[4] = new Shoot(ObjectType.BossDieStar, 0, 0, speed,
                            1, 1, false, false, SoundEffects.Nothing);
                        stars[5] = new Shoot(ObjectType.BossDieStar, 0, speed, 0,
                            1, 1, false, false, SoundEffects.Nothing);
                        stars[6] = new Shoot(ObjectType.BossDieStar, 0, speed, -1 * speed,
                            1, 1, false, false, SoundEffects.Nothing);
                        stars[7] = new Shoot(ObjectType.BossDieStar, 0, speed, speed,
                            1, 1, false, false, SoundEffects.Nothing);

                        foreach (Shoot s in stars)
                            s.DoAction(thisObject);

                        //Generate money depending on the boss type
                        String[] money = new String[1];
                        
                        if (thisObject.Type == ObjectType.MechaDragon)
                        {
                            money = new String[] { "GOLD|1|5", "GOLD|1|5", "GOLD|5|10" };
                        }
                        else if (thisObject.Type == ObjectType.MummyDragon )
                        {
                            money = new String[] { "GOLD|1|10", "GOLD|1|10", "GOLD|5|15" };
                        }
                        else if( thisObject.Type == ObjectType.ZombieDragon )
                        {
                            money = new String[] { "GOLD|1|20", "GOLD|2|10", "GOLD|10|30" };
                        }
                        else if (thisObject.Type == ObjectType.PirateDragon )
                        {
                            money = new String[] { "GOLD|10|20", "GOLD|5|15", "GOLD|10|30" };
                        }
                        else if (thisObject.Type == ObjectType.DaiymoDragon )
                        {
                            money = new String[] { "GOLD|20|50", "GOLD|10|30", "GOLD|20|40" };
                        }
                        else if (thisObject.Type == ObjectType.PolarDragon )
                        {
                            money = new String[] { "GOLD|50|100", "GOLD|40|60", "GOLD|20|40" };
                        }
                        else if (thisObject.Type == ObjectType.VampireDragon )
                        {
                            // VampireDragon reveals the door and is removed, with no spirit or
                            // money.
                            GameEngine.Game.CurrentMap.RevealDoor(false);
                            return false;
                        }
                        
                        //Spawn the spirit that will transform and replace the defeated enemy
                        GameObject spirit = ObjectFactory.CreateObjectOfType(ObjectType.TransformSpirit,
                                                ColorSwaps.Normal, Direction.Right, "", 0);
                        // The spirit and the money appear 48 pixels above the boss.
                        PointF moneyLoc = new PointF(thisObject.Location.X, thisObject.Location.Y - 48);
                        spirit.Location = moneyLoc;
                        spirit.Solid = false;
                        TransformSpiritBehavior spiritBehavior = (TransformSpiritBehavior)spirit.ObjectBehavior;
                        ObjectGenerator moneyGenerator = new ObjectGenerator(new PointF(moneyLoc.X - 16, moneyLoc.Y),
                            money, ColorSwaps.Red, false, 35); 
                        moneyGenerator.SetSpawnSpeeds(new Speed(0, 0, 0), new Speed(-6,1,4));
                        GameEngine.Game.CurrentMap.AddObject(spirit);
                        
                        // The spirit is given the money generator; the generator is created with
                        // its spawn speeds and then activated.
                        spiritBehavior.SetMoneyGenerator(moneyGenerator);
                        moneyGenerator.SetActivated(true);
                    }
                    else
                        DropItem();
                    return false;
                }
                // When the queue runs out, proximity is checked again to choose the next set of
                // actions.
                if (actionQueue.Count == 0)
                    CheckProximity();
                else
                {
                    currentAction.Finish();
                    currentAction = actionQueue.Dequeue();
                    currentAction.Reset();
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses between the near and far action sets from the player's distance and the
        /// activation type. It replaces the whole queue.
        /// </summary>
        private void CheckProximity()
        {
            bool activate = false;

            // Horizontally activated enemies already attacking stay Near without a new check,
            // and their near actions are queued again.
            if (currentState == BehaviorStates.Near
                && actType == ActivationTypes.ActivateIfHorizontallyClose && inRange)
            {
                //Enemy is already in attack mode, don't bother checking Y.
                activate = true;
            }
            else if (this.actType == ActivationTypes.AlwaysActivated)
            {
                activate = true;
            }
            else if (actType != ActivationTypes.ActivateIfHorizontallyClose &&
                Math.Abs(yDist) > 150)
            {
                activate = false;
            }
            else
            {
                switch (actType)
                {
                    case ActivationTypes.ActivateIfAbove:
                        activate = (yDist < 0 && Math.Abs(xDist) < attackDistance);
                        break;
                    case ActivationTypes.ActivateIfClose:
                    case ActivationTypes.ActivateIfHorizontallyClose:
                        activate = (Math.Abs(xDist) < attackDistance);
                        break;
                    case ActivationTypes.ActivateIfFacing:
                        // Facing activation needs the player ahead of the enemy and more than 16
                        // pixels away, e.g. facing left with xDist from 17 up to attackDistance.
                        if (thisObject.CurrentDirection == Direction.Left)
                            activate = (xDist > 16) && (xDist <= attackDistance);
                        else if( thisObject.CurrentDirection == Direction.Right)
                            activate = (xDist < -16) && ((-1 * xDist) <= attackDistance);
                        break;
                }
            }

            // Leaving the Hit state through a proximity check stops the hit animation.
            if (this.currentState == BehaviorStates.Hit)
            {
                //If interrupted during hit animation, stop the character
                thisObject.CurrentAnimation = AnimType.Stopped;
            }

            if (!activate)
            {
                inRange = false;
                //Not activated: behave in a passive manner
                farEventResponse.CopyActions(ref actionQueue);
                currentState = BehaviorStates.Far;
                currentAction = actionQueue.Dequeue();
            }
            else if (activate)
            {
                inRange = true;
                //Player is close, send in the attack
                nearEventResponse.CopyActions(ref actionQueue);
                currentState = BehaviorStates.Near;
                currentAction = actionQueue.Dequeue();
            }
        }

        /// <summary>
        /// The first drop whose running total is at least the roll is created. For totals 30 and
        /// 70, a roll of 50 gives the second drop and 71 or more gives none.
        /// </summary>
        private void DropItem()
        {
            int roll = 0;
            roll = Utility.RandomInt(1, 100); //The total chances are added up for each drop item, and the number needs to be between 1-100

            for (int n = 0; n < this.itemDrops.Count; n++)
            {
                if (roll <= this.itemDrops[n].Chance)
                {
                    this.itemDrops[n].CreateObject(thisObject.Location);
                    return;
                }
            }
        }

        public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
        {
            if (this.thisObject.StopsAtLedges)
            {
                Reverse reverse = new Reverse();
                reverse.DoAction(thisObject);
            }
        }

        public void HandleHit(GameObject colObject)
        {
            if (thisObject.CurAnimHitType == AnimHitType.Ghost ||
                thisObject.CurAnimHitType == AnimHitType.Invincible)
            {
                return; //Enemy can't be hit, so exit. Hit will not have any effect.
            }
            if (thisObject.IsBlinking) 
                return; //Don't allow enemy to be beaten while flashing
            int dmg = colObject.AttackDamage;
            // One roll in four adds a quarter, using integer division: 10 becomes 12, but 3 stays
            // 3.
            int roll = Utility.RandomInt(1, 4);
            if (roll == 4)
            {
                dmg += dmg / 4; //Critical hit!
            }
            Damage(dmg, true);
        }

        /// <summary>
        /// If immediate is false, the damage only accumulates and is applied on a later Update once
        /// the hit delay allows it.
        /// </summary>
        public void Damage(int amount, bool immediate)
        {
            if (!immediate)
            {
                damageToSuffer += amount;
                return;
            }

            //Just to make sure it doesn't get hit over and over
            hitDelay = 20;
            hitPoints -= amount;

            if (hitPoints <= 0)
            {
                if (thisObject.ObjClass == ObjectClass.Boss)
                {
                    //Stop boss music and allow boss to explode...ha ha ha, blam!
                    //MechaDragonX does not defeat like other bosses - it blinks as usual.
                    if (thisObject.Type != ObjectType.MechaDragonX)
                        GameEngine.Framework.SetMusicPaused(true);
                }
                else
                {
                    // Bosses don't blink when they die; ordinary enemies blink for 60 frames while
                    // dying.
                    thisObject.Blink(60); //Last a little bit
                }
                thisObject.XSpeed.SetSpeed(0);
                thisObject.YSpeed.SetSpeed(0);
                thisObject.CurrentAnimation = AnimType.Dying;
                GameEngine.Framework.PlaySound(dieSound);
                if (currentAction != null)
                    currentAction.Finish();
                // HandleEvents treats the end of this wait as the point to finish the death.
                currentAction = new Wait(60);
            }
            else
            {
                if (thisObject.ObjClass == ObjectClass.Boss)
                {
                    GameEngine.Game.CurrentMap.BossHitFlash();
                }
                thisObject.XSpeed.SetSpeed(0);
                thisObject.YSpeed.SetSpeed(0);

                thisObject.CurrentAnimation = AnimType.Hit;
                GameEngine.Framework.PlaySound(hitSound);

                // The hit actions replace the queue; the previous action is finished before the
                // first hit action starts.
                hitEventResponse.CopyActions(ref actionQueue);
                currentState = BehaviorStates.Hit;

                if (currentAction != null)
                    currentAction.Finish();
                currentAction = actionQueue.Dequeue();
            }
        }

        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
            bool handled = false;

            if (side == Direction.Up)
            {
                if (thisObject.CurrentAnimation == AnimType.Jump)
                {
                    thisObject.CurrentAnimation = AnimType.Stopped;
                }
            }

            // With ignoreHitFloor set, floor and ceiling contacts are ignored and walls trigger
            // the wall actions. Without it, side walls are ignored instead.
            if( !this.ignoreHitFloor )
            { 
                if (side == Direction.Left || side == Direction.Right)
                    handled = true;
            }
            if (this.ignoreHitFloor)
            {
                if (side == Direction.Up || side == Direction.Down)
                    handled = true;
            }

            if (!handled && !hitWallEventResponse.IsEmpty)
            {
                // The wall response fires only from Near or Far, and only when the enemy's target
                // speed points into the surface it touched.
                if (this.currentState == BehaviorStates.Near ||
                    this.currentState == BehaviorStates.Far)
                {
                    //Avoid activating because you're hitting a wall while running away
                    switch (side)
                    {
                        case Direction.Up:
                            if (thisObject.YSpeed.TargetSpeed <= 0)
                                return;
                            break;
                        case Direction.Down:
                            if (thisObject.YSpeed.TargetSpeed >= 0)
                                return;
                            break;
                        case Direction.Left:
                            if (thisObject.XSpeed.TargetSpeed <= 0)
                                return;
                            break;
                        case Direction.Right:
                            if (thisObject.XSpeed.TargetSpeed >= 0)
                                return;
                            break;
                    }
                    currentState = BehaviorStates.HitWall;
                    hitWallEventResponse.CopyActions(ref actionQueue);
                    currentAction.Finish();
                    currentAction = actionQueue.Dequeue();
                    // Runs the new action in the same frame as the collision.
                    HandleEvents();
                }
            }
        }
    }
}
