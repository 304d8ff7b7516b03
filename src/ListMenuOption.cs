using System;
using System.Drawing;

namespace DragonTrap
{
	/// <summary>
	/// A menu option that opens a page
	/// </summary>
	class ListMenuOption : MenuOption
	{
		private Menu gotoMenu;

		/// <summary>
		/// Create the object
		/// </summary>
		/// <param name="icon">icon location on texture</param>
		/// <param name="text">The title for this option</param>
		/// <param name="position">the position on the screen</param>
		/// <param name="menu">the menu to open</param>
		public ListMenuOption(Point icon, String text, Point position,Scene menu)
		{
			// The cast throws if the scene passed in is not a Menu.
			gotoMenu = (Menu)menu;
			// The bottom line always reads "LIST"; the text starts 43 pixels in to leave room for
			// the cursor and icon.
			Init(icon, text, "LIST", position,43);
		}

		public override void OnPressed()
		{
			GameEngine.Framework.ChangeScene(gotoMenu);
		}
	}
}
