/*
 * Static helpers for building objects. They attach parsed item drops to an enemy and spawn
 * short-lived debris that runs under a BulletBehavior. They also map each ObjectType to its
 * ObjectClass and scale enemy hit points and damage by a difficulty and a color index.
 * CreateDebris adds its object to Game.CurrentMap itself, so callers only supply the source point,
 * type and direction.
 */
using System;
using System.Drawing;
using static DragonTrap.GameEngine;

namespace DragonTrap
{
	internal partial class ObjectFactory
	{
		/// <summary>
		/// Stores the raw string on the behavior before parsing it; null entries returned by
		/// GroupFromString are skipped rather than passed to AddItemDrop.
		/// </summary>
		public static void AddItemDrops(EnemyBehavior behavior, String p_items)
		{
			behavior.ItemDropsGeneratingString = p_items;
			ItemDropProfile[] drops = ItemDropProfile.GroupFromString(p_items);
			foreach (ItemDropProfile drop in drops)
			{
				if (drop != null)
				{
					behavior.AddItemDrop(drop);
				}
			}
		}

		/// <summary>
		/// Types other than the three handled keep a null texture, zero size and zero speeds, and a
		/// LifeTime of 60. A direction other than the four diagonals leaves facing and speeds
		/// unset.
		/// </summary>
		public static void CreateDebris(PointF source, ObjectType debrisType, Direction direction)
		{
			// Basic set up
			GameTexture texture = null;
			Point defaultAnimLocation = new Point(0,0);
			Size defaultAnimSize = new Size(0,0);
			int speed = 0;
			int ySpeed = 0;
			int LifeTime = 60;

			// Configure this debris based on its type
			if (debrisType == ObjectType.Watersplash)
			{
				defaultAnimSize = new Size(8*2,8*2);
				texture = new GameTexture("watersplash.bmp", defaultAnimSize, TextureDisposePolicy.DisposeOnTileChange);
				defaultAnimLocation =  new Point(0,0);
				LifeTime = 30;
				speed = 1;
				ySpeed = -4;
			}
			else if (debrisType == ObjectType.LavaSplash)
			{
				defaultAnimSize = new Size(8*2,8*2);
				texture = new GameTexture("lavasplash.bmp", defaultAnimSize, TextureDisposePolicy.DisposeOnTileChange);
				defaultAnimLocation = new Point(0,0);
				LifeTime = 15;
				speed = 1;
				ySpeed = -4;
			}		
			else if (debrisType == ObjectType.BrokenBlock)
			{
				defaultAnimSize = new Size(8*1,8*1);
				texture = new GameTexture("border.bmp", defaultAnimSize, TextureDisposePolicy.DisposeOnTileChange);
				// 8*3/4 evaluates left to right as 24/4 = 6, so the frame starts 6 units in.
				defaultAnimLocation =  new Point(8*3/4,0);
				LifeTime = 180;
				speed = 1;
				ySpeed = -4;
			}

			// Create the debris object
			GameObject debris = new GameObject(texture, debrisType);
			debris.Solid = false;
			debris.StopsAtBoundries = false;
			debris.DestroyIFFar = true;
			debris.DeactivateIfFar = true;
			// Shared by all debris: the vertical speed heads toward 4 with acceleration 2, giving
			// the fall after the initial upward burst.
			debris.YSpeed.TargetSpeed = 4;
			debris.YSpeed.Acceleration = 2;
			
			// Define looks
			debris.DefineAnimation(AnimType.Stopped, new Animation(defaultAnimLocation,defaultAnimSize,true));			

			// Configure movement
			switch (direction)
			{
				case Direction.UpLeft:
					debris.CurrentDirection = Direction.Left;
					debris.CurrentRotation = Direction.Up;
					debris.XSpeed.SetSpeed(-1 * speed);
					debris.YSpeed.CurrentSpeed = ySpeed;
					break;
				case Direction.UpRight:
					debris.CurrentDirection = Direction.Right;
					debris.CurrentRotation = Direction.Up;
					debris.XSpeed.SetSpeed(speed);
					debris.YSpeed.CurrentSpeed = ySpeed;
					break;
				// Downward cases start with zero vertical speed and rely on the YSpeed target set
				// above to fall.
				case Direction.DownLeft:
					debris.CurrentDirection = Direction.Left;
					debris.CurrentRotation = Direction.Down;
					debris.XSpeed.SetSpeed(-1 * speed);
					debris.YSpeed.CurrentSpeed = 0;
					break;
				case Direction.DownRight:
					debris.CurrentDirection = Direction.Right;
					debris.CurrentRotation = Direction.Down;
					debris.XSpeed.SetSpeed(speed);
					debris.YSpeed.CurrentSpeed = 0;
					break;
			}

			// Place this debris at the source
			debris.Location = new PointF(source.X, source.Y);
			debris.ObjClass = ObjectClass.Special;
			// The lifetime chosen above is passed on: 30 for a water splash, 15 for lava, 180 for
			// a broken block.
			debris.SetBehavior( new BulletBehavior(debris,LifeTime,false, false) );
			Game.CurrentMap.AddObject(debris);
		}

		/// <summary>
		/// Any type not listed, including the three debris types, falls to Special.
		/// </summary>
		public static ObjectClass GetClassOfObject(ObjectType t)
		{
			switch (t)
			{
				case ObjectType.AirGiant:
				case ObjectType.AntLion:
				case ObjectType.Bat:
				case ObjectType.Crab:
				case ObjectType.Crystal:
				case ObjectType.Cyclops:
				case ObjectType.Faerie:		
				case ObjectType.FireFlower:		
				case ObjectType.FireStone:		
				case ObjectType.Fish:		
				case ObjectType.Goblin:		
				case ObjectType.Ninja:		
				case ObjectType.Octopus:		
				case ObjectType.Roper:		
				case ObjectType.Spark:		
				case ObjectType.Skeleton:
				case ObjectType.MasterSkeleton:
				case ObjectType.MasterSkull:		
				case ObjectType.Samurai:		
				case ObjectType.Shadow:		
				case ObjectType.ShortFireFlower:		
				case ObjectType.Skull:		
				case ObjectType.Snake:		
				case ObjectType.SkeletonBody:		
				case ObjectType.Smog:				
				case ObjectType.Toad:		
				case ObjectType.Willowisp:		
				case ObjectType.MechaDragon:		
				case ObjectType.MummyDragon:	
					return ObjectClass.Enemy;
				case ObjectType.Human:			
				case ObjectType.Lizard:		
				case ObjectType.Mouse:		
				case ObjectType.Piranha:		
				case ObjectType.Tiger: 	
				case ObjectType.Hawk:
					return ObjectClass.Player;
				case ObjectType.LizardFire:
				case ObjectType.Fireball:
				case ObjectType.Tornado:
				case ObjectType.Arrow:
				case ObjectType.Boomerang:
				case ObjectType.Lightning:	
					return ObjectClass.PlayerProjectile;
				case ObjectType.Bullet:			
				case ObjectType.CyclopsFireball:		
				case ObjectType.SmogFireball:
				case ObjectType.SmogFireball2:
				case ObjectType.SmogFireball3:
				case ObjectType.GoblinArrow:		
				case ObjectType.NinjaStar:	
				case ObjectType.MummySmoke:		
					return ObjectClass.EnemyProjectile;
				case ObjectType.Coin:		
				case ObjectType.MoneyBag:		
				case ObjectType.Heart:		
				case ObjectType.LargeHeart:		
				case ObjectType.ExtraHeart:	
				case ObjectType.ItemPickup:
				case ObjectType.Key:
				case ObjectType.Medicine:
					return ObjectClass.Item;


				default:
					return ObjectClass.Special;
			}
		}

		/// <summary>
		/// Picks the difficulty for color 1, 2 or 3, using the red value for 0 or any other color,
		/// then returns 2^diff − 1; for example, diff 3 gives 7. Inside a castle every enemy gets 1
		/// HP.
		/// </summary>
		public static int GetEnemyHP(int redDiff, int greenDiff, int blueDiff, int yellowDiff, int color)
		{
			int diff;

			if (Game.InCastle)
			{
				return 1;
			}

			diff = redDiff;

			if (color == 1)
			{
				diff = greenDiff;
			}
			else if (color == 2)
			{
				diff = blueDiff;
			}
			else if (color == 3)
			{
				diff = yellowDiff;
			}

			return (int) Math.Pow(2,diff)-1;			
		}

		/// <summary>
		/// Adds color to difficulty first, so difficulty 2 with color 1 gives 2^3 − 1 = 7; the
		/// castle check still returns 1 regardless.
		/// </summary>
		public static int GetEnemyHP(int difficulty, int color)
		{
			difficulty = difficulty + color;

			if (Game.InCastle)
			{
				return 1;
			}

			return (int) Math.Pow(2,difficulty)-1;			
		}
		
		/// <summary>
		/// Damage scales with color+1: difficulty 2 and color 2 give 6, while difficulty 0 gives 0.
		/// </summary>
		public static int GetEnemyDamage(int difficulty, int color)
		{
			return (difficulty * (color+1));
		}
		
		/// <summary>
		/// Like GetEnemyDamage but with difficulty+1, so difficulty 0 and color 0 still deal 1.
		/// </summary>
		public static int GetEnemyBulletDamage(int difficulty, int color)
		{
			return ((difficulty +1) * (color+1));
		}
	}
}
