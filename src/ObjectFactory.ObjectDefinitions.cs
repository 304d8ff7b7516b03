/*
 * Builds game objects from an ObjectType in one large switch inside CreateObjectOfType. Each case
 * loads a texture, creates a GameObject, defines its animations and their hitboxes, attaches a
 * behavior and returns the object. Player forms get a PlayerBehavior. Enemies and bosses get an
 * EnemyBehavior filled with near, far, hit, wall and player-attack action lists, while items,
 * projectiles and triggers get their own behavior classes. For enemies, the color argument selects
 * a variant and, together with a per-case baseDifficulty, feeds the GetEnemyHP, GetEnemyDamage and
 * GetEnemyBulletDamage helpers; direction, delay and itemDrops are read only by the cases that
 * need them.
 */
using System;

namespace DragonTrap {
	partial class ObjectFactory {

		/// <summary>
		/// Returns a fully configured object for type t, or null when t has no case. Only some
		/// cases read the other parameters. The color variant, direction, delay and itemDrops
		/// string are ignored by the player forms, most items and the projectiles. The bosses set
		/// their own direction (Left), and the Roper case overwrites delay with a random value.
		/// Callers must check for null before using the result.
		/// </summary>
		public static GameObject CreateObjectOfType(ObjectType t, ColorSwaps color, Direction direction, string itemDrops, int delay) {

			// Shared starting level for the difficulty helpers. Many cases overwrite it before
			// use, but Snake, Smog, a non-Blue Bat and the AntLion's HP call use this 3 unchanged.
			// Some cases change it after HP is computed, so HP and damage can come from different
			// levels.
			int baseDifficulty = 3;

			// Every case returns from inside its own block, so control never falls from one case
			// into the next. Several labels share a block where one builder serves related types.
			switch (t) {
				// The seven player forms follow one pattern: a PlayerBehavior, a fixed set of
				// poses, and a standing and (where the form can duck) a ducking hitbox with a
				// secondary rectangle per pose.
				case ObjectType.Human: { //Player
						#region HumanPlayer
						// The cell size given to the texture matches animSize below. Forms with
						// differently shaped sheets, such as Fox at 64x32 or Tiger at 32x64,
						// change both values together.
						GameTexture texture = new GameTexture("human.bmp", new System.Drawing.Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);

						// Player forms use the two-argument GameObject constructor, with no color,
						// so their textures are never recolored.
						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);

						//Behavior
						o.SetBehavior(new PlayerBehavior(o, t));

						//Animations
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Shield, animSize, new int[] { 0 }, 1, false));
						// Hit types follow the pose. Standing, idle and jumping poses carry
						// Shield, the attack poses carry Sword, and the Hit pose carries None, so
						// the hit type in force is whichever animation is current.
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.Shield, animSize, new int[] { 1, 0, 1, 2 }, 6, false));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.Shield, animSize, new int[] { 2 }, 1, false));
						// The attack and duck poses use the constructor with an extra numeric
						// argument before the bool. The other poses use the shorter form.
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.Sword, animSize, new int[] { 5 }, 6, 8, false));
						o.DefineAnimation(AnimType.Ducking, new Animation(AnimHitType.Shield, animSize, new int[] { 4 }, 1, 12, false));
						o.DefineAnimation(AnimType.DuckingAndAttacking, new Animation(AnimHitType.Sword, animSize, new int[] { 3 }, 4, 12, false));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 6 }, 1, false));

						//Collision sizes
						System.Drawing.SizeF standingSize, duckingSize;
						// Ducking poses keep the 16-pixel width but drop from 27 to 16 in height.
						// Every ducking pose gets duckingSize and every other pose gets
						// standingSize.
						standingSize = new System.Drawing.SizeF(16, 27);
						duckingSize = new System.Drawing.SizeF(16, 16);
						// The attack rectangles are twice as wide as their idle counterparts (16
						// against 8) and start further out (x 8 against 4). The ducking rectangles
						// start lower on the negative Y axis (-12 against -18).
						System.Drawing.RectangleF secondaryCollisionRectangleStanding, secondaryCollisionRectangleAttackingStanding, secondaryCollisionRectangleDucking, secondaryCollisionRectangleAttackingDucking;
						secondaryCollisionRectangleStanding = new System.Drawing.RectangleF(4, -18, 8, 12);
						secondaryCollisionRectangleAttackingStanding = new System.Drawing.RectangleF(8, -18, 16, 12);
						secondaryCollisionRectangleDucking = new System.Drawing.RectangleF(4, -12, 8, 10);
						secondaryCollisionRectangleAttackingDucking = new System.Drawing.RectangleF(8, -12, 16, 8);
						// These lines read animations back through GetAnimation, so they must come
						// after the DefineAnimation calls for the same AnimType. A pose defined
						// above but skipped here keeps whatever hitbox the Animation starts with.
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttackingStanding;
						// Repeat is switched off after construction for the two attack poses only.
						// Every other pose keeps the Repeat value its constructor gave it.
						o.GetAnimation(AnimType.Attacking).Repeat = false;
						o.GetAnimation(AnimType.Ducking).HitboxSize = duckingSize;
						o.GetAnimation(AnimType.Ducking).SecondaryCollisionRectangle = secondaryCollisionRectangleDucking;
						o.GetAnimation(AnimType.DuckingAndAttacking).HitboxSize = duckingSize;
						o.GetAnimation(AnimType.DuckingAndAttacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttackingDucking;
						o.GetAnimation(AnimType.DuckingAndAttacking).Repeat = false;

						// All seven player forms end with these two settings. DeadPlayer sets
						// StopsAtBoundries false instead.
						o.StopsAtBoundries = true;
						o.ObjClass = ObjectClass.Player;
						return o;
						#endregion
					}
				// Fox uses a sheet twice as wide as Human's but copies Human's collision values
				// exactly. An edit to one form's hitboxes does not carry over to the other.
				case ObjectType.Fox: {
						#region FoxPlayer
						GameTexture texture = new GameTexture("foxman.bmp", new System.Drawing.Size(64, 32), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(64, 32);

						//Behavior
						o.SetBehavior(new PlayerBehavior(o, t));

						//Animations
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Shield, animSize, new int[] { 0 }, 1, true));
						// Unlike Human, Fox passes true as the last Animation argument on every
						// pose. It also builds its attack and duck poses with the shorter
						// constructor, without the extra numeric argument.
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.Shield, animSize, new int[] { 1, 2 }, 6, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.Shield, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.Sword, animSize, new int[] { 3 }, 6, true));
						o.DefineAnimation(AnimType.Ducking, new Animation(AnimHitType.Shield, animSize, new int[] { 4 }, 1, true));
						o.DefineAnimation(AnimType.DuckingAndAttacking, new Animation(AnimHitType.Sword, animSize, new int[] { 5 }, 4, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 6 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize, duckingSize;
						// These sizes and rectangles duplicate the Human values number for number,
						// including the widened attack rectangles.
						standingSize = new System.Drawing.SizeF(16, 27);
						duckingSize = new System.Drawing.SizeF(16, 16);
						System.Drawing.RectangleF secondaryCollisionRectangleStanding, secondaryCollisionRectangleAttackingStanding, secondaryCollisionRectangleDucking, secondaryCollisionRectangleAttackingDucking;
						secondaryCollisionRectangleStanding = new System.Drawing.RectangleF(4, -18, 8, 12);
						secondaryCollisionRectangleAttackingStanding = new System.Drawing.RectangleF(8, -18, 16, 12);
						secondaryCollisionRectangleDucking = new System.Drawing.RectangleF(4, -12, 8, 10);
						secondaryCollisionRectangleAttackingDucking = new System.Drawing.RectangleF(8, -12, 16, 8);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttackingStanding;
						o.GetAnimation(AnimType.Attacking).Repeat = false;
						o.GetAnimation(AnimType.Ducking).HitboxSize = duckingSize;
						o.GetAnimation(AnimType.Ducking).SecondaryCollisionRectangle = secondaryCollisionRectangleDucking;
						o.GetAnimation(AnimType.DuckingAndAttacking).HitboxSize = duckingSize;
						o.GetAnimation(AnimType.DuckingAndAttacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttackingDucking;
						o.GetAnimation(AnimType.DuckingAndAttacking).Repeat = false;

						o.StopsAtBoundries = true;
						o.ObjClass = ObjectClass.Player;
						return o;
						#endregion
					}
				// Lizard is the only player form whose poses all carry AnimHitType.None, so none
				// of its animations carries Shield or Sword.
				case ObjectType.Lizard: {
						#region LizardPlayer
						GameTexture texture = new GameTexture("lizardman.bmp", new System.Drawing.Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);

						//Behavior
						o.SetBehavior(new PlayerBehavior(o, t));

						//Animations
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 1, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 1, 0, 1, 2 }, 6, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						// Lizard's attack poses use the longer constructor with larger values (12,
						// 16 and 12, 12) than Human's 6, 8 and 4, 12.
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 12, 16, true));
						o.DefineAnimation(AnimType.Ducking, new Animation(AnimHitType.None, animSize, new int[] { 4 }, 1, 12, true));
						o.DefineAnimation(AnimType.DuckingAndAttacking, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 12, 12, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 6 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize, duckingSize;
						standingSize = new System.Drawing.SizeF(16, 27);
						duckingSize = new System.Drawing.SizeF(16, 16);
						// Lizard defines only two rectangles, both 8 wide and 16 tall and anchored
						// at x 0. The standing one sits at -32 and the ducking one at -16. The
						// attack poses reuse these instead of wider attack rectangles.
						System.Drawing.RectangleF secondaryCollisionRectangleStanding, secondaryCollisionRectangleAttackingDucking;
						secondaryCollisionRectangleStanding = new System.Drawing.RectangleF(0, -32, 8, 16);
						secondaryCollisionRectangleAttackingDucking = new System.Drawing.RectangleF(0, -16, 8, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Attacking).Repeat = false;
						o.GetAnimation(AnimType.Ducking).HitboxSize = duckingSize;
						// The plain Ducking pose shares the ducking-attack rectangle here, where
						// Human and Fox give Ducking its own smaller rectangle.
						o.GetAnimation(AnimType.Ducking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttackingDucking;
						o.GetAnimation(AnimType.DuckingAndAttacking).HitboxSize = duckingSize;
						o.GetAnimation(AnimType.DuckingAndAttacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttackingDucking;
						o.GetAnimation(AnimType.DuckingAndAttacking).Repeat = false;

						o.StopsAtBoundries = true;
						o.ObjClass = ObjectClass.Player;
						return o;
						#endregion
					}
				// Piranha has no Ducking or DuckingAndAttacking poses and defines a Special pose
				// instead. Its collision setup therefore touches only standing-sized poses.
				case ObjectType.Piranha: { //Player
						#region PiranhaPlayer
						GameTexture texture = new GameTexture("piranhaman.bmp", new System.Drawing.Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);

						//Behavior
						o.SetBehavior(new PlayerBehavior(o, t));

						//Animations
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Shield, animSize, new int[] { 0 }, 1, false));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.Shield, animSize, new int[] { 1, 0, 1, 2 }, 6, false));
						// Jump reuses index 1, the same index Stopped2 starts with, rather than a
						// dedicated jump entry.
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.Shield, animSize, new int[] { 1 }, 1, false));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.Sword, animSize, new int[] { 3 }, 6, 8, false));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 6 }, 1, false));
						// Special is the only Piranha pose built with true as its last argument,
						// and it alternates two indices, 4 and 5.
						o.DefineAnimation(AnimType.Special, new Animation(AnimHitType.None, animSize, new int[] { 4, 5 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 27);
						// With no ducking poses, only a standing and an attacking rectangle are
						// needed. Their values match Human's standing and standing-attack
						// rectangles.
						System.Drawing.RectangleF secondaryCollisionRectangleStanding, secondaryCollisionRectangleAttacking;
						secondaryCollisionRectangleStanding = new System.Drawing.RectangleF(4, -18, 8, 12);
						secondaryCollisionRectangleAttacking = new System.Drawing.RectangleF(8, -18, 16, 12);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						// Special shares the standing hitbox and rectangle, so it collides like an
						// idle pose.
						o.GetAnimation(AnimType.Special).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Special).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttacking;
						o.GetAnimation(AnimType.Attacking).Repeat = false;

						o.StopsAtBoundries = true;
						o.ObjClass = ObjectClass.Player;
						return o;
						#endregion
					}
				// Mouse is the smallest form. Its standing hitbox is 16x16 where the others use
				// 16x27, and its rectangles sit lower accordingly.
				case ObjectType.Mouse: { //Player
						#region MousePlayer
						GameTexture texture = new GameTexture("mouseman.bmp", new System.Drawing.Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);

						//Behavior
						o.SetBehavior(new PlayerBehavior(o, t));

						//Animations
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Shield, animSize, new int[] { 0 }, 1, false));
						// Stopped2, Jump and Special all use the same four-entry list and the same
						// value 3, so they look identical. Only the AnimType they are stored under
						// differs.
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.Shield, animSize, new int[] { 1 , 0, 1 , 2 }, 3, false));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.Shield, animSize, new int[] { 1 , 0, 1 , 2 }, 3, false));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.Sword, animSize, new int[] { 3 }, 3, 15, false));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 4 }, 1, false));
						o.DefineAnimation(AnimType.Special, new Animation(AnimHitType.Shield, animSize, new int[] { 1 , 0, 1 , 2 }, 3, false));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						System.Drawing.RectangleF secondaryCollisionRectangleStanding, secondaryCollisionRectangleAttacking;
						secondaryCollisionRectangleStanding = new System.Drawing.RectangleF(4, -12, 8, 12);
						// The Mouse attack rectangle is a thin 12x4 strip at (8, -8), lower and
						// flatter than the 16x12 attack boxes of the other forms.
						secondaryCollisionRectangleAttacking = new System.Drawing.RectangleF(8, -8, 12, 4);

						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Special).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Special).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttacking;
						o.GetAnimation(AnimType.Attacking).Repeat = false;

						o.StopsAtBoundries = true;
						o.ObjClass = ObjectClass.Player;
						return o;
						#endregion
					}
				// Tiger's sheet is 32x64, twice as tall as the standard form. Its attack is the
				// only player attack with four entries in its index list.
				case ObjectType.Tiger: { //Player
						#region TigerPlayer
						GameTexture texture = new GameTexture("tigerman.bmp", new System.Drawing.Size(32, 64), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 64);

						//Behavior
						o.SetBehavior(new PlayerBehavior(o, t));

						//Animations
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Shield, animSize, new int[] { 0 }, 1, false));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.Shield, animSize, new int[] { 1 , 0, 1 , 2 }, 6, false));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.Shield, animSize, new int[] { 1 }, 1, false));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.Sword, animSize, new int[] { 3, 4, 5, 6 }, 2, 12, false));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] {7}, 1, false));


						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 27);
						System.Drawing.RectangleF secondaryCollisionRectangleStanding, secondaryCollisionRectangleAttackingStanding;
						secondaryCollisionRectangleStanding = new System.Drawing.RectangleF(4, -20, 8, 12);
						// The attack rectangle is both taller (20) and placed much higher (-38)
						// than the standing one at -20. This pairs with the YMove set on the
						// attack pose below.
						secondaryCollisionRectangleAttackingStanding = new System.Drawing.RectangleF(6, -38, 12, 20);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						// YMove is set only on Tiger's Attacking animation. No other case in this
						// method sets it.
						o.GetAnimation(AnimType.Attacking).YMove = 20;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttackingStanding;
						o.GetAnimation(AnimType.Attacking).Repeat = false;

						o.StopsAtBoundries = true;
						o.ObjClass = ObjectClass.Player;
						return o;
						#endregion
					}
				// Hawk, like Piranha and Mouse, has no ducking poses and adds a Special pose. Here
				// Stopped2 and Jump both alternate indices 1 and 0, but at different values (6
				// against 3).
				case ObjectType.Hawk: { //Player
						#region HawkPlayer
						GameTexture texture = new GameTexture("hawkman.bmp", new System.Drawing.Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);

						//Behavior
						o.SetBehavior(new PlayerBehavior(o, t));

						//Animations
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Shield, animSize, new int[] { 0 }, 1, false));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.Shield, animSize, new int[] { 1, 0 }, 6, false));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.Shield, animSize, new int[] { 1, 0 }, 3, false));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.Sword, animSize, new int[] { 2 }, 6, 8, false));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 1, false));
						o.DefineAnimation(AnimType.Special, new Animation(AnimHitType.None, animSize, new int[] { 3, 4 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 27);
						System.Drawing.RectangleF secondaryCollisionRectangleStanding, secondaryCollisionRectangleAttackingStanding, specialStanding;
						secondaryCollisionRectangleStanding = new System.Drawing.RectangleF(4, -18, 8, 12);
						secondaryCollisionRectangleAttackingStanding = new System.Drawing.RectangleF(8, -18, 16, 12);
						// specialStanding is a 2x2 box at (0, -18), far smaller than the 8x12 idle
						// rectangle, so the Special pose has almost no secondary collision area.
						specialStanding = new System.Drawing.RectangleF(0, -18, 2, 2);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = secondaryCollisionRectangleAttackingStanding;
						o.GetAnimation(AnimType.Attacking).Repeat = false;
						o.GetAnimation(AnimType.Special).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Special).SecondaryCollisionRectangle = specialStanding;

						o.StopsAtBoundries = true;
						o.ObjClass = ObjectClass.Player;
						return o;
						#endregion
					}
				// DeadPlayer still counts as ObjectClass.Player but uses DeadPlayerBehavior and a
				// single two-entry Stopped pose with a 32x32 hitbox. That hitbox is larger than
				// any living form's.
				case ObjectType.DeadPlayer: {
						#region DeadPlayer
						GameTexture texture = new GameTexture("angel.bmp", new System.Drawing.Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);
						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);

						o.SetBehavior(new DeadPlayerBehavior(o, t));
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Shield, animSize, new int[] { 0, 1 }, 8, false));
						o.GetAnimation(AnimType.Stopped).HitboxSize = new System.Drawing.SizeF(32, 32);
						// DeadPlayer is non-solid and is told not to stop at sides or boundaries,
						// so it can leave the play area.
						o.Solid = false;
						o.StopsAtSides = false;
						o.StopsAtBoundries = false;
						o.StopsAtSides = false;
						o.ObjClass = ObjectClass.Player;
						return o;
						#endregion
					}
				// Snake is the first enemy case. From here on, most cases recolor their texture
				// from a base ColorSwaps value to the requested color and pass that color on to
				// the GameObject.
				case ObjectType.Snake: {
						#region Snake
						// The sheet's own palette is ColorSwaps.Green, and color is the variant
						// requested. A Green snake is therefore drawn with its sheet's own base
						// value.
						GameTexture texture = new GameTexture("snake.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Green, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);

						// Snake never changes baseDifficulty, so its HP, and its damage unless it
						// is Yellow, come from level 3 and the color's integer value.
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay);
						// Vertical speed accelerates by 2 toward 4 while horizontal target speed
						// is 0. The snake only moves sideways when an action such as Jump sets it.
						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.TargetSpeed = 0;
						o.XSpeed.Acceleration = .3f;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize, jumpSize;
						standingSize = new System.Drawing.SizeF(18, 25);
						jumpSize = new System.Drawing.SizeF(25, 25);

						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).HitboxSize = jumpSize;

						//Behavior
						behavior.AddNearAction(new SetSpeed(ActionPresets.Gravity)); //0
						// Colors with integer value 2 or more pause only 2 before turning, and
						// lower values pause 10.
						if ((int)color >= 2) {
							behavior.AddNearAction(new Wait(2));
						} else {
							behavior.AddNearAction(new Wait(10));
						}
						behavior.AddNearAction(new FacePlayer());
						// The checks run in order: integer value 0 gets Jump(0, ...), Green gets
						// Jump(2, ...), and any value of 2 or more gets Jump(3, ...). A color
						// matching none of the three adds no jump at all.
						if ((int)color == 0) {
							behavior.AddNearAction(new Jump(0, 6, true, true));
						} else if (color == ColorSwaps.Green) {
							behavior.AddNearAction(new Jump(2, 6, true, true));
						} else if ((int)color >= 2) {
							behavior.AddNearAction(new Jump(3, 6, true, true));
						}
						// The rest after the jump is 60 for Blue, 10 for Yellow and 100 for every
						// other color. Yellow therefore attacks most often.
						if (color == ColorSwaps.Blue) {
							behavior.AddNearAction(new Wait(60));
						} else if (color == ColorSwaps.Yellow) {
							behavior.AddNearAction(new Wait(10));
						} else {
							behavior.AddNearAction(new Wait(100));
						}

						// When the player is not near, the snake only applies gravity, turns
						// toward the player and pauses 2.
						behavior.AddFarAction(new SetSpeed(ActionPresets.Gravity));
						behavior.AddFarAction(new FacePlayer());
						behavior.AddFarAction(new Wait(2));

						// Hit reaction: a 1 pause, turn to face, a recoil jump from ActionPresets,
						// then a 40 pause. Toad, Goblin and others repeat this same pattern.
						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						behavior.AddHitAction(new Wait(40));

						// The distance is 80 shifted by a random offset from RandomInt(-40, 40).
						// Snakes placed side by side therefore react at different ranges; an
						// offset of -25, for example, gives 55.
						behavior.AttackDistance = 80 + Utility.RandomInt(-40, 40);
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;

						// Yellow ignores baseDifficulty and color and uses fixed arguments (4, 3).
						// Every other color uses level 3 and its own integer value.
						if (color == ColorSwaps.Yellow) {
							o.AttackDamage = GetEnemyDamage(4, 3);
						} else {
							o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						}

						// The caller's direction is applied here, after the behavior is set. The
						// item drops are then attached from the itemDrops string.
						o.StopsAtBoundries = false;
						o.CurrentDirection = direction;
						AddItemDrops(behavior, itemDrops);
						return o;
						#endregion
					}
				// Toad raises baseDifficulty to 4, but its HP call passes its own four levels
				// directly, so that 4 affects only contact damage.
				case ObjectType.Toad: {
						#region Toad
						baseDifficulty = 4;
						// Toad, Bat, Spark and many later enemies use ColorSwaps.Red as the
						// sheet's base palette.
						GameTexture texture = new GameTexture("toad.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						//Toads are level 3, 6, 7, and 8
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(3, 6, 7, 8, (int)color) , delay, ActivationTypes.ActivateIfClose, FacePlayerBehavior.FaceWhenCreated);
						// Unlike Snake, Toad accelerates horizontally at 1, so jump speeds take
						// effect more quickly on the X axis.
						o.YSpeed.Acceleration = 1;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.TargetSpeed = 0;
						o.XSpeed.Acceleration = 1;

						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 8, true));
						// Stopped2 alternates indices 0 and 1 while Stopped holds index 0. The
						// near list switches to Stopped2 after its jumps.
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 1, true));


						//Collision sizes
						System.Drawing.SizeF standingSize, jumpSize;
						// Same box sizes as Snake: 18x25 for the idle poses and 25x25 while
						// jumping.
						standingSize = new System.Drawing.SizeF(18, 25);
						jumpSize = new System.Drawing.SizeF(25, 25);

						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).HitboxSize = jumpSize;

						//Behavior
						behavior.AddNearAction(new Wait(30)); //0
						behavior.AddNearAction(new FacePlayer()); //1
						// The jump is wrapped in a MultiAction whose second argument is (int)color
						// + 1. It grows by one per color step: 1 for integer value 0 and 3 for
						// value 2.
						behavior.AddNearAction(new MultiAction(new Jump(new Speed(1.4f, 1.4f, 1.4f),
							new Speed(-6, 1, 6), true, true), (int)color + 1, 0));
						// After the jumps, the toad is stopped (flags true, false, true) and
						// switches to the Stopped2 pose before its rest.
						behavior.AddNearAction(new Stop(true, false, true));
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						// Integer value 0 rests 180 between jump rounds, and every other color
						// rests only 30.
						if ((int)color == 0) {
							behavior.AddNearAction(new Wait(180));
						} else {
							behavior.AddNearAction(new Wait(30));
						}

						// Out of range, the toad stops, applies gravity, waits 30 and turns, so it
						// stays grounded and oriented without jumping.
						behavior.AddFarAction(new Stop(true, false, true));
						behavior.AddFarAction(new SetSpeed(ActionPresets.Gravity));
						behavior.AddFarAction(new Wait(30));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						behavior.AddHitAction(new Wait(40));

						// At 200, Toad's attack distance is fixed and does not depend on color.
						behavior.AttackDistance = 200;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						o.StopsAtBoundries = false;

						AddItemDrops(behavior, itemDrops);
						return o;
						#endregion
					}
				case ObjectType.Bat: {
						#region BatEnemy
						// The bat's HP adds 20 per color step on top of GetEnemyHP for levels 3,
						// 7, 8 and 9. Integer value 2, for example, adds 40. It activates from
						// above and faces the player only when far.
						GameTexture texture = new GameTexture("bat.bmp", new System.Drawing.Size(16, 16), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						//Bats are level 3, 7, 8, and 9
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(3, 7, 8, 9, (int)color) + 20 * (int)color, delay,
							ActivationTypes.ActivateIfAbove, FacePlayerBehavior.FaceIfFar);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 1 }, 1, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						// Bats use one 16x16 box for all three poses, matching the 16x16 cell
						// size.
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;

						//Behavior
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(new BatReturn());
						behavior.AddNearAction(new FacePlayer());
						// The hover's third argument shrinks by 30 per color step: 120 for integer
						// value 0, 90 for 1, 60 for 2 and 30 for 3.
						behavior.AddNearAction(new Hover(new Speed(0, 0, 0), new Speed(0, 1, 2), 120 - ((int)color * 30)));
						behavior.AddNearAction(new FacePlayer());

						behavior.AddNearAction(new PlayAnimation(AnimType.Jump));
						// MoveDownTo and the following Move make up the dive. Both run only after
						// the second FacePlayer, so the swoop is aimed at the player's latest
						// side.
						behavior.AddNearAction(new MoveDownTo(2, -20, true));
						behavior.AddNearAction(new Move(new Speed(1, 1, 1), new Speed(2, 0.4f, -2)));
						// Only Yellow adds shots. It fires three GravityBullets that share a -6
						// vertical value and differ in horizontal value (0, -2 and 2).
						if (color == ColorSwaps.Yellow) { //Yellow can shoot
							// Bullet damage uses baseDifficulty while it is still 3. The Blue
							// raise to 7 happens further down, and only Yellow reaches this line
							// anyway.
							behavior.AddNearAction(new Shoot(ObjectType.GravityBullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 0, -6, 1f, 1, false));
							behavior.AddNearAction(new Shoot(ObjectType.GravityBullet, GetEnemyBulletDamage(baseDifficulty, (int)color), -2, -6, 1f, 1, false));
							behavior.AddNearAction(new Shoot(ObjectType.GravityBullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 2, -6, 1f, 1, false));
						}
						behavior.AddNearAction(new Stop(true, true, false));

						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddFarAction(new BatReturn());
						behavior.AddFarAction(new FacePlayer());
						behavior.AddFarAction(new Hover(new Speed(0, 0, 0), new Speed(0, 1, 2), 15));

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Bounce(-2, -2));
						// On hit, Yellow waits only 10 and then fires the same three-shot spread.
						// Other colors just wait 40 after bouncing back.
						if (color == ColorSwaps.Yellow) { //Yellow can shoot
							behavior.AddHitAction(new Wait(10));
							behavior.AddHitAction(new Shoot(ObjectType.GravityBullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 0, -6, 1f, 1, false));
							behavior.AddHitAction(new Shoot(ObjectType.GravityBullet, GetEnemyBulletDamage(baseDifficulty, (int)color), -2, -6, 1f, 1, false));
							behavior.AddHitAction(new Shoot(ObjectType.GravityBullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 2, -6, 1f, 1, false));
						} else {
							behavior.AddHitAction(new Wait(40));
						}

						// Yellow's larger 150 distance matches its ranged attack. Every other
						// color uses 50.
						behavior.AttackDistance = 50;
						if (color == ColorSwaps.Yellow) {
							behavior.AttackDistance = 150;
						}
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						// Setting 7 here comes after all bullet actions are built, so for Blue it
						// raises only the contact damage below.
						if (color == ColorSwaps.Blue) {
							baseDifficulty = 7;
						}
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						AddItemDrops(behavior, itemDrops);
						// Bats are non-solid, unlike Spark and Smog, which set Solid true.
						o.Solid = false;
						return o;
						#endregion
					}
				// Spark moves in a straight line along its given direction and climbs walls. Its
				// HP level is 6, but a Yellow spark deals damage at level 9.
				case ObjectType.Spark: {
						#region SparkEnemy
						baseDifficulty = 6;
						GameTexture texture = new GameTexture("spark.bmp", new System.Drawing.Size(16, 16), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						// An acceleration of 20 on both axes lets the speed set below take hold
						// almost at once.
						o.XSpeed.Acceleration = 20;
						o.YSpeed.Acceleration = 20;
						// Yellow moves at 2, twice the speed of the other colors. The same value
						// is restored after a hit.
						float speed = 1;
						if (color == ColorSwaps.Yellow) {
							speed = 2;
						}
						o.CurrentDirection = direction;
						// Up and Left give negative speeds on Y and X, and Down gives positive Y.
						// Right, and any other direction value, falls to default and moves
						// positively on X.
						switch (direction) {
							case Direction.Up:
								o.YSpeed.SetSpeed(-speed);
								break;
							case Direction.Down:
								o.YSpeed.SetSpeed(speed);
								break;
							case Direction.Left:
								o.XSpeed.SetSpeed(-speed);
								break;
							default:
								o.XSpeed.SetSpeed(speed);
								break;
						}
						// HP is computed while baseDifficulty is 6. The Yellow raise to 9 right
						// after it affects only contact damage.
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay);
						if (color == ColorSwaps.Yellow) {
							baseDifficulty = 9;
						}
						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 4, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;


						//Behavior
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));

						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped));


						// After a hit the spark pauses 40 and then resets to its original speed,
						// so a hit never leaves it stopped.
						behavior.AddHitAction(new Wait(40));
						behavior.AddHitAction(new SetSpeed(speed));
						// Touching a wall runs ClimbWall instead of reversing. NoRotate and
						// StopsAtLedges below also shape how it follows surfaces.
						behavior.AddHitWallAction(new ClimbWall());

						// At 500, the distance is large enough that the near list runs in most
						// situations.
						behavior.AttackDistance = 500;
						o.StopsAtLedges = true;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.NoRotate = true;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						AddItemDrops(behavior, itemDrops);
						o.Solid = true;
						return o;
						#endregion
					}
				// Smog never changes baseDifficulty, so HP, bullet damage and contact damage all
				// use level 3 with the color's integer value.
				case ObjectType.Smog: {
						#region SmogEnemy

						GameTexture texture = new GameTexture("smog.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						// Smog is always active and always faces the player, set in the
						// constructor rather than by actions.
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay, ActivationTypes.AlwaysActivated, FacePlayerBehavior.AlwaysFace);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(32, 16);
						// This is an integer Rectangle where most cases use RectangleF.
						// System.Drawing converts it implicitly when it is assigned to
						// SecondaryCollisionRectangle.
						System.Drawing.Rectangle secondaryCollisionRectangleStanding = new System.Drawing.Rectangle(-16, -16, 32, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						ObjectType smogFireballType;
						// Integer value 0 fires SmogFireball and Green fires SmogFireball2. Every
						// other color, Blue and Yellow included, fires SmogFireball3. In the
						// projectile builder, SmogFireball2 and SmogFireball3 are made solid while
						// SmogFireball is not.
						if ((int)color == 0) {
							smogFireballType = ObjectType.SmogFireball;
						} else if (color == ColorSwaps.Green) {
							smogFireballType = ObjectType.SmogFireball2;
						} else {
							smogFireballType = ObjectType.SmogFireball3;
						}

						//Behavior
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(new FacePlayer());
						// The near list hovers with a nonzero first Speed and then fires one
						// fireball with a -3 vertical value, repeating as the list loops.
						behavior.AddNearAction(new Hover(new Speed(0, 0.8f, 4), new Speed(0, 0, 0), 60, true));
						behavior.AddNearAction(new Shoot(smogFireballType, GetEnemyBulletDamage(baseDifficulty, (int)color), 0, -3, 1, 1, true, false));

						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Stop(true, true, true));
						behavior.AddHitAction(new Wait(60));
						// Hitting a wall bounces the smog back (-2, 0, .2f) and pauses 30.
						behavior.AddHitWallAction(new Bounce(-2, 0, .2f));
						behavior.AddHitWallAction(new Wait(30));

						behavior.AttackDistance = 300;
						// Any color above integer value 0 doubles the reach from 300 to 600.
						if ((int)color > 0) {
							behavior.AttackDistance = 600;
						}
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						o.StopsAtBoundries = false;
						AddItemDrops(behavior, itemDrops);
						o.Solid = true;
						return o;
						#endregion
					}
				// Fish is aquatic and always active but never turns automatically. It only faces
				// the player through its FacePlayer actions.
				case ObjectType.Fish: {
						#region FishEnemy
						baseDifficulty = 3;
						GameTexture texture = new GameTexture("fish.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay, ActivationTypes.AlwaysActivated, FacePlayerBehavior.None);
						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(24, 16);
						// Only the Stopped pose gets this secondary rectangle. Hit keeps the 24x16
						// hitbox alone.
						System.Drawing.RectangleF secondaryCollisionRectangleStanding = new System.Drawing.RectangleF(-12, -20, 24, 20);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = secondaryCollisionRectangleStanding;

						//Behavior
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(new FacePlayer());
						// Yellow adds a three-bullet volley with vertical values 0, 2 and -2 and
						// then bounces back. Other colors only drift and hover for a longer 180
						// against Yellow's 60.
						if (color == ColorSwaps.Yellow) {
							behavior.AddNearAction(new SetSpeed(1, .5f, true));
							behavior.AddNearAction(new Hover(new Speed(0, 0, 0), new Speed(0, .2f, 1), 60, true));
							behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 2, 0, 0, 1, false));
							behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 2, 2, 0, 1, false));
							behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 2, -2, 0, 1, false));
							behavior.AddNearAction(new Bounce(-2, 0));
						} else {
							behavior.AddNearAction(new SetSpeed(1, .5f, true));
							behavior.AddNearAction(new Hover(new Speed(0, 0, 0), new Speed(0, .2f, 1), 180, true));
						}
						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Bounce(-2, -2));
						behavior.AddHitAction(new Wait(40));
						behavior.AddHitWallAction(new Bounce(-1, -1, .1f));
						behavior.AddHitWallAction(new Wait(30));

						behavior.AttackDistance = 300;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;

						// Blue's contact damage uses level 5 (3 plus 2), while its HP was already
						// computed at 3.
						if (color == ColorSwaps.Blue) {
							baseDifficulty = baseDifficulty + 2;
						}
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						// Aquatic is set on Fish and on AirBubble projectiles only.
						o.Aquatic = true;
						AddItemDrops(behavior, itemDrops);
						o.Solid = true;
						return o;
						#endregion
					}
				// Willowisp gets its HP from levels 3, 6, 7 and 8 plus a flat 30 for any color
				// above integer value 0. Its damage level stays at 3.
				case ObjectType.Willowisp: {
						#region Willowisp
						baseDifficulty = 3;
						int hp = GetEnemyHP(3, 6, 7, 8, (int)color);
						if ((int)color > 0) {
							hp = hp + 30;
						}
						GameTexture texture = new GameTexture("willowisp.bmp", new System.Drawing.Size(16, 16), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						EnemyBehavior behavior = new EnemyBehavior(o, hp, delay, ActivationTypes.AlwaysActivated, FacePlayerBehavior.None);
						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						// The Hit and Dying poses alternate indices 2 and 3 at value 1.
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2, 3 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2, 3 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;

						//Behavior
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(new FacePlayer());
						// The near steps match the non-Yellow Fish exactly: face, SetSpeed(1, .5f,
						// true), then a 180 hover.
						behavior.AddNearAction(new SetSpeed(1, .5f, true));
						behavior.AddNearAction(new Hover(new Speed(0, 0, 0), new Speed(0, .2f, 1), 180, true));
						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Bounce(-2, -2));
						behavior.AddHitAction(new Wait(40));
						behavior.AddHitWallAction(new Bounce(-1, -1, .1f));
						behavior.AddHitWallAction(new Wait(30));

						behavior.AttackDistance = 300;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;

						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						// Unlike Fish, Willowisp is kept inside the play area's boundaries.
						o.StopsAtBoundries = true;
						AddItemDrops(behavior, itemDrops);
						o.Solid = true;
						return o;
						#endregion
					}
				// FireFlower ignores the color argument. It uses an un-recolored texture and
				// ColorSwaps.Normal, and its difficulty comes from the global
				// GameEngine.Game.BaseDifficulty.
				case ObjectType.FireFlower: {
						#region FireFlower
						GameTexture texture = new GameTexture("fireFlower.bmp", new System.Drawing.Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, ColorSwaps.Normal);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						// HP is a flat 1. The level read on the next line does not influence it.
						EnemyBehavior behavior = new EnemyBehavior(o, 1, delay);
						// From here on, this case replaces the local default with the game-wide
						// level for both bullet and contact damage.
						baseDifficulty = GameEngine.Game.BaseDifficulty;
						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.SetSpeed(0);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(13, 32);
						// The attack rectangle is a 16x16 square centred on X (-8) and reaching up
						// to -32, at the top of the 32-tall hitbox. Only the Attacking pose uses
						// it.
						System.Drawing.RectangleF attackingRect = new System.Drawing.RectangleF(-8, -32, 16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackingRect;

						//Behavior
						behavior.AddNearAction(new Wait(60)); //0
						behavior.AddNearAction(new FacePlayer()); //1
						// Bullet damage uses the global level with a fixed second argument of 1,
						// so the flower's strength never varies with color.
						behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, 1), 2, 0,
							30, 1, false, true));
						// This Wait is the only kind in the near list built with a second true
						// argument. The next flower and the FireStone end their near lists the
						// same way.
						behavior.AddNearAction(new Wait(30, true));


						behavior.AddFarAction(new Wait(30));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Wait(40));


						behavior.AttackDistance = 200;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 1);
						AddItemDrops(behavior, itemDrops);

						return o;
						#endregion
					}
				// Same as FireFlower but with half-height cells (32x16). The hitbox and attack
				// rectangle are halved to match, while the behavior is step-for-step identical.
				case ObjectType.ShortFireFlower: {
						#region ShortFireFlower
						GameTexture texture = new GameTexture("fireFlowerS.bmp", new System.Drawing.Size(32, 16), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, ColorSwaps.Normal);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 16);
						EnemyBehavior behavior = new EnemyBehavior(o, 1, delay);
						baseDifficulty = GameEngine.Game.BaseDifficulty;
						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.SetSpeed(0);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(13, 16);
						// The 16x16 attack square now reaches up to -16, the top of the 16-tall
						// hitbox.
						System.Drawing.RectangleF attackingRect = new System.Drawing.RectangleF(-8, -16, 16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackingRect;

						//Behavior
						behavior.AddNearAction(new Wait(60)); //0
						behavior.AddNearAction(new FacePlayer()); //1
						behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, 1),
							2, 0, 30, 1, false, true));
						behavior.AddNearAction(new Wait(30, true));


						behavior.AddFarAction(new Wait(30));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Wait(40));


						behavior.AttackDistance = 200;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 1);
						AddItemDrops(behavior, itemDrops);

						return o;
						#endregion
					}
				// FireStone has no recolor on its texture, but the GameObject still receives
				// color. Its shots and damage use the global BaseDifficulty at level 1.
				case ObjectType.FireStone: {
						#region FireStone
						GameTexture texture = new GameTexture("fireStone.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						// Always active, never turning, HP 1.
						EnemyBehavior behavior = new EnemyBehavior(o, 1, delay, ActivationTypes.AlwaysActivated, FacePlayerBehavior.None);
						baseDifficulty = GameEngine.Game.BaseDifficulty;
						// Both speeds are zeroed, and no gravity is set up, so the stone stays
						// where it is placed.
						o.XSpeed.SetSpeed(0);
						o.YSpeed.SetSpeed(0);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Fire, animSize, new int[] { 0 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.Fire, animSize, new int[] { 2 }, 1, true));
						o.DefineAnimation(AnimType.Special, new Animation(AnimHitType.Fire, animSize, new int[] { 1 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						System.Drawing.RectangleF attackingRect = new System.Drawing.RectangleF(-8, -16, 16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Special).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackingRect;

						//Behavior
						behavior.AddNearAction(new Wait(30)); //0
						// Each cycle waits 30, switches to the Special pose, waits 5, fires one
						// bullet and ends with the same flagged Wait used by the fire flowers.
						behavior.AddNearAction(new PlayAnimation(AnimType.Special));
						behavior.AddNearAction(new Wait(5));
						behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, 1), 2, 0,
							30, 1, false, true));
						behavior.AddNearAction(new Wait(30, true));


						behavior.AddFarAction(new Wait(30));


						// Both distances are 9999, and DeactivateIfFar is off below, so the stone
						// keeps firing wherever the player is.
						behavior.AttackDistance = 9999;
						behavior.AwakenDistance = 9999;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 1);
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.DeactivateIfFar = false;
						o.CurrentDirection = direction;

						// A Down-facing stone is rotated to Right and an Up-facing one to Left.
						// Left and Right leave CurrentRotation untouched.
						if (direction == Direction.Down) {
							o.CurrentRotation = Direction.Right;
						} else if (direction == Direction.Up) {
							o.CurrentRotation = Direction.Left;
						}


						return o;
						#endregion
					}
				// Crystal uses the global level, HP 1 and no color swap. Its damage level argument
				// is fixed at 2.
				case ObjectType.Crystal: {
						#region Crystal
						GameTexture texture = new GameTexture("crystal.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						EnemyBehavior behavior = new EnemyBehavior(o, 1, delay);
						baseDifficulty = GameEngine.Game.BaseDifficulty;
						o.XSpeed.SetSpeed(0);
						o.YSpeed.SetSpeed(0);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Fire, animSize, new int[] { 0, 1 }, 4, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Fire, animSize, new int[] { 0, 1 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.Fire, animSize, new int[] { 0, 1 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						// Only Blue gets a larger 18x18 box. Every other color keeps 16x16.
						if (color == ColorSwaps.Blue) {
							standingSize = new System.Drawing.SizeF(18, 18);
						}
						// Only the Stopped pose receives a hitbox here. Hit and Dying are defined
						// but left without one.
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;


						//Behavior
						behavior.AddNearAction(new Wait(30)); //0
						// Both lists just wait, so the crystal takes no active steps.
						behavior.AddFarAction(new Wait(30));


						behavior.AttackDistance = 9999;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.DeactivateIfFar = false;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 2);
						// Non-solid, with DeactivateIfFar off.
						o.Solid = false;

						return o;
						#endregion
					}
				// Shadow works at level 6 for HP and damage. Yellow's shots use level 7.
				case ObjectType.Shadow: {
						#region Shadow
						baseDifficulty = 6;
						// Shadow's sheet has a Blue base palette, unlike the Red-based enemies
						// above.
						GameTexture texture = new GameTexture("shadow.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Blue, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						// Shadow activates only when facing the player and never turns on its own.
						// Its one FacePlayer-free list means its facing comes from the direction
						// argument.
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay, ActivationTypes.ActivateIfFacing, FacePlayerBehavior.None);
						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.SetSpeed(0);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Shadow, animSize, new int[] { 0 }, 8, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 1 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 2, 3 }, 6, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 4 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 1, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 1, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(18, 12);
						System.Drawing.SizeF attackingSize = new System.Drawing.SizeF(18, 32);
						// The attack rectangle is a 4x4 point at (0, -14).
						System.Drawing.RectangleF attackingRect = new System.Drawing.RectangleF(0, -14, 4, 4);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						// Hit and Attacking use the taller 18x32 box, while the idle poses use
						// 18x12.
						o.GetAnimation(AnimType.Hit).HitboxSize = attackingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = attackingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackingRect;

						//Behavior
						behavior.AddNearAction(new Wait(10)); //0
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new Wait(5));

						// Green and Blue fire one bullet each, at horizontal values 3 and 5.
						// Yellow fires a near shot followed by a MultiAction of far shots. Any
						// other color only plays the Attacking pose and waits 40, without firing.
						if (color == ColorSwaps.Green) {
							behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 3, 0,
							40, 40, false, true));
						} else if (color == ColorSwaps.Blue) {
							behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 5, 0,
							40, 40, false, true));
						} else if (color == ColorSwaps.Yellow) {
							// Yellow's two shots use level 7 (6 plus 1) for damage. They differ
							// only in the fifth argument, 2 for shootFar and 20 for shootNear.
							Shoot shootFar = new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty + 1, (int)color), 6, 0,
							2, 2, false, true);
							Shoot shootNear = new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty + 1, (int)color), 6, 0,
							20, 2, false, true);
							behavior.AddNearAction(shootNear);
							behavior.AddNearAction(new MultiAction(shootFar, 3, 5));
						} else {
							// This branch covers any color that is not Green, Blue or Yellow.
							behavior.AddNearAction(new PlayAnimation(AnimType.Attacking));
							behavior.AddNearAction(new Wait(40));
						}
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new Wait(10));
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(new Wait(60));


						behavior.AddFarAction(new Wait(30));


						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Wait(40));
						// Whatever its color, a hit Shadow fires one bullet at horizontal value 3
						// after its 40 pause.
						behavior.AddHitAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, (int)color), 3, 0,
							40, 40, false, true));
						behavior.AddHitAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddHitAction(new Wait(10));

						o.CurrentDirection = direction;
						// Yellow reacts from 150 and every other color from 100.
						if (color == ColorSwaps.Yellow) {
							behavior.AttackDistance = 150;
						} else {
							behavior.AttackDistance = 100;
						}
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						AddItemDrops(behavior, itemDrops);
						return o;
						#endregion
					}
				// Cyclops takes its HP from levels 3, 9, 10 and 11. Its damage uses level 8, or 9
				// for Blue.
				case ObjectType.Cyclops: {
						#region Cyclops
						GameTexture texture = new GameTexture("cyclops.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Blue, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						baseDifficulty = 8;
						// The HP call does not read baseDifficulty, so the level 8 set just above
						// matters only for damage.
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(3, 9, 10, 11, (int)color), delay);
						if (color == ColorSwaps.Blue) {
							baseDifficulty = 9;
						}

						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.Acceleration = .3f;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 16, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 2, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 2, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2, 3 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2, 3 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(22, 32);
						// An 8x8 attack rectangle at (0, -22) is attached to the Attacking pose
						// only. The Samurai and AirGiant cases reuse the same rectangle.
						System.Drawing.RectangleF attackingRect = new System.Drawing.RectangleF(0, -22, 8, 8);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackingRect;

						//Behavior
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2)); //0
						// Two SetSpeed calls in a row, first (4, 2, false) and then a
						// color-dependent (…, true). Yellow uses 2 for the second and other colors
						// use 1.
						behavior.AddNearAction(new SetSpeed(4, 2, false));
						if (color == ColorSwaps.Yellow) {
							behavior.AddNearAction(new SetSpeed(2, 1, true));
						} else {
							behavior.AddNearAction(new SetSpeed(1, 1, true));
						}
						behavior.AddNearAction(new Wait(300));

						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						// Yellow answers a hit with its own jump, stops, resumes speed and waits
						// only 1. Other colors take the standard recoil and a 40 pause.
						if (color == ColorSwaps.Yellow) {
							behavior.AddHitAction(new Jump(
								new Speed(-3.5f, 2, -3.5f),
								new Speed(-3, 1, 3),
								false, true));
							behavior.AddHitAction(new Stop(true, false, false));
							behavior.AddHitAction(new SetSpeed(1, 1, true));
							behavior.AddHitAction(new Wait(1));
						} else {
							behavior.AddHitAction(new Jump(ActionPresets.Recoil));
							behavior.AddHitAction(new Stop(true, false, false));
							behavior.AddHitAction(new Wait(40));
						}
						// After the recoil, Green fires one CyclopsFireball (MultiAction second
						// argument 1) and Blue fires with argument 3. Yellow fires four
						// MultiActions. Any other color adds no shots.
						if (color == ColorSwaps.Green) {
							behavior.AddHitAction(new MultiAction(new Shoot(ObjectType.CyclopsFireball,
								GetEnemyBulletDamage(baseDifficulty, (int)color), 2, -8,
								1, 1, true, true), 1, 10));
						} else if (color == ColorSwaps.Blue) {
							behavior.AddHitAction(new MultiAction(new Shoot(ObjectType.CyclopsFireball,
								GetEnemyBulletDamage(baseDifficulty, (int)color), 2, -8,
								1, 1, true, true), 3, 10));
						} else if (color == ColorSwaps.Yellow) {
							// Yellow's four volleys use level 7 (8 minus 1) and differ in
							// horizontal value (1, 6.5, 4 and 2), so the fireballs land at
							// different distances.
							behavior.AddHitAction(new MultiAction(new Shoot(ObjectType.CyclopsFireball,
							GetEnemyBulletDamage(baseDifficulty - 1, (int)color), 1, -8,
							1, 1, true, true), 2, 10));
							behavior.AddHitAction(new MultiAction(new Shoot(ObjectType.CyclopsFireball,
								GetEnemyBulletDamage(baseDifficulty - 1, (int)color), 6.5f, -8,
								1, 1, true, true), 2, 10));
							behavior.AddHitAction(new MultiAction(new Shoot(ObjectType.CyclopsFireball,
								GetEnemyBulletDamage(baseDifficulty - 1, (int)color), 4, -8,
								1, 1, true, true), 2, 10));
							behavior.AddHitAction(new MultiAction(new Shoot(ObjectType.CyclopsFireball,
								GetEnemyBulletDamage(baseDifficulty - 1, (int)color), 2, -8,
								1, 1, true, true), 2, 10));
						}

						// A wall triggers TryJump wrapping a jump, so the cyclops tries to hop
						// obstacles instead of reversing.
						behavior.AddHitWallAction(new TryJump(new Jump(
							new Speed(1, 1, 1),
							new Speed(-8, 2, 4),
							true, true)));

						o.CurrentDirection = direction;
						behavior.AttackDistance = 300;
						o.StopsAtBoundries = false;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						AddItemDrops(behavior, itemDrops);
						// Cyclops starts in Stopped2, the pose its near list also selects first.
						o.CurrentAnimation = AnimType.Stopped2;
						return o;
						#endregion
					}
				// Goblin uses level 4, or 9 for any color of integer value 2 or more. Its HP comes
				// from levels 4, 5, 8 and 9.
				case ObjectType.Goblin: {
						#region Goblin
						GameTexture texture = new GameTexture("goblin.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						baseDifficulty = 4;
						if ((int)color >= 2) {
							baseDifficulty = 9;
						}
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(4, 5, 8, 9, (int)color), delay);
						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.Acceleration = 1;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 16, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 2, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF size = new System.Drawing.SizeF(22, 32);
						// standingRect covers the whole 22x32 body (-11, -32) and is shared by
						// Stopped, Stopped2 and Jump. Hit gets no secondary rectangle.
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(-11, -32, 22, 32);
						o.GetAnimation(AnimType.Stopped).HitboxSize = size;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = size;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Hit).HitboxSize = size;
						o.GetAnimation(AnimType.Jump).HitboxSize = size;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = standingRect;

						//Behavior
						behavior.AddNearAction(new SetSpeed(ActionPresets.Gravity)); //0
						// Near steps: gravity, walk, Stopped2 pose, a 60 pause, face, stop
						// horizontally, then a color-dependent attack.
						behavior.AddNearAction(new SetSpeed(1, 1, true));
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new Wait(60));
						behavior.AddNearAction(new FacePlayer());
						behavior.AddNearAction(new Stop(true, false, false));
						// Yellow does a single jump and fires three GoblinArrows 5 apart. Other
						// colors do a MultiAction jump with arguments 3 and 1 and then fire one
						// arrow.
						if (color == ColorSwaps.Yellow) {
							behavior.AddNearAction(new Jump(0, 5, true, false));
							behavior.AddNearAction(new Shoot(ObjectType.GoblinArrow, GetEnemyBulletDamage(baseDifficulty, (int)color), 
								3, 0, 1, 1, false, false));
							behavior.AddNearAction(new Wait(5));
							behavior.AddNearAction(new Shoot(ObjectType.GoblinArrow, GetEnemyBulletDamage(baseDifficulty, (int)color), 
								3, 0, 1, 1, false, false));
							behavior.AddNearAction(new Wait(5));
							behavior.AddNearAction(new Shoot(ObjectType.GoblinArrow, GetEnemyBulletDamage(baseDifficulty, (int)color), 
								3, 0, 1, 1, false, false));
						} else {
							behavior.AddNearAction(new MultiAction(new Jump(0, 5, true, true), 3, 1));
							behavior.AddNearAction(new Shoot(ObjectType.GoblinArrow, GetEnemyBulletDamage(baseDifficulty, (int)color), 
								3, 0, 1, 1, false, false));
						}


						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Wait(40));
						// On a wall the goblin reverses and pauses 20.
						behavior.AddHitWallAction(new Reverse());
						behavior.AddHitWallAction(new Wait(20));

						behavior.AttackDistance = 400;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						// StopsAtLedges keeps it from walking off platforms, and it starts in
						// Stopped2.
						o.StopsAtLedges = true;
						o.CurrentAnimation = AnimType.Stopped2;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// AirGiant uses level 6, or 9 for integer values of 2 or more. Its HP is
				// GetEnemyHP for levels 3, 7, 8 and 9 plus 30.
				case ObjectType.AirGiant: {
						#region AirGiant


						GameTexture texture = new GameTexture("giant.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Green, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						baseDifficulty = 6;
						if ((int)color >= 2) {
							baseDifficulty = 9;
						}
						// The constructor gets 0 instead of delay. The delay is applied below as
						// TimerOffset and as the MoveDownTo offset.
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(3, 7, 8, 9, (int)color) + 30, 0, ActivationTypes.ActivateIfHorizontallyClose, FacePlayerBehavior.AlwaysFace);

						o.XSpeed.Acceleration = 1;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2, 3 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2, 3 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF size = new System.Drawing.SizeF(22, 32);
						// This 8x8 rectangle is attached only to Stopped2, the pose the giant
						// starts in and returns to after a hit.
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(0, -22, 8, 8);
						o.GetAnimation(AnimType.Stopped).HitboxSize = size;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = size;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Hit).HitboxSize = size;

						//Behavior
						behavior.TimerOffset = delay;
						behavior.AddNearAction(new Stop(true, true, true));
						behavior.AddNearAction(new BatReturn());
						behavior.AddNearAction(new FacePlayer());
						behavior.AddNearAction(new MoveDownTo(4, -delay, false));
						// The hover's third argument is 360, the longest in this method's enemy
						// near lists.
						behavior.AddNearAction(new Hover(new Speed(1, 0.2f, 1), new Speed(1, .4f, 1), 360));

						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Bounce(-2, -2));
						behavior.AddHitAction(new Wait(40));
						behavior.AddHitAction(new PlayAnimation(AnimType.Stopped2));
						// After the hit bounce and pause, the giant returns to Stopped2 and sets
						// speed -2, before any color-based shots.
						behavior.AddHitAction(new SetSpeed(-2, false));

						// Green fires one CyclopsFireball and Blue fires with MultiAction argument
						// 3. Integer value 0 and Yellow fire nothing on hit.
						if (color == ColorSwaps.Green) {
							behavior.AddHitAction(new MultiAction(new Shoot(ObjectType.CyclopsFireball, GetEnemyBulletDamage(baseDifficulty, (int)color),
								2, -8, 1, 1, true, false), 1, 10));
						} else if (color == ColorSwaps.Blue) {
							behavior.AddHitAction(new MultiAction(new Shoot(ObjectType.CyclopsFireball, GetEnemyBulletDamage(baseDifficulty, (int)color),
								2, -8, 1, 1, true, false), 3, 10));
						}

						behavior.AttackDistance = 100;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						// Non-solid, like the Bat.
						o.Solid = false;
						o.CurrentAnimation = AnimType.Stopped2;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// Octopus uses level 3 throughout. Only Yellow gets the ActivateIfClose and
				// AlwaysFace constructor.
				case ObjectType.Octopus: {
						#region Octopus
						baseDifficulty = 3;
						GameTexture texture = new GameTexture("octopus.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						EnemyBehavior behavior;
						if (color == ColorSwaps.Yellow) {
							behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay, ActivationTypes.ActivateIfClose, FacePlayerBehavior.AlwaysFace);
						} else {
							behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay);
						}
						// A gentle 0.5 vertical acceleration, the same as Ninja's.
						o.YSpeed.Acceleration = 0.5f;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.Acceleration = .3f;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 6, 15, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 2, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(18, 26);
						// Jump and Stopped share a full-body secondary rectangle (-9, -26, 18,
						// 26). Hit has none.
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(-9, -26, 18, 26);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = standingRect;

						//Behavior
						behavior.AddNearAction(new FacePlayer());
						// Blue and the default branch each make one move, switch to the Jump pose
						// and fire once. Yellow moves, waits 30, drifts and fires a MultiAction
						// with arguments 6 and 15, then stops and sets a new speed.
						if (color == ColorSwaps.Blue) {
							behavior.AddNearAction(new SetSpeed(-3, 3, 0.8f, false));
							behavior.AddNearAction(new PlayAnimation(AnimType.Jump));
							// The horizontal shot value is baseDifficulty minus 1, which is 2
							// here. Blue and Yellow raise bullet damage to level 4, while the
							// default branch stays at 3.
							behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty + 1, (int)color), baseDifficulty - 1, 0, 10, 1, false, false));
						} else if (color == ColorSwaps.Yellow) {
							behavior.AddNearAction(new SetSpeed(-3, 0.5f, 0.3f, false));
							behavior.AddNearAction(new PlayAnimation(AnimType.Jump));
							behavior.AddNearAction(new Wait(30));
							behavior.AddNearAction(new SetSpeed(1, .1f, true));
							behavior.AddNearAction(new MultiAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty + 1, (int)color), baseDifficulty - 1, 0, 10, 1, false, false), 6, 15));
							behavior.AddNearAction(new Stop(true, false, false));
							behavior.AddNearAction(new SetSpeed(4, 1, false));
						} else {
							behavior.AddNearAction(new SetSpeed(-4, 4, 0.8f, false));
							behavior.AddNearAction(new PlayAnimation(AnimType.Jump));
							behavior.AddNearAction(new Shoot(ObjectType.Bullet, GetEnemyBulletDamage(baseDifficulty, (int)color), baseDifficulty - 1, 0, 10, 1, false, false));
						}
						behavior.AddNearAction(new Wait(120));

						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Wait(30));

						// Yellow reacts from 100 and the other colors from 150.
						if (color == ColorSwaps.Yellow) {
							behavior.AttackDistance = 100;
						} else {
							behavior.AttackDistance = 150;
						}
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// Crab paces back and forth at level 3. It turns on a timer through Reverse(30)
				// and on walls through its wall list.
				case ObjectType.Crab: {
						#region Crab
						baseDifficulty = 3;
						GameTexture texture = new GameTexture("crab.bmp", new System.Drawing.Size(16, 16), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay);
						o.YSpeed.Acceleration = 1;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.Acceleration = 1;
						// With a horizontal target speed of 1 and acceleration of 1, the crab
						// starts walking without any action.
						o.XSpeed.TargetSpeed = 1;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;

						// Near steps: walk, Reverse with argument 30, then a 30 pause.
						behavior.AddNearAction(new SetSpeed(1, 1, true));
						behavior.AddNearAction(new Reverse(30));
						behavior.AddNearAction(new Wait(30));

						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());
						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped2));

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						behavior.AddHitAction(new Wait(30));
						behavior.AddHitWallAction(new Reverse());
						behavior.AddHitWallAction(new Wait(30));

						behavior.AttackDistance = 300;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						// StopsAtLedges keeps it on its platform, and it starts in Stopped2, the
						// pose the far list selects.
						o.StopsAtLedges = true;
						o.CurrentAnimation = AnimType.Stopped2;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// Integer value 0 uses level 3, Yellow 6 and every other color 4. This level
				// affects bullet and contact damage but not HP.
				case ObjectType.Roper: {
						#region Roper
						if ((int)color == 0) {
							baseDifficulty = 3;
						} else if (color == ColorSwaps.Yellow) {
							baseDifficulty = 6;
						} else {
							baseDifficulty = 4;
						}
						GameTexture texture = new GameTexture("roper.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						// The caller's delay is discarded and replaced with RandomInt(0, 60), so
						// Ropers placed together do not fire in step.
						delay = Utility.RandomInt(0, 60);
						// HP adds 30 per color step to GetEnemyHP for levels 4, 6, 8 and 9.
						// Integer value 3, for example, adds 90.
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(4, 6, 8, 9, (int)color) + 30 * (int)color, delay);
						o.YSpeed.Acceleration = 1;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.SetSpeed(0);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 1 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						System.Drawing.RectangleF shootingHitbox = new System.Drawing.RectangleF(0, -22, 8, 8);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = shootingHitbox;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;

						//Behavior
						ObjectType bulletType = ObjectType.GravityBullet;
						if (color == ColorSwaps.Yellow) {
							bulletType = ObjectType.BouncingBullet;
						}
						// The two shots differ only in vertical value, -8 against -10. The fourth
						// shot of each cycle is aimed higher.
						Shoot shootAction = new Shoot(bulletType, GetEnemyBulletDamage(baseDifficulty, (int)color), 2, -8,
								1, 8, true, true);
						Shoot shootAction2 = new Shoot(bulletType, GetEnemyBulletDamage(baseDifficulty, (int)color), 2, -10,
								1, 8, true, true);
						// The pause shrinks by 15 per color step but never below 50. Integer value
						// 0 gives 80, 1 gives 65, and both 2 and 3 give 50.
						Wait repeat = new Wait(System.Math.Max(80 - ((int)color * 15), 50));

						// The near list adds the same shootAction, shootAction2 and repeat
						// instances several times rather than creating new ones. Any state those
						// objects hold is shared between their positions in the list.
						behavior.AddNearAction(new FacePlayer()); //0
						behavior.AddNearAction(shootAction);
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(repeat);
						behavior.AddNearAction(new FacePlayer());
						behavior.AddNearAction(shootAction);
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(repeat);
						behavior.AddNearAction(new FacePlayer());
						behavior.AddNearAction(shootAction);
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(repeat);
						behavior.AddNearAction(new FacePlayer());
						behavior.AddNearAction(shootAction2);
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
						behavior.AddNearAction(repeat);

						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Wait(30));

						behavior.AttackDistance = 200;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						AddItemDrops(behavior, itemDrops);
						o.CurrentAnimation = AnimType.Stopped;
						return o;
						#endregion
					}
				// AntLion builds its behavior, and with it its HP, while baseDifficulty is still
				// 3. Yellow (6) and Blue (4) only raise bullet and contact damage.
				case ObjectType.AntLion: {
						#region AntLion
						GameTexture texture = new GameTexture("antlion.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay);
						if (color == ColorSwaps.Yellow) {
							baseDifficulty = 6;
						} else if (color == ColorSwaps.Blue) {
							baseDifficulty = 4;
						}
						o.YSpeed.Acceleration = 1;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.SetSpeed(0);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 1 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						// The attack rectangle is a 16x16 square centred on X (-8) from -16 up,
						// attached to the Attacking pose only.
						System.Drawing.RectangleF shootingHitbox = new System.Drawing.RectangleF(-8, -16, 16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = shootingHitbox;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;


						// speed is a negative vertical value. The single shot after the volley
						// uses speed times 1.5, which is -10.5.
						float speed = -7;
						// The pause drops by 20 per color step: 80 for integer value 0, 60 for 1,
						// 40 for 2 and 20 for 3. It is used both as the MultiAction's third
						// argument and as the pauses between shots.
						int shootDelay = 80 - ((int)color * 20);
						
						// Yellow switches to BouncingBullet, matching the Roper.
						ObjectType bulletType = ObjectType.GravityBullet;
						if (color == ColorSwaps.Yellow) {
							bulletType = ObjectType.BouncingBullet;
						}

						// A MultiAction with arguments 3 and shootDelay fires straight up
						// (horizontal value 0). It is followed by a pause, one higher shot,
						// another pause and a turn.
						behavior.AddNearAction(new MultiAction(
							new Shoot(bulletType, GetEnemyBulletDamage(baseDifficulty, (int)color), 0, speed, 1, 8, true)
						, 3, shootDelay));
						behavior.AddNearAction(new Wait(shootDelay));
						behavior.AddNearAction(new Shoot(bulletType, GetEnemyBulletDamage(baseDifficulty, (int)color), 0, speed * 1.5f, 1, 8, true));
						behavior.AddNearAction(new Wait(shootDelay));
						behavior.AddNearAction(new FacePlayer());

						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Wait(30));

						behavior.AttackDistance = 400;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						AddItemDrops(behavior, itemDrops);
						o.CurrentAnimation = AnimType.Stopped;
						return o;
						#endregion
					}
				// Samurai sets fixed HP per color instead of calling GetEnemyHP. Its damage uses
				// level 8 for bullets and level 11 (8 plus 3) for contact.
				case ObjectType.Samurai: {
						#region Samurai
						int hp = 0;
						GameTexture texture = new GameTexture("samurai.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Green, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						baseDifficulty = 8;
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						// The HP values are 266 for integer value 0, 400 for Green and 522 for
						// Blue.
						if ((int)color == 0) {
							hp = 266;
						} else if (color == ColorSwaps.Green) {
							hp = 400;
						} else if (color == ColorSwaps.Blue) {
							hp = 522;
						}
						// Samurai activates when close and faces the player once when created.
						EnemyBehavior behavior = new EnemyBehavior(o, hp, delay, ActivationTypes.ActivateIfClose, FacePlayerBehavior.FaceWhenCreated);
						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.Acceleration = .3f;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 16, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 2, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(22, 32);
						System.Drawing.RectangleF attackingRect = new System.Drawing.RectangleF(0, -22, 8, 8);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackingRect;

						//Behavior
						behavior.AddNearAction(new SetSpeed(ActionPresets.LightGravity)); //0
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new FacePlayer());
						behavior.AddNearAction(new SetSpeed(1, true));
						behavior.AddNearAction(new Wait(30));
						behavior.AddNearAction(new FacePlayer());
						behavior.AddNearAction(new Jump(0, 3, false, false));
						// After a short hop, a SetSpeed with arguments (2.5f, 1, 0.2f, true) is
						// followed by a 120 pause.
						behavior.AddNearAction(new SetSpeed(2.5f, 1, 0.2f, true));
						behavior.AddNearAction(new Wait(120));

						behavior.AddFarAction(new SetSpeed(ActionPresets.LightGravity));
						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddFarAction(new FacePlayer());
						behavior.AddFarAction(new SetSpeed(1, true));
						behavior.AddFarAction(new Wait(5));

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Wait(20));

						// The player-attack list is used only by Samurai in this method. It jumps
						// back with Jump(-3, 4, …), stops, optionally fires and waits 30.
						behavior.AddPlayerAttackAction(new Jump(-3, 4, true, true));
						behavior.AddPlayerAttackAction(new Stop(true, false, false));
						// Green answers with one BlueBullet and Blue with three at decreasing
						// strengths (4/-7, 3/-6, 2/-5). Other colors only dodge.
						if (color == ColorSwaps.Green) {
							behavior.AddPlayerAttackAction(new Shoot(ObjectType.BlueBullet, GetEnemyBulletDamage(baseDifficulty, (int)color),
								3, -6.5f, 1, 1, true, true));
						} else if (color == ColorSwaps.Blue) {
							behavior.AddPlayerAttackAction(new Shoot(ObjectType.BlueBullet, GetEnemyBulletDamage(baseDifficulty, (int)color),
								4, -7f, 1.5f, 1, true));
							behavior.AddPlayerAttackAction(new Shoot(ObjectType.BlueBullet, GetEnemyBulletDamage(baseDifficulty, (int)color),
								3, -6, 1.5f, 1, true));
							behavior.AddPlayerAttackAction(new Shoot(ObjectType.BlueBullet, GetEnemyBulletDamage(baseDifficulty, (int)color),
								2, -5, 1.5f, 1, true));
						}
						behavior.AddPlayerAttackAction(new Wait(30));

						behavior.AddHitWallAction(new Reverse());
						behavior.AddHitWallAction(new Wait(30));

						behavior.AttackDistance = 100;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						// Contact damage is three levels above baseDifficulty, which is 11 here.
						o.AttackDamage = GetEnemyDamage(baseDifficulty + 3, (int)color);
						o.CurrentAnimation = AnimType.Stopped2;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// Faerie uses level 3, is always active and walks with gravity. It reverses on
				// walls like the Goblin.
				case ObjectType.Faerie: {
						#region Faerie
						baseDifficulty = 3;
						GameTexture texture = new GameTexture("faerie.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Blue, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color), delay, ActivationTypes.AlwaysActivated, FacePlayerBehavior.None);
						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.Acceleration = .3f;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 16, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(18, 22);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;

						//Behavior
						behavior.AddNearAction(new SetSpeed(ActionPresets.Gravity)); //0
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new FacePlayer());
						behavior.AddNearAction(new SetSpeed(1, true));
						// The walk runs for a 300 pause before the near list repeats.
						behavior.AddNearAction(new Wait(300));

						behavior.AddFarAction(new SetSpeed(ActionPresets.Gravity));
						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Wait(40));

						behavior.AddHitWallAction(new Reverse());
						behavior.AddHitWallAction(new Wait(30));

						behavior.AttackDistance = 300;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						o.StopsAtBoundries = false;
						o.CurrentAnimation = AnimType.Stopped2;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// Ninja computes HP at level 7 plus 10 before Yellow lowers baseDifficulty to 6.
				// Yellow therefore has the same HP but lower damage.
				case ObjectType.Ninja: {
						#region Ninja
						baseDifficulty = 7;
						GameTexture texture = new GameTexture("ninja.bmp", new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						EnemyBehavior behavior = new EnemyBehavior(o, GetEnemyHP(baseDifficulty, (int)color) + 10, delay, ActivationTypes.ActivateIfClose, FacePlayerBehavior.AlwaysFace);
						if (color == ColorSwaps.Yellow) {
							baseDifficulty = 6;
						}
						o.YSpeed.Acceleration = 0.5f;
						// A vertical target of 0 with 0.5 acceleration makes the ninja drift
						// toward zero vertical speed instead of falling.
						o.YSpeed.TargetSpeed = 0;
						o.XSpeed.Acceleration = .1f;

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 8, 15, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.None, animSize, new int[] { 1 }, 8, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 2, 3, 4 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(18, 24);
						System.Drawing.RectangleF attackRect = new System.Drawing.RectangleF(-9, -24, 18, 24);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackRect;

						// The level is read after the Yellow change. Star damage is level 7 for
						// Yellow and level 8 for other colors.
						int damage = GetEnemyBulletDamage(baseDifficulty + 1, (int)color);
						//Behavior
						behavior.AddNearAction(new FacePlayer()); //0
						// Yellow throws three stars 10 apart, jumps, waits 60 and throws four
						// diagonal stars. Other colors wait 60, throw one star, wait 10 and jump.
						if (color == ColorSwaps.Yellow) {
							behavior.AddNearAction(new Wait(10));
							behavior.AddNearAction(new Shoot(ObjectType.NinjaStar, damage, 4f, 0, 1, 1, false, true));
							behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
							behavior.AddNearAction(new Wait(10));
							behavior.AddNearAction(new Shoot(ObjectType.NinjaStar, damage, 4f, 0, 1, 1, false, true));
							behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
							behavior.AddNearAction(new Wait(10));
							behavior.AddNearAction(new Shoot(ObjectType.NinjaStar, damage, 4f, 0, 1, 1, false, true));
							behavior.AddNearAction(new PlayAnimation(AnimType.Stopped));
							behavior.AddNearAction(new Jump(new Speed(1.5f, .08f, 0), 
								new Speed(-5, .5f, 4), true, false));
							behavior.AddNearAction(new Wait(60));
							// The four diagonal stars cover every sign combination of ±4
							// horizontal and ±4 vertical.
							behavior.AddNearAction(new Shoot(ObjectType.NinjaStar, damage, 4f, 4f, 0, 1, false));
							behavior.AddNearAction(new Shoot(ObjectType.NinjaStar, damage, -4f, 4f, 0, 1, false));
							behavior.AddNearAction(new Shoot(ObjectType.NinjaStar, damage, 4f, -4f, 0, 1, false));
							behavior.AddNearAction(new Shoot(ObjectType.NinjaStar, damage, -4f, -4f, 0, 1, false));
						} else {
							behavior.AddNearAction(new Wait(60));
							behavior.AddNearAction(new Shoot(ObjectType.NinjaStar, damage, 4f, 0, 1, 1, false, true));
							behavior.AddNearAction(new Wait(10));
							behavior.AddNearAction(new Jump(new Speed(1.5f, .08f, 0), 
								new Speed(-5, .5f, 4), true, true));
						}
						behavior.AddNearAction(new Stop(true, false, true));

						behavior.AddFarAction(new FacePlayer());
						behavior.AddFarAction(new Wait(60));
						behavior.AddFarAction(new Shoot(ObjectType.NinjaStar, damage, 4f, 0, 1, 1, false, true));
						behavior.AddFarAction(new Wait(10));
						// The far list repeats the same split, with a wider first jump Speed value
						// (2.5f against 1.5f).
						if (color == ColorSwaps.Yellow) {
							behavior.AddFarAction(new Jump(new Speed(2.5f, 0.1f, 0), 
								new Speed(-5, 0.5f, 4), true, false));
							behavior.AddFarAction(new Wait(60));
							behavior.AddFarAction(new Shoot(ObjectType.NinjaStar, damage, 4f, 4f, 0, 1, false));
							behavior.AddFarAction(new Shoot(ObjectType.NinjaStar, damage, -4f, 4f, 0, 1, false));
							behavior.AddFarAction(new Shoot(ObjectType.NinjaStar, damage, 4f, -4f, 0, 1, false));
							behavior.AddFarAction(new Shoot(ObjectType.NinjaStar, damage, -4f, -4f, 0, 1, false));
						} else {
							behavior.AddFarAction(new Jump(new Speed(2.5f, 0.1f, 0), 
								new Speed(-5, 0.5f, 4), true, true));
						}
						behavior.AddFarAction(new Stop(true, false, true));

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						// On hit, Yellow waits only 5 and then jumps away. Other colors pause 40.
						if (color == ColorSwaps.Yellow) {
							behavior.AddHitAction(new Wait(5));
							behavior.AddHitAction(new Jump(new Speed(-2.5f, 0.1f, 0), 
								new Speed(-5, 0.5f, 4), true, true));
						} else {
							behavior.AddHitAction(new Wait(40));
						}

						// The near list runs at 80. The AwakenDistance of 150 is set separately.
						behavior.AttackDistance = 80;
						behavior.AwakenDistance = 150;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.CurrentAnimation = AnimType.Stopped;

						AddItemDrops(behavior, itemDrops);
						// Contact damage is two levels above baseDifficulty: 8 for Yellow and 9
						// for other colors.
						o.AttackDamage = GetEnemyDamage(baseDifficulty + 2, (int)color);

						return o;
					}
					#endregion
				// Three skeleton types share one builder and differ in image, level and, for
				// SkeletonBody, hitbox height.
				case ObjectType.Skeleton: case ObjectType.MasterSkeleton: case ObjectType.SkeletonBody: {
						#region Skeleton

						// The three checks below cover every type that reaches this case, so
						// imagePath is always replaced before it is used.
						string imagePath = "";
						if (t == ObjectType.Skeleton) {
							imagePath = "skeleton.bmp";
							baseDifficulty = 9;
						} else if (t == ObjectType.MasterSkeleton) {
							imagePath = "masterskeleton.bmp";
							baseDifficulty = 14;
						} else if (t == ObjectType.SkeletonBody) {
							imagePath = "skeletonbody.bmp";
							baseDifficulty = 5;
						}

						GameTexture texture = new GameTexture(imagePath, new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						// HP is a flat 1 for all three types.
						EnemyBehavior behavior = new EnemyBehavior(o, 1, delay);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, 15, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 2, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 2 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(24, 32);
						// SizeF is a struct, so this changes only the local copy before it is
						// assigned. SkeletonBody's box is 24x24 and the others' is 24x32.
						if (t == ObjectType.SkeletonBody) {
							standingSize.Height = 24;
						}
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;

						//Behavior
						Jump jump = new Jump(5, 8, true, true);
						behavior.AddNearAction(new SetSpeed(ActionPresets.Gravity));
						behavior.AddNearAction(new SetSpeed(1, .5f, true));
						behavior.AddNearAction(new SkeletonAction(jump));
						behavior.AddNearAction(new SetSpeed(1, 1, true));

						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new SetSpeed(ActionPresets.Gravity));
						behavior.AddFarAction(new SetSpeed(1, 1, true));

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Jump(ActionPresets.Recoil));
						behavior.AddHitAction(new Wait(40));

						behavior.AddHitWallAction(new Reverse());
						behavior.AddHitWallAction(new Wait(30));

						// A short 60 reach. StopsAtLedges and StopsAtSides keep it within its
						// platform, while boundaries are not enforced.
						behavior.AttackDistance = 60;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						o.StopsAtLedges = true;
						o.StopsAtBoundries = false;
						o.StopsAtSides = true;
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// Skull and MasterSkull share this builder. Any type other than Skull falls to the
				// else branch and gets the MasterSkull image and level 8.
				case ObjectType.MasterSkull: case ObjectType.Skull: {
						#region Skull
						string imagePath = "";
						if (t == ObjectType.Skull) {
							baseDifficulty = 6;
							imagePath = "skull.bmp";
						} else {
							baseDifficulty = 8;
							imagePath = "masterskull.bmp";
						}

						GameTexture texture = new GameTexture(imagePath, new System.Drawing.Size(32, 32), ColorSwaps.Red, color, TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						// Skulls are always active, face the player once when created, and have HP
						// 1.
						EnemyBehavior behavior = new EnemyBehavior(o, 1, delay, ActivationTypes.AlwaysActivated, FacePlayerBehavior.FaceWhenCreated);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 8, 15, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 8, 15, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.None, animSize, new int[] { 1 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 1 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;

						//Behavior
						behavior.AddNearAction(new SetSpeed(1, .5f, true));
						behavior.AddNearAction(new Wait(120));
						behavior.AddNearAction(new Stop(true, false, true));
						behavior.AddNearAction(new Jump(new Speed(3, .5f, -3), false, false, false));
						behavior.AddNearAction(new Wait(55));
						behavior.AddNearAction(new Stop(true, true, true));

						behavior.AddFarAction(new Wait(5));
						behavior.AddFarAction(new FacePlayer());
						behavior.AddFarAction(new SetSpeed(1.5f, 1, true));

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new FacePlayer());
						behavior.AddHitAction(new Stop(true, false, false));
						behavior.AddHitAction(new Wait(40));

						behavior.AddHitWallAction(new Reverse());
						behavior.AddHitWallAction(new Wait(30));

						behavior.AttackDistance = 120;
						o.SetBehavior(behavior);
						o.ObjClass = ObjectClass.Enemy;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						// Non-solid, so skulls pass through terrain.
						o.Solid = false;
						o.CurrentDirection = direction;
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);


						return o;
					}
					#endregion
				// MechaDragon is a boss with fixed HP 2000 and level 5. It always faces Left
				// whatever direction is passed.
				case ObjectType.MechaDragon: {
						#region MechaDragon
						GameTexture texture = new GameTexture("mecha.bmp", new System.Drawing.Size(64, 72), TextureDisposePolicy.DisposeOnTileChange);
						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(64, 72);
						baseDifficulty = 5;

						// ObjClass is set to Boss before the animations. Unlike the enemy cases,
						// it is not reassigned near the end.
						o.ObjClass = ObjectClass.Boss;


						//Behavior
						o.YSpeed.Acceleration = 1;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.SetSpeed(0);

						// The idle Stopped pose and the Hit pose are Invincible. Stopped2 and
						// Attacking are HeadOnly, and Dying is None, so the dragon can be damaged
						// only in the poses its actions switch to.
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Invincible, animSize, new int[] { 3 }, 8, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 3, 2 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 1 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Invincible, animSize, new int[] { 0 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(56, 72);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(8, -64, 24, 24);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = standingRect;

						// The boss HP values are fixed (2000 here) and independent of color.
						EnemyBehavior behavior = new EnemyBehavior(o, 2000, delay);
						o.CurrentDirection = Direction.Left;

						behavior.AddFarAction(new Wait(10));

						// One MultiAction firing MechaFireball with the LizardFire sound is stored
						// once. It is added to both the near list and the hit list, so the same
						// instance runs in both.
						MultiAction attackSequence = new MultiAction(new Shoot(ObjectType.MechaFireball, GetEnemyBulletDamage(baseDifficulty, 2), 6, 4, 1, 1, false, true, SoundEffects.LizardFire), 10, 3);
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new MechaDragonMotion());
						behavior.AddNearAction(new Stop(true, true, false));
						behavior.AddNearAction(attackSequence);
						behavior.AddNearAction(new Wait(20));

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Jump(ActionPresets.BossRecoil));
						behavior.AddHitAction(new Wait(40));
						behavior.AddHitAction(new Stop(true, true, false));

						// A hit ends with the same attack sequence, so striking the boss triggers
						// a counter-volley after the recoil and a 40 pause.
						behavior.AddHitAction(attackSequence);
						behavior.AddHitAction(new Wait(20));

						behavior.AttackDistance = 1000;
						o.SetBehavior(behavior);
						o.StopsAtBoundries = true;
						// The fixed second argument 2 makes contact damage independent of color.
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 2);
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// MummyDragon is a boss with HP 200 and level 5. Its damage passes the color's
				// integer value, unlike the Mecha dragons.
				case ObjectType.MummyDragon: {
						#region MummyDragon
						baseDifficulty = 5;
						GameTexture texture = new GameTexture("mummydragon.bmp", new System.Drawing.Size(64, 64), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(64, 64);

						o.ObjClass = ObjectClass.Boss;

						o.YSpeed.Acceleration = 1;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.SetSpeed(0);

						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Invincible, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 2 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Invincible, animSize, new int[] { 3 }, 4, true));
						// Dying carries AnimHitType.Fire here, where MechaDragon's Dying pose is
						// None.
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.Fire, animSize, new int[] { 3 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(56, 72);
						// attackSquare (16, -48) belongs to the Attacking pose, and standingRect
						// (8, -56) to Stopped2 and Dying.
						System.Drawing.RectangleF attackSquare = new System.Drawing.RectangleF(16, -48, 16, 8);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(8, -56, 16, 8);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackSquare;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = standingRect;

						EnemyBehavior behavior = new EnemyBehavior(o, 200, delay);
						o.CurrentDirection = Direction.Left;

						behavior.AddFarAction(new Wait(10));
						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped2));

						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new MummyDragonMotion());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Jump(ActionPresets.BossRecoil));
						behavior.AddHitAction(new Wait(40));
						// After the recoil, the boss moves at (-2, -3) for a 3 pause and is then
						// set to (0, 0).
						behavior.AddHitAction(new SetSpeed(-2, -3, false));
						behavior.AddHitAction(new Wait(3));
						behavior.AddHitAction(new SetSpeed(0, 0, false));

						o.AttackDamage = GetEnemyDamage(baseDifficulty, (int)color);
						behavior.AttackDistance = 1000;
						o.SetBehavior(behavior);
						o.StopsAtBoundries = true;
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// ZombieDragon is a boss with HP 1200 and level 8. It is non-solid and not held by
				// boundaries.
				case ObjectType.ZombieDragon: {
						#region ZombieDragon
						baseDifficulty = 8;
						GameTexture texture = new GameTexture("dragonzombie.bmp", new System.Drawing.Size(64, 64), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);


						System.Drawing.Size animSize = new System.Drawing.Size(64, 64);

						o.ObjClass = ObjectClass.Boss;

						// Only Stopped is HeadOnly. Stopped2, Attacking, Hit and Dying all carry
						// Fire.
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 1, 2 }, 8, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.Fire, animSize, new int[] { 0 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.Fire, animSize, new int[] { 3, 4 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Fire, animSize, new int[] { 5 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.Fire, animSize, new int[] { 5 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(32, 64);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(12, -48, 16, 16);
						System.Drawing.RectangleF attackSquare = new System.Drawing.RectangleF(16, -40, 16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackSquare;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = attackSquare;

						EnemyBehavior behavior = new EnemyBehavior(o, 1200, delay);
						o.CurrentDirection = Direction.Left;

						behavior.AddFarAction(new Wait(10));

						behavior.AddNearAction(new ZombieDragonMotion());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Jump(ActionPresets.BossRecoil));
						behavior.AddHitAction(new Wait(40));
						behavior.AddHitAction(new PlayAnimation(AnimType.Stopped2));
						// After a hit it returns to Stopped2 and sets speed with (2, 2, 2, false).
						behavior.AddHitAction(new SetSpeed(2, 2, 2, false));

						// Contact damage uses level 8 with a fixed 0 second argument.
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 0);
						behavior.AttackDistance = 1000;
						o.SetBehavior(behavior);
						o.StopsAtBoundries = false;
						o.Solid = false;
						o.CurrentAnimation = AnimType.Stopped2;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// PirateDragon is a boss with HP 1500 and zero starting speed. Its contact damage
				// uses the literal arguments (5, 1), never reading baseDifficulty.
				case ObjectType.PirateDragon: {
						#region PirateDragon
						GameTexture texture = new GameTexture("piratedragon.bmp", new System.Drawing.Size(72, 72), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(72, 72);

						o.ObjClass = ObjectClass.Boss;

						o.XSpeed.SetSpeed(0);
						o.YSpeed.SetSpeed(0);

						// interval is the shared fifth argument for the four HeadOnly poses, and
						// Hit and Dying use the shorter constructor.
						int interval = 32;
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 0, 1 }, 8, interval, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 2, 3 }, 8, interval, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 4, 5 }, 8, interval, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 6 }, 8, interval, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Invincible, animSize, new int[] { 7 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.Fire, animSize, new int[] { 7 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(32, 72);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(0, -64, 24, 16);
						System.Drawing.RectangleF attackSquare = new System.Drawing.RectangleF(24, -72, 8, 8);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = attackSquare;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = attackSquare;

						EnemyBehavior behavior = new EnemyBehavior(o, 1500, delay);
						o.CurrentDirection = Direction.Left;

						behavior.AddFarAction(new Wait(10));
						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped2));

						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new PirateDragonMotion());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Jump(ActionPresets.BossRecoil));
						// After a hit the boss pauses only 5, the shortest boss recovery here.
						behavior.AddHitAction(new Wait(5));
						o.AttackDamage = GetEnemyDamage(5, 1);
						behavior.AttackDistance = 1000;
						o.SetBehavior(behavior);
						o.StopsAtBoundries = true;
						o.Solid = true;
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// DaiymoDragon is a boss with HP 3000 and a tall 64x96 sheet. Its contact damage
				// uses the fixed arguments (7, 2).
				case ObjectType.DaiymoDragon: {
						#region DaiymoDragon
						GameTexture texture = new GameTexture("daiymodragon.bmp", new System.Drawing.Size(64, 96), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(64, 96);

						o.ObjClass = ObjectClass.Boss;

						o.XSpeed.SetSpeed(0);
						o.YSpeed.SetSpeed(0);

						int interval = 24;
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 2 }, 8, interval, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.Fire, animSize, new int[] { 0, 1 }, 8, interval, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 2, 1, 3 }, 4, interval, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Invincible, animSize, new int[] { 4 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.Fire, animSize, new int[] { 4 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(24, 48);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(0, -64, 20, 20);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = standingRect;
						// Attacking is built looping but has Repeat turned off afterwards.
						o.GetAnimation(AnimType.Attacking).Repeat = false;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = standingRect;

						EnemyBehavior behavior = new EnemyBehavior(o, 3000, delay);
						o.CurrentDirection = Direction.Left;

						behavior.AddFarAction(new Wait(10));
						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped2));

						behavior.AddNearAction(new DaiymoDragonMotion());

						behavior.AddHitAction(new Wait(1));
						// Instead of BossRecoil, a hit uses a Jump with Speed(-2, 0.5f, 0) and
						// three false flags, then a 20 pause.
						behavior.AddHitAction(new Jump(new Speed(-2, 0.5f, 0), true, false, false));
						behavior.AddHitAction(new Wait(20));
						o.AttackDamage = GetEnemyDamage(7, 2);
						behavior.AttackDistance = 1000;
						// Both distances are 1000, so the boss wakes and acts from far away.
						behavior.AwakenDistance = 1000;
						o.SetBehavior(behavior);
						o.StopsAtBoundries = true;
						o.Solid = true;
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// VampireDragon is a boss with HP 3000 and level 10. It starts already moving at
				// -2 horizontally and runs VampireDragonFlee after every hit.
				case ObjectType.VampireDragon: {
						#region VampireDragon
						GameTexture texture = new GameTexture("vampireDragon.bmp", new System.Drawing.Size(72, 72), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(72, 72);

						baseDifficulty = 10;
						o.ObjClass = ObjectClass.Boss;

						o.XSpeed.SetSpeed(-2);
						o.YSpeed.SetSpeed(0);

						int interval = 42;
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 0, 1 }, 8, interval, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 2, 3 }, 4, interval, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Invincible, animSize, new int[] { 4 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 4 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(24, 64);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(-8, -40, 20, 20);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = standingRect;

						EnemyBehavior behavior = new EnemyBehavior(o, 3000, delay);
						o.CurrentDirection = Direction.Left;

						behavior.AddFarAction(new Wait(10));
						behavior.AddFarAction(new PlayAnimation(AnimType.Stopped));

						behavior.AddNearAction(new VampireDragonMotion());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Jump(ActionPresets.BossRecoil));
						behavior.AddHitAction(new Wait(20));
						behavior.AddHitAction(new VampireDragonFlee());
						// Contact damage uses level 7 (10 minus 3) with second argument 3.
						o.AttackDamage = GetEnemyDamage(baseDifficulty - 3, 3);
						// 9000 is the largest attack distance in this method.
						behavior.AttackDistance = 9000;
						o.SetBehavior(behavior);
						// With boundaries, sides, solidity and far-deactivation all off, the boss
						// can travel freely outside the normal play area.
						o.StopsAtBoundries = false;
						o.StopsAtSides = false;
						o.Solid = false;
						o.DeactivateIfFar = false;
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// MechaDragonX reuses MechaDragon's sheet and layout at level 12. It fires
				// MechaFireball2, which is built solid, and its MultiAction second argument is 5
				// instead of 10.
				case ObjectType.MechaDragonX: {
						#region MechaDragonX
						GameTexture texture = new GameTexture("mecha.bmp", new System.Drawing.Size(64, 72), TextureDisposePolicy.DisposeOnTileChange);
						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(64, 72);
						baseDifficulty = 12;

						o.ObjClass = ObjectClass.Boss;


						//Behavior
						o.YSpeed.Acceleration = 1;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.SetSpeed(0);

						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Invincible, animSize, new int[] { 3 }, 8, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 3, 2 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 1 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Invincible, animSize, new int[] { 0 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(56, 72);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(8, -64, 24, 24);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = standingRect;

						EnemyBehavior behavior = new EnemyBehavior(o, 2000, delay);
						o.CurrentDirection = Direction.Left;

						behavior.AddFarAction(new Wait(10));

						// As with MechaDragon, one shared attackSequence instance serves both the
						// near and the hit lists.
						MultiAction attackSequence = new MultiAction(new Shoot(ObjectType.MechaFireball2, GetEnemyBulletDamage(baseDifficulty, 2), 6, 4, 1, 1, false, true, SoundEffects.LizardFire), 5, 3);
						behavior.AddNearAction(new PlayAnimation(AnimType.Stopped2));
						behavior.AddNearAction(new MechaDragonXMotion());
						behavior.AddNearAction(new Stop(true, true, false));
						behavior.AddNearAction(attackSequence);
						behavior.AddNearAction(new Wait(20));

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Jump(ActionPresets.BossRecoil));
						behavior.AddHitAction(new Wait(40));
						behavior.AddHitAction(new Stop(true, true, false));
						// Unlike MechaDragon, the hit list adds a SetSpeed(1.5f, 0, .1f, true)
						// before the counter-volley.
						behavior.AddHitAction(new SetSpeed(1.5f, 0, .1f, true));

						behavior.AddHitAction(attackSequence);
						behavior.AddHitAction(new Wait(20));

						behavior.AttackDistance = 1000;
						o.SetBehavior(behavior);
						o.StopsAtBoundries = true;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 2);
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// FinalDragon is a boss with HP 5000 and level 12. It is always active and always
				// facing, and it never deactivates when far.
				case ObjectType.FinalDragon: {
						#region FinalDragon
						GameTexture texture = new GameTexture("mechaX.bmp", new System.Drawing.Size(128, 128), TextureDisposePolicy.DisposeOnTileChange);
						GameObject o = new GameObject(texture, t, color);
						// The animation cell is 128x112 while the texture is loaded with a 128x128
						// cell size.
						System.Drawing.Size animSize = new System.Drawing.Size(128, 112);
						baseDifficulty = 12;

						o.ObjClass = ObjectClass.Boss;

						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 0, 1 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 2 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Invincible, animSize, new int[] { 3 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 3 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(32, 64);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(4, -72, 24, 24);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = standingRect;

						// Its only near action is FinalDragonMotion, and a hit ends with a full
						// stop on two axes.
						EnemyBehavior behavior = new EnemyBehavior(o, 5000, delay, ActivationTypes.AlwaysActivated, FacePlayerBehavior.AlwaysFace);
						o.CurrentDirection = Direction.Left;
						behavior.AddFarAction(new Wait(5));


						behavior.AddNearAction(new FinalDragonMotion());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Jump(ActionPresets.BossRecoil));
						behavior.AddHitAction(new Wait(40));
						behavior.AddHitAction(new Stop(true, true, false));

						behavior.AttackDistance = 5000;
						o.SetBehavior(behavior);
						o.StopsAtBoundries = false;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 2);
						o.DeactivateIfFar = false;
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// PolarDragon is a boss with HP 2500 and level 6, always active and facing. It has
				// a lowered DuckingAndAttacking pose.
				case ObjectType.PolarDragon: {
						#region PolarDragon
						GameTexture texture = new GameTexture("polardragon.bmp", new System.Drawing.Size(128, 128), TextureDisposePolicy.DisposeOnTileChange);
						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(128, 128);
						baseDifficulty = 6;

						o.ObjClass = ObjectClass.Boss;

						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 0 }, 8, true));
						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 1, 2 }, 8, true));
						o.DefineAnimation(AnimType.Attacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 3 }, 8, true));
						o.DefineAnimation(AnimType.DuckingAndAttacking, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 4 }, 8, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.HeadOnly, animSize, new int[] { 6 }, 8, true));
						o.DefineAnimation(AnimType.Hit, new Animation(AnimHitType.Invincible, animSize, new int[] { 5 }, 4, true));
						o.DefineAnimation(AnimType.Dying, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 4, true));

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(64, 76);
						System.Drawing.RectangleF standingRect = new System.Drawing.RectangleF(8, -80, 24, 24);
						// The ducking pose uses a 64x64 box and moves the secondary rectangle down
						// from -80 to -50.
						System.Drawing.SizeF ductingStandingSize = new System.Drawing.SizeF(64, 64);
						System.Drawing.RectangleF ductingStandingRect = new System.Drawing.RectangleF(8, -50, 24, 24);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Jump).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.Attacking).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Attacking).SecondaryCollisionRectangle = standingRect;
						o.GetAnimation(AnimType.DuckingAndAttacking).HitboxSize = ductingStandingSize;
						o.GetAnimation(AnimType.DuckingAndAttacking).SecondaryCollisionRectangle = ductingStandingRect;
						o.GetAnimation(AnimType.Hit).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Dying).SecondaryCollisionRectangle = standingRect;

						EnemyBehavior behavior = new EnemyBehavior(o, 2500, delay, ActivationTypes.AlwaysActivated, FacePlayerBehavior.AlwaysFace);
						o.CurrentDirection = Direction.Left;
						behavior.AddFarAction(new Wait(5));


						behavior.AddNearAction(new PolarDragonMotion());

						behavior.AddHitAction(new Wait(1));
						behavior.AddHitAction(new Jump(ActionPresets.BossRecoil));
						behavior.AddHitAction(new Wait(10));
						behavior.AddHitAction(new Stop(true, true, false));

						behavior.AttackDistance = 5000;
						o.SetBehavior(behavior);
						o.StopsAtBoundries = false;
						o.AttackDamage = GetEnemyDamage(baseDifficulty, 2);
						o.DeactivateIfFar = false;
						o.CurrentAnimation = AnimType.Stopped;
						AddItemDrops(behavior, itemDrops);
						return o;
					}
					#endregion
				// TransformSpirit is a Special object whose behavior carries the ObjectType the
				// player will turn into. Its texture is never disposed.
				case ObjectType.TransformSpirit: {
						GameTexture texture = new GameTexture("spirit.bmp", new System.Drawing.Size(32, 32), ColorSwaps.CaveAlternate, color, TextureDisposePolicy.NeverDispose);
						GameObject o = new GameObject(texture, t, color);
						System.Drawing.Size animSize = new System.Drawing.Size(32, 32);
						o.ObjClass = ObjectClass.Special;
						// The six-entry list runs up 0 to 3 and back down through 2 and 1.
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1, 2, 3, 2, 1 }, 4, true));
						o.GetAnimation(AnimType.Stopped).HitboxSize = new System.Drawing.SizeF(24, 24);
						TransformSpiritBehavior behavior;
						if (GameEngine.Game.GetPlayer().Type == ObjectType.Fox) { //Special case to avoid an error with the first transformation
							behavior = new TransformSpiritBehavior(o, ObjectType.Fox);
						} else {
							// The target is the ObjectType whose integer value is one above
							// LatestTransform, so the result depends on the enum's member order.
							// Reordering ObjectType changes which form is granted.
							behavior = new TransformSpiritBehavior(o, (ObjectType)((int)GameEngine.Game.GetPlayerStats().LatestTransform + 1));
						}
						o.SetBehavior(behavior);
						// The spirit's damage uses fixed arguments (8, 2).
						o.AttackDamage = GetEnemyDamage(8, 2);
						o.StopsAtBoundries = false;
						o.DeactivateIfFar = false;
						return o;
					}
				// Coin and Stone load items.bmp with DisposeOnTileChange, while the other items
				// loading it use NeverDispose.
				case ObjectType.Coin: {
						#region Coin
						GameTexture texture = new GameTexture("items.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						o.YSpeed.TargetSpeed = 4;
						o.YSpeed.Acceleration = 1;
						// The coin starts with a negative vertical speed, which the Spark case
						// shows is upward. The acceleration of 1 then pulls it toward a target of
						// 4, so it pops up before falling.
						o.YSpeed.CurrentSpeed = -5;
						// The coin passes 8 as the second ItemBehavior argument. Every other item
						// here passes 0, and all pass 180 as the third except MysteryBlock.
						ItemBehavior behavior = new ItemBehavior(o, 8, 180);
						o.SetBehavior(behavior);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 1, 2, 3, 4 }, 8, true));
						// Coins make a sound when dropped, while Stone, Key, Heart and LargeHeart
						// use SoundEffects.Nothing.
						behavior.DropSound = SoundEffects.DropItem;
						behavior.CollectSound = SoundEffects.GetMoney;

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.StopsAtBoundries = false;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.Stone: {
						#region Stone
						GameTexture texture = new GameTexture("items.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						o.YSpeed.TargetSpeed = 4;
						// Stone falls with acceleration 2, twice the coin's.
						o.YSpeed.Acceleration = 2;
						o.YSpeed.CurrentSpeed = -5;
						ItemBehavior behavior = new ItemBehavior(o, 0, 180);
						o.SetBehavior(behavior);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0 }, 8, true));
						behavior.DropSound = SoundEffects.Nothing;
						behavior.CollectSound = SoundEffects.GetItem;

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.StopsAtBoundries = false;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.MoneyBag: {
						#region MoneyBag
						GameTexture texture = new GameTexture("items.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						o.YSpeed.TargetSpeed = 4;
						o.YSpeed.Acceleration = 1;
						o.YSpeed.CurrentSpeed = -5;
						ItemBehavior behavior = new ItemBehavior(o, 0, 180);
						o.SetBehavior(behavior);

						o.DefineAnimation(AnimType.Stopped2, new Animation(AnimHitType.None, animSize, new int[] { 8 }, 8, true));
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 6, 7, 8 }, 8, true));
						o.DefineAnimation(AnimType.Jump, new Animation(AnimHitType.None, animSize, new int[] { 6 }, 8, true));
						// MoneyBag starts in the Jump pose. Its Stopped pose runs 6, 7, 8 once
						// because Repeat is turned off below, and Stopped2 holds index 8.
						o.CurrentAnimation = AnimType.Jump;
						//Behavior
						behavior.DropSound = SoundEffects.DropItem;
						behavior.CollectSound = SoundEffects.GetMoney;

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped).Repeat = false;
						o.GetAnimation(AnimType.Jump).HitboxSize = standingSize;
						o.GetAnimation(AnimType.Stopped2).HitboxSize = standingSize;
						o.StopsAtBoundries = false;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.ExtraHeart: {
						#region ExtraHeart
						GameTexture texture = new GameTexture("items.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						// ExtraHeart sets no speeds, unlike the dropped items above.
						ItemBehavior behavior = new ItemBehavior(o, 0, 180);
						o.SetBehavior(behavior);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 11 }, 8, true));
						behavior.DropSound = SoundEffects.DropItem;
						behavior.CollectSound = SoundEffects.GetItem;

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.Key: {
						#region Key
						// Key loads cursor.bmp and builds its Stopped pose with the Point-based
						// Animation constructor, not an index list.
						GameTexture texture = new GameTexture("cursor.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						ItemBehavior behavior = new ItemBehavior(o, 0, 180);
						o.SetBehavior(behavior);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(new System.Drawing.Point(1, 1), animSize));
						behavior.DropSound = SoundEffects.Nothing;
						behavior.CollectSound = SoundEffects.GetItem;

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.Heart: {
						#region Heart
						GameTexture texture = new GameTexture("items.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						o.YSpeed.TargetSpeed = 4;
						o.YSpeed.Acceleration = 2;
						o.YSpeed.CurrentSpeed = -4;
						ItemBehavior behavior = new ItemBehavior(o, 0, 180);
						// Value is computed once at creation as a quarter of the player's MaxHP,
						// so a MaxHP of 20 gives 5. Later MaxHP changes do not alter a heart
						// already spawned.
						behavior.Value = GameEngine.Game.GetPlayerStats().MaxHP / 4;
						behavior.DropSound = SoundEffects.Nothing;
						behavior.CollectSound = SoundEffects.GetHeart;
						o.SetBehavior(behavior);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 8, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.SalamanderCross: {
						#region SalamanderCross
						GameTexture texture = new GameTexture("salamandercross.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						o.XSpeed.SetSpeed(0);
						o.YSpeed.SetSpeed(0);

						// SalamanderCross is stationary (both speeds 0) and uses its own
						// SalamanderCrossBehavior instead of ItemBehavior.
						SalamanderCrossBehavior behavior = new SalamanderCrossBehavior(o);
						o.SetBehavior(behavior);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1 }, 8, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.LargeHeart: {
						#region LargeHeart
						GameTexture texture = new GameTexture("items.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						o.YSpeed.TargetSpeed = 4;
						o.YSpeed.Acceleration = 2;
						o.YSpeed.CurrentSpeed = -4;
						ItemBehavior behavior = new ItemBehavior(o, 0, 180);
						// LargeHeart's Value is a flat 5, where Heart scales with MaxHP.
						behavior.Value = 5;
						behavior.DropSound = SoundEffects.Nothing;
						behavior.CollectSound = SoundEffects.GetHeart;
						o.SetBehavior(behavior);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 10 }, 8, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.Tornado: {
						#region Tornado
						// Tornado's owner is always the player object, which supplies its spawn
						// point, direction and damage.
						GameObject owner = GameEngine.Game.GetPlayer();
						GameTexture texture = new GameTexture("tornado.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Sword, animSize, new int[] { 0, 1, 2 }, 4, true));

						// The spawn point comes from the owner for this projectile's cell size, so
						// it must be computed after animSize is known.
						o.Location = owner.GetProjectileSpawnLocation(animSize);
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.CurrentDirection = owner.CurrentDirection;
						o.YSpeed.Acceleration = 2;
						o.YSpeed.TargetSpeed = 4;
						o.XSpeed.Acceleration = 3;
						o.SetBehavior(new TornadoBehavior(o, owner));
						o.ObjClass = ObjectClass.PlayerProjectile;
						// The tornado copies the player's AttackDamage once, at creation.
						o.AttackDamage = owner.AttackDamage;
						o.StopsAtBoundries = false;
						return o;
						#endregion
					}
				case ObjectType.Boomerang: {
						#region Boomerang
						GameObject owner = GameEngine.Game.GetPlayer();
						GameTexture texture = new GameTexture("boomerang.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Sword, animSize, new int[] { 0, 1, 2, 3 }, 4, true));
						o.Location = owner.GetProjectileSpawnLocation(animSize);

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.CurrentDirection = owner.CurrentDirection;
						o.SetBehavior(new BoomerangBehavior(o, owner));
						o.Solid = false;
						o.ObjClass = ObjectClass.PlayerProjectile;
						// Boomerang deals half the player's AttackDamage at creation, so 8 becomes
						// 4.
						o.AttackDamage = GameEngine.Game.GetPlayer().AttackDamage / 2;
						o.StopsAtBoundries = false;
						o.StopsAtSides = false;
						// DestroyIFFar removes it once it is far away, and it ignores sides and
						// boundaries.
						o.DestroyIFFar = true;
						return o;
						#endregion
					}
				case ObjectType.MysteryBlock: {
						#region MysteryBlock
						// The block's texture uses DisposeOnSceneChange, the only case in this
						// method with that policy.
						GameObject o = new GameObject(new GameTexture("cursor.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnSceneChange),
							ObjectType.MysteryBlock);
						// The third ItemBehavior argument is 9999 here, against 180 for the other
						// items.
						o.SetBehavior(new ItemBehavior(o, 0, 9999));
						o.DefineAnimation(AnimType.Stopped, new Animation(new System.Drawing.Point(3, 2), new System.Drawing.Size(16, 16)));
						o.GetAnimation(AnimType.Stopped).HitboxSize = new System.Drawing.SizeF(16, 16);
						// The block is solid and starts with a small upward speed of -1.
						o.Solid = true;
						o.YSpeed.TargetSpeed = 4;
						o.YSpeed.CurrentSpeed = -1;
						o.YSpeed.Acceleration = 1;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				case ObjectType.LavaSplash: {
						#region LavaSplash
						//A dummy object used to create the appropriate sounds for a lava splash
						GameObject o = new GameObject(null, ObjectType.LavaSplash);
						// The splash's damage uses the global BaseDifficulty with second argument
						// 1.
						o.AttackDamage = GetEnemyDamage(GameEngine.Game.BaseDifficulty, 1);
						return o;
						#endregion
					}
				case ObjectType.Explosion: {
						#region Explosion
						GameTexture texture = new GameTexture("explosion.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);

						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 0, 1, 2, 3, 4, 5 }, 8, false));

						// The explosion reuses BulletBehavior with 48 as its time value and both
						// flags false, and is classed Special.
						o.SetBehavior(new BulletBehavior(o, 48, false, false));
						o.ObjClass = ObjectClass.Special;
						return o;
						#endregion
					}
				// One builder serves all listed projectile types. The if chain picks a texture and
				// lifetime, then a switch after the common setup adjusts solidity, class and
				// damage per type.
				case ObjectType.LizardFire: case ObjectType.Bullet: case ObjectType.BlueBullet: case ObjectType.GravityBullet:
				case ObjectType.BouncingBullet:
				case ObjectType.CyclopsFireball: case ObjectType.MechaFireball: case ObjectType.MechaFireball2: case ObjectType.ExplodingFireball:
				case ObjectType.SmogFireball:case ObjectType.SmogFireball2: case ObjectType.SmogFireball3:
				case ObjectType.GoblinArrow:case ObjectType.NinjaStar:case ObjectType.MummySmoke:case ObjectType.ZombieBreath:
				case ObjectType.PirateHook:case ObjectType.Orb:case ObjectType.VampireFire:case ObjectType.IceBreath:
				case ObjectType.BossDieStar: case ObjectType.AirBubble: case ObjectType.Fireball: case ObjectType.Arrow: {
						#region Bullet
						// owner is always the player object, even for enemy bullets. Only
						// Fireball, LizardFire and Arrow read it.
						GameObject owner = GameEngine.Game.GetPlayer();
						// Set to true for the Mecha fireballs, ExplodingFireball, MummySmoke,
						// IceBreath, ZombieBreath, PirateHook, Orb and VampireFire. It is passed
						// to BulletBehavior below.
						bool shouldFaceWhenCreated = false;

						// The default of 120 stays for the Cyclops and Mecha fireballs,
						// ExplodingFireball and GoblinArrow, which set no time of their own.
						int time = 120;
						GameTexture texture = null;
						// Every type listed on the case labels has a branch in this chain, so
						// texture is never left null before XCells is read below.
						if (t == ObjectType.Bullet || t == ObjectType.GravityBullet) {
							texture = new GameTexture("shot.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 120;
						} else if (t == ObjectType.BouncingBullet) {
							texture = new GameTexture("shot.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 300;
						} else if (t == ObjectType.BlueBullet) {
							texture = new GameTexture("blueshot.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 300;
						} else if (t == ObjectType.CyclopsFireball || t == ObjectType.MechaFireball || t == ObjectType.MechaFireball2 || t == ObjectType.ExplodingFireball) { //Enemy projectiles
							// CyclopsFireball is the one type in this branch that does not face
							// when created.
							shouldFaceWhenCreated = (t != ObjectType.CyclopsFireball);
							texture = new GameTexture("cyclopsFire.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
						} else if (t == ObjectType.GoblinArrow) {
							texture = new GameTexture("goblinArrow.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
						} else if (t == ObjectType.SmogFireball || t == ObjectType.SmogFireball2 || t == ObjectType.SmogFireball3) {
							texture = new GameTexture("smogFireball.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 300;
						} else if (t == ObjectType.MummySmoke) {
							texture = new GameTexture("mummysmoke.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 120;
							shouldFaceWhenCreated = true;
						} else if (t == ObjectType.IceBreath) {
							texture = new GameTexture("icebreath.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 120;
							shouldFaceWhenCreated = true;
						} else if (t == ObjectType.ZombieBreath) {
							texture = new GameTexture("zombiebullet.bmp", new System.Drawing.Size(32, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 300;
							shouldFaceWhenCreated = true;
						} else if (t == ObjectType.BossDieStar) {
							texture = new GameTexture("star.bmp", new System.Drawing.Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);
							time = 120;
						} else if (t == ObjectType.AirBubble) {
							texture = new GameTexture("border.bmp", new System.Drawing.Size(8, 8), TextureDisposePolicy.DisposeOnTileChange);
							time = 200;
						} else if (t == ObjectType.LizardFire) {
							texture = new GameTexture("lizardFire.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 20;
						} else if (t == ObjectType.NinjaStar) {
							texture = new GameTexture("ninjastar.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 120;
						} else if (t == ObjectType.Fireball) {
							texture = new GameTexture("fireball.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 20;
						} else if (t == ObjectType.Arrow) {
							texture = new GameTexture("arrow.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 120;
						} else if (t == ObjectType.PirateHook) {
							shouldFaceWhenCreated = true;
							texture = new GameTexture("piratehook.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 600;
						} else if (t == ObjectType.Orb) {
							shouldFaceWhenCreated = true;
							texture = new GameTexture("daiymobullet.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 300;
						} else if (t == ObjectType.VampireFire) {
							shouldFaceWhenCreated = true;
							texture = new GameTexture("vampireBullet.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.DisposeOnTileChange);
							time = 300;
						}
						// Projectiles use the color-less GameObject constructor, so they are never
						// recolored.
						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);

						// AirBubble uses the Point-based constructor with an 8x8 cell and must be
						// checked first. The XCells checks below assume 16x16 cells.
						if (t == ObjectType.AirBubble) {
							o.DefineAnimation(AnimType.Stopped, new Animation(new System.Drawing.Point(7, 0), new System.Drawing.Size(8, 8)));
						} else if (texture.XCells == 1) {
							o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Sword, animSize, new int[] { 0 }, 4, true));
						} else if (texture.XCells == 4) { //Only special bullet type to do this
							o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Sword, animSize, new int[] { 0, 1, 2, 3 }, 4, true));
						} else {
							o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.Sword, animSize, new int[] { 0, 1 }, 4, true));
						}

						//Collision sizes
						System.Drawing.SizeF standingSize = new System.Drawing.SizeF(16, 16);
						// Only AirBubble shrinks its hitbox, to 8x8. Every other projectile uses
						// 16x16.
						if (t == ObjectType.AirBubble) {
							standingSize = new System.Drawing.SizeF(8, 8);
						}
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						// The third argument is true only for AirBubble, LizardFire and Bullet.
						BulletBehavior behavior = new BulletBehavior(o, time, t == ObjectType.AirBubble || t == ObjectType.LizardFire || t == ObjectType.Bullet, shouldFaceWhenCreated);
						o.SetBehavior(behavior);
						// These defaults (non-solid, EnemyProjectile, no stops, destroyed when
						// far) apply to every projectile before the per-type switch below
						// overrides them.
						o.Solid = false;
						o.ObjClass = ObjectClass.EnemyProjectile;
						o.StopsAtBoundries = false;
						o.StopsAtSides = false;
						o.DestroyIFFar = true;
						o.DeactivateIfFar = false;
						// Types not named here keep the defaults above. Bullet, GravityBullet and
						// BlueBullet restate Solid false, and BouncingBullet restates
						// EnemyProjectile.
						switch (t) {
							case ObjectType.MechaFireball2: case ObjectType.ExplodingFireball:
								o.Solid = true;
								break;
							case ObjectType.Bullet:
								o.Solid = false;
								break;
							case ObjectType.GravityBullet:
								o.Solid = false;
								break;
							case ObjectType.BouncingBullet:
								o.Solid = true;
								o.ObjClass = ObjectClass.EnemyProjectile;
								break;
							case ObjectType.BlueBullet:
								o.Solid = false;
								break;
							case ObjectType.SmogFireball2: case ObjectType.SmogFireball3:
								o.Solid = true;
								break;
							// Fireball gets a seven-step motion alternating Move(4, -6) and
							// Move(4, 6) with pauses of 2, 4 and 4. It becomes a player projectile
							// dealing twice the player's damage, so 6 becomes 12.
							case ObjectType.Fireball: {
									GameAction[] motion = new GameAction[7];
									motion[0] = new Move(4, -6);
									motion[1] = new Wait(2);
									motion[2] = new Move(4, 6);
									motion[3] = new Wait(4);
									motion[4] = new Move(4, -6);
									motion[5] = new Wait(4);
									motion[6] = new Move(4, 6);
									behavior.SetMotion(motion);
									o.CurrentDirection = owner.CurrentDirection;
									o.ObjClass = ObjectClass.PlayerProjectile;
									o.AttackDamage = owner.AttackDamage * 2;
									break;
								}
							// LizardFire is a solid player projectile with the player's own
							// damage.
							case ObjectType.LizardFire:
								o.AttackDamage = owner.AttackDamage;
								o.ObjClass = ObjectClass.PlayerProjectile;
								o.Solid = true;
								break;
							// Arrow deals double the player's damage and starts with an upward
							// vertical speed of -6.
							case ObjectType.Arrow:
								o.AttackDamage = owner.AttackDamage * 2;
								o.YSpeed.SetSpeed(-6);
								o.ObjClass = ObjectClass.PlayerProjectile;
								break;
							// BossDieStar is reclassed as Special.
							case ObjectType.BossDieStar:
								o.ObjClass = ObjectClass.Special;
								break;
							case ObjectType.ZombieBreath:
								o.Solid = true;
								o.ObjClass = ObjectClass.EnemyProjectile;
								break;
							case ObjectType.PirateHook:
								o.Solid = true;
								o.ObjClass = ObjectClass.EnemyProjectile;
								break;
							// AirBubble drifts with alternating Move(.5f, -.5f) and Move(-0.5f,
							// -.5f) steps separated by pauses of 8 and 16. It is aquatic, solid
							// and classed Special.
							case ObjectType.AirBubble: {
									GameAction[] motion = new GameAction[7];
									motion[0] = new Move(.5f, -.5f);
									motion[1] = new Wait(8);
									motion[2] = new Move(-0.5f, -.5f);
									motion[3] = new Wait(16);
									motion[4] = new Move(.5f, -.5f);
									motion[5] = new Wait(16);
									motion[6] = new Move(-0.5f, -.5f);
									behavior.SetMotion(motion);
									o.Aquatic = true;
									o.ObjClass = ObjectClass.Special;
									o.Solid = true;
									break;
								}
						}
						return o;
						#endregion
					}
				case ObjectType.ItemPickup: { //Friendly backup in case we were missing an item
						GameTexture texture = new GameTexture("cursor.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						o.YSpeed.TargetSpeed = 4;
						o.YSpeed.Acceleration = 2;
						o.YSpeed.CurrentSpeed = -4;
						// Uses the same ItemBehavior settings, fall speeds and sounds as Heart but
						// the cursor texture, and sets no Value.
						ItemBehavior behavior = new ItemBehavior(o, 0, 180);
						behavior.DropSound = SoundEffects.Nothing;
						behavior.CollectSound = SoundEffects.GetItem;
						o.SetBehavior(behavior);

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 8, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						o.ObjClass = ObjectClass.Item;
						return o;
					}
				// MusicTrigger is an invisible item-class object driven by MusicTriggerBehavior.
				case ObjectType.MusicTrigger: {
						#region MusicTrigger
						GameTexture texture = new GameTexture("cursor.bmp", new System.Drawing.Size(16, 16), TextureDisposePolicy.NeverDispose);

						GameObject o = new GameObject(texture, t);
						System.Drawing.Size animSize = new System.Drawing.Size(16, 16);
						o.SetBehavior(new MusicTriggerBehavior(o));

						//Behavior
						o.DefineAnimation(AnimType.Stopped, new Animation(AnimHitType.None, animSize, new int[] { 5 }, 8, true));

						//Collision sizes
						System.Drawing.SizeF standingSize;
						standingSize = new System.Drawing.SizeF(16, 16);
						o.GetAnimation(AnimType.Stopped).HitboxSize = standingSize;
						// Visible is turned off, so the trigger keeps a hitbox but is not drawn.
						o.Visible = false;
						o.ObjClass = ObjectClass.Item;
						return o;
						#endregion
					}
				// Any ObjectType without a case returns null, so callers must handle a null
				// result.
				default: {
						return null;
					}
			}


		}
	}
}
