/*
 * Shows one equipable item as a two-line menu box; its text is shadowed while the item is equipped
 * and hidden until found, and pressing it equips an unequipped item.
 */
using System;
using System.Drawing;

namespace DragonTrap
{
	class EquipMenuOption:MenuOption
	{
		private EquipableItem item;

		public EquipMenuOption(Point position,EquipableItem p_item)
		{
			item = p_item;
		
			String[] itemNames = item.GetTwoPartName();
			
			// An icon cell of (-1, -1) makes the base Draw skip the icon.
			Init(new Point(-1, -1), itemNames[0], itemNames[1], position, 20);
			
			topLine.Shadow = (item.State == EquipItemState.Equipped);
			bottomLine.Shadow = (item.State == EquipItemState.Equipped);
			
		}

		public override void Draw(GameTexture texture, Color drawColor)
		{
			if (item.State!= EquipItemState.NotFound)
				base.Draw(texture, drawColor);
		}

		public override void OnPressed()
		{
			if (item.State == EquipItemState.NotEquipped)
				GameEngine.Game.GetPlayerStats().EquipItem(item);
		}
		
		public override void Refresh()
		{

			topLine.Shadow = (item.State == EquipItemState.Equipped);
			bottomLine.Shadow = (item.State == EquipItemState.Equipped);
			
		}
	}
}
