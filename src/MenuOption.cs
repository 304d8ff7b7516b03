using System;
using System.Drawing;

namespace DragonTrap
{
	/// <summary>
	/// alittle box on the menu screen
	/// </summary>
	class MenuOption
	{
		/// <summary>
		/// The upper line text
		/// </summary>
		protected GameText topLine;

		/// <summary>
		/// The lower line text
		/// </summary>
		protected GameText bottomLine;
	
		/// <summary>
		/// The location of the menu option
		/// </summary>
		protected Point cursorPosition;
		/// <summary>
		/// The option's top-left corner. The cursor icon is drawn here, and the icon and text are
		/// placed relative to it.
		/// </summary>
		public Point CursorPosition
		{
			get { return cursorPosition; }
		}

		
		/// <summary>
		/// The icon in the upper left corner of the menu option
		/// </summary>
		protected Point iconCell;


		/// <summary>
		/// Initialize the menu option
		/// </summary>
		/// <param name="icon">icon position on texture</param>
		/// <param name="topText">top line of the text box</param>
		/// <param name="bottomText">bottom line of the text box</param>
		/// <param name="position">The position of this menu option on the screen</param>
		/// <param name="offSet">how far from the left of the box does the text start</param>
		public void Init(Point icon, String topText, String bottomText,Point position,int offSet)
		{
			// An icon X of -1 or less means "no icon"; Draw then skips it.
			iconCell = icon;

			topLine=new GameText(topText);
			bottomLine=new GameText(bottomText);
			cursorPosition = position;
			
			topLine.Location = new Point(cursorPosition.X + offSet, cursorPosition.Y);
			// The second line sits 9 pixels lower, one 8-pixel glyph row plus a one-pixel gap.
			bottomLine.Location = new Point(cursorPosition.X + offSet, cursorPosition.Y+9);
		}


		/// <summary>
		/// Draw the menu option
		/// </summary>
		/// <param name="texture">The texture to use</param>
		/// <param name="drawColor">The base color</param>
		public virtual void Draw(GameTexture texture,Color drawColor)
		{
			//draw the icon
			if (iconCell.X > -1)
				texture.DrawTexture(iconCell, new Point(cursorPosition.X + 20, cursorPosition.Y),drawColor);
			
			//draw the text
			topLine.RenderText(drawColor);
			bottomLine.RenderText(drawColor);
		}

		/// <summary>
		/// Refresh the menu option (update counts, refresh if the item is equipped, etc)..
		/// </summary>
		public virtual void Refresh() { }


		/// <summary>	
		/// Called when this item is selected
		/// </summary>
		public virtual void OnPressed()
		{
		}
	}
}
