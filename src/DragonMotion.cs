/*
 * Drives the boss dragons, one GameAction per boss, whose DoAction runs once per update against
 * the boss object and returns whether the action is finished. Most DoAction methods always return
 * false; only the flee and Mecha pacing actions return true. Each class keeps an integer state or
 * phase, switches on it each call, and moves between states using CountDown timers and helper
 * actions such as Shoot, Move, SetSpeed and FacePlayer. Some bosses own extra GameObjects (a sword
 * hitbox, sparks, a spirit) that are added to the current map on the first DoAction call. Several
 * classes reach their first state only through Reset, which sets the state to -1 or 0.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.DirectInput;

namespace DragonTrap
{
	/// <summary>
	/// Cycles through four phases: drift left, stop and fire a burst of smoke, run to the right
	/// edge, then climb before starting over.
	/// </summary>
	class MummyDragonMotion : GameAction
	{
		public MummyDragonMotion ()
		{
			// Ten Shoot actions with randomized speed settings are built up front and used in
			// rotation, so consecutive smoke shots differ; curAct walks 0 to 9 and wraps.
			shootActs = new Shoot[10];
			
			for (int i = 0; i < 10; i++)
			{
				shootActs[i] = new Shoot (ObjectType.MummySmoke, ObjectFactory.GetEnemyBulletDamage(4,0), 
					Utility.RandomInt(1,2) + 0.5f, Utility.RandomInt(2, 3), 1, 1, false,true,SoundEffects.LizardFire);
			}
		}

		public override bool DoAction (GameObject o)
		{
			bool changeMode = false;
			float playerX = GameEngine.Game.GetPlayer().X;

			timer.Update ();

			switch (phase)
			{
			case 0:
				o.XSpeed.Acceleration = 1;
				o.XSpeed.TargetSpeed = -speed; //swinging left
				o.CurrentDirection = Direction.Left;

				// Stop rules: with the player right of 80, the boss stops once it is left of 90;
				// with the player left of 80 or right of 240, it stops as soon as it is left of
				// 180. Example: with the player at 50, a boss at 179 stops; with the player at 150
				// it drifts on to below 90.
				if (playerX > 80 && o.X < 90) //window
					changeMode = true;

				if (playerX < 80 || playerX > 240) //sweet spot
				{
					if (o.X < 180) // dead center
						changeMode = true;
				}

				//Stop and shoot
				if (changeMode)
				{
					phase = 1;
					shotsLeft = 15;
					new FacePlayer().DoAction(o);
				}
				
				break;
			case 1: //shooting
				o.XSpeed.TargetSpeed = 0;
				o.XSpeed.Acceleration = 0.1f;

				// Firing waits until the 0.1 deceleration has brought horizontal speed to exactly
				// 0; while it is still sliding with shots left, nothing happens.
				if (o.XSpeed.CurrentSpeed == 0 && shotsLeft > 0)
				{
					if (timer.Timer == 0)
					{
						if (shootActs[curAct].DoAction(o))
						{
							curAct++;
							if (curAct > 9)
								curAct = 0;

							// After a completed shot the timer is reloaded to its full count,
							// which spaces the shots, and the next Shoot in the ring is reset
							// before use.
							timer.Timer = timer.Max;
							shootActs[curAct].Reset();
						}

						// This drops on every frame the timer reads zero, including frames where
						// the current Shoot has not yet reported done, so 15 is an upper bound on
						// the shots in one burst.
						shotsLeft--;
					}
				}
				else if (shotsLeft == 0)
				{
					phase = 2;
				}
				break;
			
			case 2: //Move to right
				o.CurrentDirection = Direction.Right;
				o.CurrentAnimation = AnimType.Stopped2;
				o.XSpeed.TargetSpeed = speed;
				o.XSpeed.Acceleration = 1;

				// Stopping at the right edge records Y in yPos, the reference for how high the
				// following climb goes.
				if (o.X > GameEngine.ScreenWidth - 30)
				{
					o.XSpeed.SetSpeed(0);
					phase = 3;
					yPos = o.Y;
				}
				break;

			case 3://Climb to top
				o.CurrentDirection = Direction.Left;

				// Branch order matters: the 150 test runs before the yPos-30 test, so each visit
				// climbs 30 higher than the last until it passes 150, then dives to the bottom.
				// Example: starting at Y 200 it stops below 170; the next climb from about 170
				// crosses 150 before 140 and turns into a dive.
				if (!descending && o.Y < 150) //climb with no hover
				{
					descending = true;
					o.YSpeed.Acceleration = 1;
					o.YSpeed.TargetSpeed = vSpeed;
				}
				else if (!descending && o.Y < yPos - 30) //hover higher and higher
				{
					o.YSpeed.SetSpeed(0);
					phase = 0;
				}
				else if (o.Y > GameEngine.ScreenHeight - 18 && descending) //hit bottom. hover higher
				{
					// Only reaching the bottom clears descending; during a dive the earlier
					// branches all need !descending, so the phase stays 3 until then.
					descending = false;
					o.YSpeed.SetSpeed(0);
					phase = 0;
				}
				else if (!descending) //climb with no hover
				{
					o.YSpeed.Acceleration = 1;
					o.YSpeed.TargetSpeed = -vSpeed;
				}
	
				break;
			}
			return false;
		}


		public override void Reset ()
		{
			// Only the base reset runs; phase, shot index, shot count and climb flags keep their
			// values.
			base.Reset ();
		}

		//state 1
		private CountDown timer = new CountDown (4, false);
		private Shoot[] shootActs;


		private int curAct;
		private int speed = 3;
		private int shotsLeft;

		//state 2
		private int vSpeed = 4;
		private int phase;
		private float yPos;
		private bool descending;


	}

	/// <summary>
	/// Loops: sink to the floor, patrol side to side for a random time, rise, pause, fire eight
	/// timed groups of breath, then sink again.
	/// </summary>
	class ZombieDragonMotion : GameAction
	{
		public ZombieDragonMotion ()
		{
			lowPos = 272;
			hiPos = 224;
			hSpeed = 3;

			shoot = new Shoot(ObjectType.ZombieBreath, ObjectFactory.GetEnemyBulletDamage(8,0), 3.5f, -5, 1,1, true, false,
				SoundEffects.LizardFire);

		}

		public override bool DoAction (GameObject o)
		{
			switch(state)
			{
			case 0: //Reset to bottom
				o.CurrentAnimation = AnimType.Stopped2;
				o.XSpeed.SetSpeed(0);
				o.YSpeed.SetSpeed(4);

				// Y is snapped to lowPos, so any overshoot from the speed-4 drop does not carry
				// into the patrol.
				if (o.Y >= lowPos) //arrived at bottom
				{
					o.Y = lowPos;
					state = 1;
					o.YSpeed.SetSpeed(0);

					new FacePlayer().DoAction(o);
					new Move(hSpeed, 0).DoAction(o);

					// timer is first created here, so the states that read it are reached only
					// after state 0 has run.
					timer = new CountDown(Utility.RandomInt(180,400),false);
				}

				break;
			
			case 1: //move left to right
				o.CurrentAnimation = AnimType.Stopped2;

				// The sign test on TargetSpeed limits each turn to when the boss is still heading
				// toward that edge, 16 pixels in from either side.
				if (o.X < 16 && o.XSpeed.TargetSpeed < 0)
				{
					o.CurrentDirection = Direction.Right;
					o.XSpeed.SetSpeed(hSpeed);
				}
				else if (o.X > GameEngine.ScreenWidth - 16 && o.XSpeed.TargetSpeed > 0)
				{
					o.CurrentDirection = Direction.Left;
					o.XSpeed.SetSpeed(-hSpeed);
				}

				if (timer.Update())
				{
					new FacePlayer().DoAction(o);
					state = 2;
				}

				break;

			case 2: //Rise
				o.CurrentAnimation = AnimType.Stopped2;
				o.XSpeed.SetSpeed(0);
				o.YSpeed.SetSpeed(-2);

				if (o.Y <= hiPos) //arrived at top
				{
					o.Y = hiPos;
					state = 3;
					o.YSpeed.SetSpeed(0);
					
					timer = new CountDown(60,false);
				}

				break;

			case 3: //Top
				// Y is re-pinned to hiPos on every frame of states 3 and 4, which holds the firing
				// height.
				o.Y = hiPos;
				o.CurrentAnimation = AnimType.Stopped;
				o.XSpeed.SetSpeed(0);
				o.YSpeed.SetSpeed(0);

				if (timer.Update())
				{
					shoot.Reset();
					state = 4;
					// One firing spell is eight groups, each lasting a 30-count of timer;
					// shotTimer sets the gap between breaths within a group.
					shotGroups = 8;
					timer = new CountDown(30, false);
				}

				break;

			case 4: //Shoot random
				o.Y = hiPos;
				new Move(0.2f,0).DoAction(o);
				o.CurrentAnimation = AnimType.Attacking;

				// shotTimer runs apart from the group timer; each expiry attempts a breath, and
				// only a Shoot that reports done is reset and the gap reloaded.
				if(shotTimer.Update())
				{
					if (shoot.DoAction(o))
					{
						shoot.Reset();
						shotTimer.Timer = shotTimer.Max;
					}
				}

				if (timer.Update())
				{
					shotGroups--;

					if (shotGroups == 0)
						state = 0;
					else
					{
						// Each new group picks a fresh gap of 3 to 6 for shotTimer, so the firing
						// rhythm changes from group to group.
						shotTimer.Max = Utility.RandomInt(3,6);
						timer.Timer = timer.Max;
					}
				}

				break;

			}
			return false;
		}


		public override void Reset ()
		{
			state = 0;
		}

		private CountDown timer;
		private int state;
		private int lowPos;
		private int hiPos;
		private int hSpeed;
		private Shoot shoot;
		private int shotGroups;
		private CountDown shotTimer = new CountDown(5,true);

		
	}

	/// <summary>
	/// Waits, then rises while throwing hooks, drops back to the ground, and keeps choosing between
	/// another attack and a hop.
	/// </summary>
	class PirateDragonMotion : GameAction
	{

		public PirateDragonMotion ()
		{
			//Hook setup
			shootAct = new Shoot(ObjectType.PirateHook, ObjectFactory.GetEnemyBulletDamage(6,1),
				0,				-3,					0.5f,		  5,			false); 
		}

		public override bool DoAction (GameObject o)
		{
			// From state 3 on, each expiry of animationTimer re-rolls the idle pose; two of the
			// three roll values pick Stopped2. Setting animationTimer to 1 when leaving state 2
			// makes the first roll come almost at once.
			if (state > 2 && animationTimer.Update())
			{
				int roll = Utility.RandomInt(1,3);
				if (roll == 1)
					o.CurrentAnimation = AnimType.Stopped;
				if (roll == 2)
					o.CurrentAnimation = AnimType.Stopped2;
				if (roll == 3)
					o.CurrentAnimation = AnimType.Stopped2;

				animationTimer.Timer = Utility.RandomInt(60,180);
			}


			switch (state)
			{
				case 0: //Waiting
					if (timer.Update())
					{
						state = 1;
						new FacePlayer().DoAction(o);
					}
					break;
				case 1: //Set up 
					o.CurrentAnimation = AnimType.Attacking;
					// This 40-count is how long state 2 keeps rising and throwing.
					timer.Timer = 40;
					state = 2;
					break;
				case 2: //Firing
					o.YSpeed.SetSpeed(-2);

					// Each completed throw plays the sound and resets the Shoot, so hooks repeat
					// for as long as state 2 lasts.
					if (shootAct.DoAction(o))
					{
						GameEngine.Framework.PlaySound(SoundEffects.LizardFire);
						shootAct.Reset();
					}

					if (timer.Update())
					{
						animationTimer.Timer = 1;
						state = 3;
					}
					break;
				case 3: //Descend
					o.YSpeed.TargetSpeed = 3;
					o.YSpeed.Acceleration = 0.3f;

					if (o.IsOnGround)
					{
						state = 4;

						timer.Timer = Utility.RandomInt(10,20);
						// Max is copied from the random pick, so a later reload of this timer
						// reuses the same 10 to 20 count.
						timer.Max = timer.Timer;
					}
					break;
				case 4: //Make a choice
					o.XSpeed.SetSpeed(0);
					o.YSpeed.SetSpeed(0);
					
					//	Player in air and within 50 pixels speed up time before decision
					GameObject player = GameEngine.Game.GetPlayer();
					// An airborne player within 50 pixels takes 5 off the count each frame, on top
					// of the normal Update and clamped at 0. A count of 20 then runs out in a few
					// frames instead of about twenty.
					if (!player.IsOnGround && Math.Abs(o.X-GameEngine.Game.GetPlayer().X) < 50)
					{
						timer.Timer-=5;
						if (timer.Timer < 0)
							timer.Timer = 0;
					}

					if (timer.Update())
					{
						//Choose
						if (Utility.RandomInt(1,3) == 1)
						{
							state = 1;
							facePlayer.DoAction(o);
						}
						else
						{
							timer.Timer = 60;
							state = 5;
							new Move(1,0).DoAction(o);
							// Hop: a horizontal Move plus an upward kick of 4; state 5 then
							// accelerates back down toward a speed of 3.
							o.YSpeed.SetSpeed(-4);
						}
					}

					break;
				case 5: //Falling
					o.YSpeed.TargetSpeed = 3;
					o.YSpeed.Acceleration = 0.1f;

					// The speed test keeps the take-off frame, when the dragon is still on the
					// ground and moving up, from counting as a landing.
					if (o.YSpeed.CurrentSpeed >= 0 && o.IsOnGround)
					{
						state = 4;

						timer.Timer = Utility.RandomInt(10,40);
						o.XSpeed.SetSpeed(0);
						facePlayer.DoAction(o);
						
					}
					break;
			}
			return false;
		}
        
		public override void Reset ()
		{
			state = 0;
			// Reset restarts from waiting with a 10-count, shorter than the 30 the field starts
			// with.
			timer = new CountDown(10,false);
		}

		//States
		private int state;
		private Shoot shootAct;
		private CountDown timer = new CountDown(30,false);
		private CountDown animationTimer = new CountDown (60, false);
		private FacePlayer facePlayer = new FacePlayer ();
	}

	/// <summary>
	/// Walks left toward the player carrying an invisible sword hitbox, swings when close, backs
	/// off, then plants the sword and fires a fan of five orbs.
	/// </summary>
	class DaiymoDragonMotion : GameAction
	{

		public DaiymoDragonMotion ()
		{
			// The constructor starts in walking; Reset sets -1 instead, which picks swing or walk
			// from the player's distance.
			state = 1;

			//make blank sword
			sword = new GameObject (new GameTexture ("debug.bmp", new Size(16,16), TextureDisposePolicy.DisposeOnTileChange), ObjectType.DaiymoSword);
			sword.DefineAnimation (AnimType.Stopped, new Animation (new Point(0,0), new Size()));
			sword.GetAnimation (AnimType.Stopped).HitboxSize = new SizeF (16, 48);
			sword.GetAnimation (AnimType.Stopped).SecondaryCollisionRectangle = new RectangleF (-8,-64,16,16);
			sword.AttackDamage = ObjectFactory.GetEnemyDamage (7, 2);
			sword.SetBehavior (new BlankBehavior());
			sword.Visible = false;

			//spark
			swordSpark = new GameObject (new GameTexture ("lightning.bmp", new Size(16,16), TextureDisposePolicy.DisposeOnTileChange), ObjectType.SwordSpark);
			swordSpark.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, new Size(16,16), 
				new int[] {0,2,1,2}, 2, false));
			swordSpark.GetAnimation (AnimType.Stopped).HitboxSize = new SizeF(16,16);
			swordSpark.SetBehavior (new BlankBehavior());
			swordSpark.Visible = false;

			bulletMotion = new Move[5];

			// The five entries step both Speed settings up by even amounts, so each orb of one
			// volley follows its own path.
			bulletMotion[0] = new Move (
				new Speed (-1,0.1f,-0.2f), 
				new Speed (-1,0.4f,4f));

			bulletMotion[1] = new Move (
				new Speed (-1.5f,0.1f,-0.4f), 
				new Speed (-2,0.4f,4f));

			bulletMotion[2] = new Move (
				new Speed (-2,0.1f,-0.6f), 
				new Speed (-3,0.4f,4f));

			bulletMotion[3] = new Move (
				new Speed (-2.5f,0.1f,-0.8f), 
				new Speed (-4,0.4f,4f));

			bulletMotion[4] = new Move (
				new Speed (-3,0.1f,-1f), 
				new Speed (-5,0.4f,4f));
		}

		public override bool DoAction (GameObject o)
		{
			// The sword and spark are added to the map only on the first DoAction; added stays
			// true after that.
			if (!added)
			{
				GameEngine.Game.CurrentMap.AddObject(sword);
				GameEngine.Game.CurrentMap.AddObject(swordSpark);
				added = true;
			}

			// The spark is hidden every frame and only state 0 shows it again, so it appears only
			// while the sword is planted and has not fired.
			swordSpark.Visible = false;
			
			//Check for player sword hit
			GameObject player = GameEngine.Game.GetPlayer();
			// Contact is checked every frame in every state, so the sword hurts the player
			// whenever the hitbox for the current state overlaps them.
			if (player.GetCollisionRectangle().IntersectsWith(sword.GetCollisionRectangle()))
				player.ObjectBehavior.HandleHit(sword);

			switch (state)
			{
				case -1:
					wasHit = true;
					// The check uses o.X - player.X and is not absolute, so it assumes the player is to
					// the left of the boss.
					if (o.X - player.X < 90)
						SetState(o,2);
					else
						SetState(o,1);
				break;
				case 0: //stop and fire
					// Planted pose: the sword sits 40 above the boss, and the spark sits 8 above
					// the sword's projectile spawn point.
					sword.X = o.X;
					sword.Y = o.Y - 40;

					PointF firePos = sword.GetProjectileSpawnLocation (new SizeF(16,16));
					swordSpark.Location = new PointF (firePos.X, firePos.Y - 8);
					swordSpark.Visible = !fired;

					// Two timer expiries happen here: the first, after the 40 set by SetState,
					// fires the volley and reloads 40; the second returns to walking.
					if (timer.Update())
					{
						if (!fired)
						{
							fired = true;
							GameEngine.Framework.PlaySound(SoundEffects.LizardFire);
							DoShoot (o);
							timer.Timer = 40;
						}
						else
						{
							SetState(o, 1);
						}
					}

					break;

				case 1: //walk to player
					sword.X = o.X - 16;
					sword.Y = o.Y - 40;

					// This is the same one-sided distance test as state -1, with a 50 threshold.
					if (o.X - player.X < 50)
						SetState(o,2);

					// wasHit is cleared every frame here and when a swing ends. It stays true only
					// for a swing that starts straight from state -1.
					wasHit = false;
					break;

				case 2: //swing sword
					sword.X = o.X - 16;
					sword.Y = o.Y;

					o.CurrentAnimation = AnimType.Attacking;

					if(timer.Update())
					{
						// A swing started straight from state -1 goes back to walking; every other
						// swing is followed by the back-off wait.
						if (wasHit)
							SetState(o, 1);
						else
							SetState(o, 3);
						wasHit = false;
					}
					break;

				case 3: //wait
					sword.X = o.X - 16;
					sword.Y = o.Y - 40;

					// The wait ends on its random timer or once the boss has backed past X 250,
					// whichever comes first.
					if (timer.Update() || o.X > 250)
						SetState(o,0);
					break;
			}

			return false;
		}

		/// <summary>
		/// Each transition made through here sets that state's speed, timer and animation on entry,
		/// then resizes the sword hitbox; DoAction's cases only watch for exit conditions.
		/// </summary>
		private void SetState (GameObject o, int newState)
		{
			state = newState;

			switch (state)
			{
				case 0: //Attack

					// The Move actions are reused for every volley, so they are reset before
					// DoShoot applies them to new orbs.
					foreach(Move m in bulletMotion)
						m.Reset();

					swordSpark.Visible = true;

					fired = false;
					o.XSpeed.SetSpeed(0);

					timer.Timer = 40;
					timer.Max = 40;
					o.CurrentAnimation = AnimType.Stopped;
					break;

				case 1: //Move
					o.XSpeed.SetSpeed(-walkSpeed);
					o.CurrentAnimation = AnimType.Stopped2;
					break;

				case 2: //Swing
					timer.Max = 12;
					timer.Timer = 12;

					GameEngine.Framework.PlaySound(SoundEffects.DaiymoSword);

					// The swing brakes toward 0 with 0.2 acceleration rather than stopping dead,
					// so the boss slides during the 12-count swing.
					o.XSpeed.TargetSpeed = 0;
					o.XSpeed.Acceleration = 0.2f;
					break;

				case 3: //Wait
					o.XSpeed.SetSpeed(walkSpeed);
					o.CurrentAnimation = AnimType.Stopped2;
					timer.Max = Utility.RandomInt(60,180);
					timer.Timer = timer.Max;
					break;
			}

			SetSwordSize();
		}

		public override void Reset ()
		{
			// The sword and spark stay in the map, because added is not cleared.
			state = -1;
			swordSpark.Visible = false;
		}
        
		public override void Finish()
		{
			swordSpark.Visible = false;
		}

		private void SetSwordSize()
		{
			switch (state)
			{
				case 0:
					sword.GetAnimation (AnimType.Stopped).HitboxSize = new SizeF (16, 48);
					break;
				case 1:
					sword.GetAnimation (AnimType.Stopped).HitboxSize = new SizeF (40, 16);
					break;
				case 2:
					sword.GetAnimation (AnimType.Stopped).HitboxSize = new SizeF (32, 48);
					break;
				case 3:
					sword.GetAnimation (AnimType.Stopped).HitboxSize = new SizeF (40, 16);
					break;
			}
		}

		/// <summary>
		/// Creates one Orb per Move, each starting at the sword's spawn point; each orb is added to
		/// the map before its Move sets its motion.
		/// </summary>
		private void DoShoot (GameObject o)
		{
			//make a new one for each
			GameObject orb;

			//orb
			foreach(Move m in bulletMotion)
			{
				orb = ObjectFactory.CreateObjectOfType(ObjectType.Orb);
				orb.AttackDamage = ObjectFactory.GetEnemyBulletDamage(7,2);
				orb.Location = sword.GetProjectileSpawnLocation (new SizeF(16,16));
				GameEngine.Game.CurrentMap.AddObject(orb);
				m.DoAction(orb);
			}

		}

		private GameObject sword;
		private GameObject swordSpark;
		private bool added;

		//Firing
		private Move[] bulletMotion;
		private bool fired;

		//State
		private int state;
		private CountDown timer = new CountDown (30, false);

		private bool wasHit;

		//Walking
		private float walkSpeed = 1.0f;
	}

	/// <summary>
	/// Two loops run each frame: a burst-firing cycle from a spark point above the head, and a
	/// movement state machine that alternates horizontal and vertical legs.
	/// </summary>
	class VampireDragonMotion : GameAction
	{

		

		public VampireDragonMotion ()
		{
			//Shot point
			shotPoint = new GameObject (new GameTexture ("lightning.bmp", new Size(16,16), TextureDisposePolicy.DisposeOnTileChange), ObjectType.SwordSpark);
			shotPoint.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, new Size(16,16), 
				new int[] {0,2,1,2}, 4, false));
			shotPoint.GetAnimation (AnimType.Stopped).HitboxSize = new SizeF(16,16);
			shotPoint.SetBehavior (new BlankBehavior());
			shotPoint.Visible = false;


		}

		public override bool DoAction (GameObject o)
		{
			if (!added)
			{
				GameEngine.Game.CurrentMap.AddObject (shotPoint);
				added = true;
			}

			// The spark point follows the boss 18 above it and copies its direction, so shots
			// start there and face the same way.
			shotPoint.Location = new PointF (o.X, o.Y - 18);
			shotPoint.CurrentDirection = o.CurrentDirection;

			if (shooting)
			{
				// A Shoot counts as finished on the first frame it returns false. A 2 to 10 gap
				// then comes before the next shot, and the burst's last shot sets a 60 to 180 rest
				// and the idle pose instead.
				if (!shootAct.DoAction(shotPoint))
				{
					shooting = false;
					
					shotDelay.Timer = Utility.RandomInt(2,10);
					shotsLeft--;

					if (shotsLeft == 0)
					{
						o.CurrentAnimation = AnimType.Stopped;
						shotDelay.Timer = Utility.RandomInt(60,180);
					}
				}
			}
			else if (shotsLeft > 0)
			{
				if (shotDelay.Update())
				{
					// A new Shoot is built for each shot so that each one gets its own random
					// speed of 4 to 6.
					shootAct = new Shoot(ObjectType.VampireFire, ObjectFactory.GetEnemyBulletDamage(8,3),
						Utility.RandomInt(4,6), 0, 1,1, false, false, SoundEffects.LizardFire);
					
					shooting = true;

				}
				
			}
			else
			{
				if (shotDelay.Update())
				{
					// A new burst of 1 to 4 shots begins; the delay of 1 lets its first shot start
					// almost at once.
					shotsLeft = Utility.RandomInt(1,4);
					shotDelay.Timer = 1;
					o.CurrentAnimation = AnimType.Attacking;
				}
			}


			switch(state)
			{
				// -1 comes only from Reset: a boss already moving sideways continues as a
				// horizontal leg, otherwise it starts a vertical one.
				case -1:

					if (o.XSpeed.CurrentSpeed != 0)
						state = 2;
					else
						state = 1;

					break;

				case 0:

					// State 0 is the low horizontal leg. At either turn point (60 and 290) a roll
					// below 2 keeps it patrolling; any other roll stops it and sends it upward
					// into state 1.
					if (o.X < 60 && o.CurrentDirection == Direction.Left)
					{
						o.CurrentDirection = Direction.Right;

						if (Utility.RandomInt(1,3) < 2)
							o.XSpeed.SetSpeed (speed);
						else
						{
							o.XSpeed.SetSpeed (0);
							o.YSpeed.SetSpeed (-speed);
							state = 1;
						}

					}
					
					if (o.X > 290 && o.CurrentDirection == Direction.Right)
					{
						o.CurrentDirection = Direction.Left;

						if (Utility.RandomInt(1,3) < 2)
							o.XSpeed.SetSpeed (-speed);
						else
						{
							o.XSpeed.SetSpeed (0);
							o.YSpeed.SetSpeed (-speed);
							state = 1;
						}
					}

					break;
                
				case 1:

					// The test above 100 has no direction check, so the choice is re-rolled every
					// frame the boss stays there. Heads starts a high horizontal leg (state 2),
					// going right if left of 150 and left otherwise; tails turns it downward.
					if (o.Y < 100)
					{
						if (Utility.RandomInt(1,2) == 1)
						{
							if (o.X < 150)
							{
								state = 2;
								o.CurrentDirection = Direction.Right;
								o.XSpeed.SetSpeed (speed);
								o.YSpeed.SetSpeed (0);
							}
							else
							{
								state = 2;
								o.CurrentDirection = Direction.Left;
								o.XSpeed.SetSpeed (-speed);
								o.YSpeed.SetSpeed (0);
							}
						}
						else
						{
							o.YSpeed.SetSpeed (speed);
						}
					}
					else if (o.Y > 220 && o.YSpeed.CurrentSpeed > 0)
					{
						if (Utility.RandomInt(1,2) == 1)
						{
							if (o.X < 150)
							{
								state = 0;
								o.CurrentDirection = Direction.Right;
								o.XSpeed.SetSpeed (speed);
								o.YSpeed.SetSpeed (0);
							}
							else
							{
								state = 0;
								o.CurrentDirection = Direction.Left;
								o.XSpeed.SetSpeed (-speed);
								o.YSpeed.SetSpeed (0);
							}
						}
						else
						{
							o.YSpeed.SetSpeed (-speed);
						}
					}

					break;

				case 2:

					// State 2 mirrors state 0 but, coming from the top, turns downward when it
					// switches to vertical.
					if (o.X < 60 && o.CurrentDirection == Direction.Left)
					{
						o.CurrentDirection = Direction.Right;

						if (Utility.RandomInt(1,3) < 2)
							o.XSpeed.SetSpeed (speed);
						else
						{
							o.XSpeed.SetSpeed (0);
							o.YSpeed.SetSpeed (speed);
							state = 1;
						}

					}
					
					if (o.X > 290 && o.CurrentDirection == Direction.Right)
					{
						o.CurrentDirection = Direction.Left;

						if (Utility.RandomInt(1,3) < 2)
							o.XSpeed.SetSpeed (-speed);
						else
						{
							o.XSpeed.SetSpeed (0);
							o.YSpeed.SetSpeed (speed);
							state = 1;
						}
					}
					break;
			}

			return false;
		}


		public override void Reset ()
		{
			state = -1;
		}

		//shot point
		private GameObject shotPoint;
		private bool added;

		//State
		private int state;

		//action
		private Shoot shootAct;
		private int shotsLeft;
		private bool shooting;
		private float speed = 2.5f;
		private CountDown shotDelay = new CountDown(60,false);
	}

	/// <summary>
	/// Sends the boss off one screen edge and brings it back in from the opposite side; DoAction
	/// returns true on the frame the re-entry is set up.
	/// </summary>
	class VampireDragonFlee : GameAction
	{

		public VampireDragonFlee ()
		{
		}

		public override bool DoAction (GameObject o)
		{
			if (!started)
			{
				started = true;

				// One roll value in three sends it upward; otherwise it is given a horizontal Move
				// and then Reverse.
				if (Utility.RandomInt(1,3) == 3) //from bottom
				{
					o.XSpeed.SetSpeed (0);
					o.YSpeed.SetSpeed (-speed);
				}
				else //from right
				{
					o.XSpeed.SetSpeed (0);
					o.YSpeed.SetSpeed (0);
					new Move (speed, 0).DoAction(o);
					new Reverse().DoAction(o);
				}
			}

			o.CurrentAnimation = AnimType.Stopped;

			int randomPos = 0;

			if (o.Y < -100) //gone off top
			{
				randomPos = Utility.RandomInt(80,270);
				// Re-entry points sit on the opposite thresholds: below the screen at Y 340, X 400
				// on the right, X -100 on the left. The strict comparisons keep X 400 and X -100
				// from triggering the edge branches again.
				o.RepositionObject (new PointF (randomPos, 340));
				o.XSpeed.SetSpeed (0);
				o.YSpeed.SetSpeed (-speed);
				new FacePlayer().DoAction(o);
				return true;
			}
			
			if (o.X < -100) //gone off left
			{
				randomPos = Utility.RandomInt(140,200);
				o.CurrentDirection = Direction.Left;
				o.XSpeed.SetSpeed (-speed);
				o.RepositionObject (new PointF (400, randomPos));
				return true;
			}

			if (o.X > 400) //gone off right
			{
				randomPos = Utility.RandomInt(140,200);
				o.CurrentDirection = Direction.Right;
				o.XSpeed.SetSpeed (speed);
				o.RepositionObject (new PointF (-100, o.Y));
				return true;
			}
				return false;
		}


		public override void Reset ()
		{
			started = false;
		}

		private bool started;
		private float speed = 2.5f;
	}

	/// <summary>
	/// Paces sideways for a random 60 to 180 calls, re-choosing direction on a timer and whenever
	/// it leaves the 50 to 550 band, and returns true when the time is up.
	/// </summary>
	class MechaDragonXMotion : GameAction
	{

		public MechaDragonXMotion ()
		{
		}
        
		public override bool DoAction (GameObject o)
		{
			//Track bounds hits
			if (duration == -1)
				duration = Utility.RandomInt(60,180);

			// Crossing a bound sets movingLeft and zeroes the timer, so the direction choice below
			// is made without waiting out the current count. Past 50 that choice sends it right;
			// past 550 it sends it left.
			if (o.Location.X < leftBound)
			{
				movingLeft = true;
				timer.Timer = 0;
			}
			else if (o.Location.X > rightBound)
			{
				movingLeft = false;
				timer.Timer = 0;
			}

			//Set speed choice
			if (timer.Update())
			{

				// Left of 300 it turns right only when movingLeft is set; right of 300 it always
				// heads left. At exactly 300 neither branch runs and the speed stays as it was.
				if (movingLeft && o.X < midBound)
				{
					movingLeft = !movingLeft;
					moveRightAct.DoAction(o);
				}
				else if (o.X > midBound)
				{
					movingLeft = true;
					moveLeftAct.DoAction(o);
				}

				// Max is re-rolled to 30 to 180 at every decision.
				timer.Max = Utility.RandomInt(30,180);
			}

			//do target check here so it will move in at least for one frame
			duration--;
			// duration is rolled on the first call after Reset and counted down once per call;
			// with a roll of 60, the 60th call returns true.
			return duration == 0;
		}


		public override void Reset()
		{
			// -1 tells the next DoAction to roll a new duration; the zeroed timer makes that first
			// call pick a direction.
			duration = -1;
			timer.Timer = 0;
			timer.Max = Utility.RandomInt(60,240);
		}

		private int leftBound = 50;
		private int rightBound = 550;
		private int midBound = 300;

		private SetSpeed moveLeftAct = new SetSpeed(-2,0.5f,true);
		private SetSpeed moveRightAct = new SetSpeed(2,0.5f,true);

		private CountDown timer = new CountDown (10,true);
		private bool movingLeft = true;
		private int duration = -1;

	}


    /// <summary>
    /// Hovers and tracks the player sideways. After 2 to 5 timer periods it throws one exploding
    /// fireball from range, or a three-stream breath up close. It takes damage only through a
    /// separate spirit object.
    /// </summary>
    class FinalDragonMotion : GameAction
    {

        public FinalDragonMotion()
        {
            hoverAct = new Hover(new Speed(0, 0, 0), new Speed(1.5f, 0.5f, -1.5f), 0);

            //setup fire
            shoot = new Shoot(ObjectType.ExplodingFireball, ObjectFactory.GetEnemyBulletDamage(12, 2),
                4, 4, 0, 1, false);

            //setup breath
            fireBreath = new MultiAction(new Shoot(ObjectType.MechaFireball, ObjectFactory.GetEnemyBulletDamage(10, 2),
                2, 6, 1, 1, false, true, SoundEffects.LizardFire), 10, 3);

            // Only the first breath plays LizardFire; the other two use SoundEffects.Nothing, so a
            // three-stream breath makes one sound.
            fireBreath2 = new MultiAction(new Shoot(ObjectType.MechaFireball, ObjectFactory.GetEnemyBulletDamage(10, 2),
                3, 6, 1, 1, false, true, SoundEffects.Nothing), 10, 3);

            fireBreath3 = new MultiAction(new Shoot(ObjectType.MechaFireball, ObjectFactory.GetEnemyBulletDamage(10, 2),
                1, 6, 1, 1, false, true, SoundEffects.Nothing), 10, 3);
        }

        private GameObject spirit;
        private bool tooLow;
        private bool tooHigh;
        private float speed = 3;
        private CountDown timer = new CountDown (60,true);
        private int state;
        private int shotCountdown;
        private Hover hoverAct;
        private Shoot shoot;
        private MultiAction fireBreath;
        private MultiAction fireBreath2;
        private MultiAction fireBreath3;

        public override bool DoAction (GameObject o)
        {
            // The spirit is created on the first call at the boss's X and Y 150, and it is kept
            // from then on.
            if (spirit == null)
            {
                spirit = ObjectFactory.CreateObjectOfType(ObjectType.TransformSpirit, ColorSwaps.CaveAlternate,
                    Direction.Up, "", 0);
                spirit.X = o.X;
                spirit.Y = 150;

                GameEngine.Game.CurrentMap.AddObject(spirit);
            }
            else
            {
                GameObject player = GameEngine.Game.GetPlayer();
                // A sword swing that touches the spirit is passed to the boss's own HandleHit. The
                // spirit then jumps to the far side: X 50 if it was right of 300, otherwise X 500.
                if (player.CurAnimHitType == AnimHitType.Sword)
                {
                    if (spirit.GetCollisionRectangle().IntersectsWith(player.GetShieldSwordRectangle()))
                    {
                        o.ObjectBehavior.HandleHit(player);
                        if (spirit.X > 300)
                            spirit.X = 50;
                        else
                            spirit.X = 500;
                    }
                }
            }


            float playerX = GameEngine.Game.GetPlayer().X;
            switch (state)
            {
                // State 0 only passes into state 1 on the next frame. On the very first run
                // shotCountdown is still 0, so the first timer expiry in state 1 takes it below
                // zero and attacks at once.
                case 0:
                    state = 1;
                break;
 
                case 1:

                // Hover runs only inside the 80 to 140 band; past either edge the boss is driven
                // back at speed 2 to Y 100 before hovering resumes.
                if (tooLow)
                {
                    o.YSpeed.SetSpeed(-2);

                    if (o.Y < 100)
                        tooLow = false;
                }
                else if (tooHigh)
                {
                    o.YSpeed.SetSpeed(2);
                    
                    if (o.Y > 100)
                        tooHigh = false;
                }
                else
                {
                    hoverAct.DoAction(o);

                    if (o.Y > 140)
                        tooLow = true;

                    if (o.Y < 80)
                        tooHigh = true;
                }

                if (timer.Update())
                {
                    shotCountdown--;

                    if (shotCountdown <= 0)
                    {
                        // Within 80 pixels of the player it breathes (state 3); farther away it
                        // throws a fireball (state 2). The return skips the steering below.
                        if (Math.Abs(o.X - playerX) < 80)
                            SetState(o, 3);
                        else
                            SetState(o, 2);

                        return false;
                    }


                    // Otherwise it re-aims, setting a target speed of 2 toward the player and a
                    // fresh 60-count through SetState(1).
                    if (o.X > playerX)
                    {
                        speed = -2;
                        SetState(o, 1);
                    }
                    else if (o.X < playerX)
                    {
                        speed = 2;
                        SetState(o, 1);
                    }
                }
                break;

            case 2:
                if (timer.Update())
                {
                    // One fireball is thrown after the 30-count windup, then state 0 rolls a new
                    // shot countdown.
                    shoot.DoAction(o);
                    SetState(o, 0);
                }
                break;

            case 3:
                
                // The || chain stops at the first breath that returns true. While all three return
                // false they all run each frame; the first to return true ends the attack and
                // skips the rest that frame.
                if (fireBreath.DoAction(o) || fireBreath2.DoAction(o) || fireBreath3.DoAction(o))
                    SetState(o, 0);

                // Holding the count at 1 means state 1 resumes with almost nothing left to wait.
                timer.Timer = 1;
                break;
            }
            return false;
        }

        private void SetState(GameObject o, int newState)
        {
            state = newState;

            switch (state)
            {
                case 0:
                    shotCountdown = Utility.RandomInt(2, 5);
                    hoverAct.Reset();
                    break;

                case 1:
                    o.CurrentAnimation = AnimType.Stopped2;

                    o.XSpeed.TargetSpeed = speed;
                    o.XSpeed.Acceleration = 0.5f;

                    timer.Max = 60;
                    timer.Timer = timer.Max;
                    break;

                case 2:
                    shoot.Reset();

                    o.CurrentAnimation = AnimType.Attacking;

                    o.XSpeed.TargetSpeed = 0;
                    o.XSpeed.Acceleration = 1;
                    o.YSpeed.TargetSpeed = 0;

                    timer.Max = 30;
                    timer.Timer = timer.Max;
                    break;

                case 3:
                    fireBreath.Reset();
                    fireBreath2.Reset();
                    fireBreath3.Reset();

                    o.CurrentAnimation = AnimType.Attacking;

                    o.XSpeed.TargetSpeed = 0;
                    o.XSpeed.Acceleration = 1;
                    o.YSpeed.TargetSpeed = 0;

                    break;


            }
        }


        /// <summary>
        /// Neither Finish nor Reset clears spirit or state, so the spirit made on the first call is
        /// kept across restarts.
        /// </summary>
        public override void Finish()
        {
        }

        public override void Reset()
        {
        }
    }
}
