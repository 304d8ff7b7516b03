/*
 * Shows a key, stone or secondary weapon as an icon with a count. Refresh pulls the count from the
 * player's stats or the weapon. For weapons it shadows the box of the currently selected one,
 * which pressing it chooses.
 */
using System;
using System.Drawing;

namespace DragonTrap
{
	class ItemMenuOption : MenuOption
	{
		/// <summary>
		/// The item this represents
		/// </summary>
		private ObjectType item;

		/// <summary>
		/// null if this is not a secondary weapon - otherwise the secondary weapon
		/// </summary>
		private SecondaryWeapon secondaryWeapon;

		public ItemMenuOption(Point icon, String text, int count, Point position, ObjectType p_item)
		{
			this.item = p_item;
			
			Init(icon, text, "0", position, 43);
		}

		public ItemMenuOption(Point icon, String text, int count, Point position, SecondaryWeapon p_weapon)
		{
			// Weapon options are tagged ItemPickup, so Refresh skips the key and stone checks and
			// uses the weapon's own count.
			this.item = ObjectType.ItemPickup;
			secondaryWeapon = p_weapon;
			Init(icon, text, "0", position, 43);

		}
		
		public void RefreshCount(int value)
		{
			// Format "00" pads to two digits, e.g. 7 becomes "07", which GameText draws as " 7" by
			// blanking the leading zero.
			bottomLine.SetText(value.ToString("00"));
		}

		public override void OnPressed()
		{
			if (secondaryWeapon == null) return;
			GameEngine.Game.GetPlayerStats().SelectWeapon(secondaryWeapon);
		}

		public override void Refresh()
		{
			//get the count
			if (item == ObjectType.Key)
			{
				RefreshCount(GameEngine.Game.GetPlayerStats().Keys);
				return;
			}
			if (item == ObjectType.Stone)
			{
				RefreshCount(GameEngine.Game.GetPlayerStats().Stones);
				return;
			}


			if (secondaryWeapon!=null)
			{
				RefreshCount(secondaryWeapon.Count);
				SecondaryWeapon currentWeapon = GameEngine.Game.GetPlayerStats().CurrentSecondaryWeapon;
				if (currentWeapon != null)
				{
					topLine.Shadow = currentWeapon.Projectile == secondaryWeapon.Projectile;
					bottomLine.Shadow = topLine.Shadow;
				}
				else
				{
					topLine.Shadow = false;
					bottomLine.Shadow = false;
				}
			}
		}
	}
}
