using System;
using System.Drawing;

namespace DragonTrap
{
	/// <summary>
	/// A shop screen that lists the items for one shop, shows the selected item's price, and buys
	/// on Jump.
	/// </summary>
	class Shop : Scene
	{
		/// <summary>
		/// The footer for the shop (displays which keys to use)
		/// </summary>
		private HelpFooter footer;
		
		/// <summary>
		/// The wall texture
		/// </summary>
		private GameTexture shopTexture;
		
		/// <summary>
		/// The shopkeeper texture
		/// </summary>
		private GameTexture shopOwnerTexture;
		
		/// <summary>
		/// The icon for the cursor
		/// </summary>
		private GameTexture iconTexture;

		/// <summary>
		/// The size of the shop
		/// </summary>
		private Rectangle rec;

		/// <summary>
		/// The size of the pig section of the shop
		/// </summary>
		private Rectangle pigRec;

		/// <summary>
		/// The size of the item section of the shop
		/// </summary>
		private Rectangle itemRec;

		/// <summary>
		/// The size of the name of the item section of the shop
		/// </summary>
		private Rectangle nameRec;

		/// <summary>
		/// The size of the price section of the shop
		/// </summary>
		private Rectangle priceRec;

		/// <summary>
		/// The pig section box object
		/// </summary>
		private Box pigRecBox;

		/// <summary>
		/// The item section box object
		/// </summary>
		private Box itemBox;

		/// <summary>
		/// The name section box object
		/// </summary>
		private Box nameBox;

		/// <summary>
		/// The price section box object
		/// </summary>
		private Box priceBox;

		/// <summary>
		/// The cell to use for the shopkeeper (if we're buying)
		/// </summary>
		private int shopOwnerCell;

		/// <summary>
		/// The name of the item section box text
		/// </summary>
		private GameText name;

		/// <summary>
		/// The price text (static, always displays PRICE)
		/// </summary>
		private GameText price;
	
		/// <summary>
		/// The gold text (updates based on which item is selected)
		/// </summary>
		private GameText priceVal;
		
		/// <summary>
		/// the cursor position (which item is selected)
		/// </summary>
		private int cursorPos;


		/// <summary>
		/// The borders for each item. (for decoration)
		/// </summary>
		private Border[] itemBorders;

		/// <summary>
		/// the border around the price segment text
		/// </summary>
		private Border priceBorder;

		/// <summary>
		/// The shop items
		/// </summary>
		private ShopItem[] items;

		/// <summary>
		/// true if the user just purchased a cure - after the pig gets done saying
		/// the donation speech we need to add the hearts...
		/// </summary>
		private bool heartRefill;

		/// <summary>
		/// Create the object
		/// </summary>
		/// <param name="shopName">The name in Info.shops to access</param>
		public Shop(String shopName)
			: base()
		{
			//Create the stuff
			footer = new HelpFooter();

			shopOwnerTexture = new GameTexture("shopowner.bmp",new Size(80,64),TextureDisposePolicy.DisposeOnSceneChange);
			shopTexture = new GameTexture("border.bmp", new Size(8, 8), TextureDisposePolicy.DisposeOnSceneChange);
			iconTexture = new GameTexture("cursor.bmp", new Size(16, 16), TextureDisposePolicy.DisposeOnSceneChange);

			//Create borders
			rec = new Rectangle((GameEngine.ScreenWidth - 256) / 2, (GameEngine.ScreenHeight - 192) / 2, 256, 192);
			// Converts the 256x192 panel into 8-pixel tiles (32 by 24) for the backdrop loop in
			// Draw.
			rec.Width = rec.Width / 8;
			rec.Height = rec.Height / 8;
			pigRec = new Rectangle(rec.X + 20, rec.Y + 12, 84, 68);
			nameRec = new Rectangle(rec.X + 20, rec.Y + 92, 88, 16);
			priceRec = new Rectangle(rec.X + 20, rec.Y + 132, 88, 40);

			itemRec = new Rectangle(rec.X + 120, rec.Y + 8, 128, 156);
			pigRecBox = new Box(pigRec, shopTexture);
			nameBox = new Box(nameRec, shopTexture);
			itemBox = new Box(itemRec, shopTexture);
			priceBox = new Box(priceRec, shopTexture);
			priceBorder = new Border(new int[] { -1, -2, -9, -2, -9 }, new Point(priceRec.X + 14, priceRec.Y + 12), shopTexture);

			name = new GameText("SHOPPING");
			name.Shadow = true;
			name.Location = new Point(nameRec.X + 6, nameRec.Y + 6);
			price = new GameText("PRICE");
			price.Location = new Point(priceRec.X + 6, priceRec.Y + 6);
			price.Shadow = true;
			priceVal = new GameText("0000");
			priceVal.Location = new Point(priceRec.X + 16, priceRec.Y + 22);
			priceVal.Shadow = true;

			LoadShop(shopName);
		}


		/// <summary>
		/// Load the shop items from the Info.shops
		/// </summary>
		/// <param name="shopName">the shop name</param>
		private void LoadShop(String shopName)
		{
			int[] itemBorderSegments = new int[] { -1, -3, -12, -3, -12 };

			// The line is a ';'-separated list of items with ','-separated fields, e.g.
			// "CURE,price", "ITEM,type,a,b", or "equipName,price".
			String shopLine = GameEngine.ReadTextFileLine("Info.shops.txt", shopName, false);

			String[] entries = shopLine.Split(';');
			this.items = new ShopItem[entries.Length];
			// There is one decorative border per item, stacked 32 pixels apart, and each item is
			// placed at its border's location.
			itemBorders = new Border[entries.Length];


			//for each item
			for (int i = 0; i < entries.Length; i++)
			{
				itemBorders[i] = new Border(itemBorderSegments, new Point(itemRec.X + 32, itemRec.Y + 4 + 32 * i), shopTexture);
				
				String[] parts = entries[i].Split(',');

				//Find out what it is!!!, first check the special items
				switch (parts[0])
				{
					case "CURE":
						this.items[i] = new CureItem(int.Parse(parts[1]), new Point(itemBorders[i].Location.X, itemBorders[i].Location.Y));
						// A cure entry also changes the title and the shopkeeper frame for the
						// whole shop, whatever the other entries are.
						this.name.SetText("NEXT PLEASE");
						this.shopOwnerCell = 2;
						break;

					case "ITEM":
						// ParseObjectTypeString and int.Parse throw on a malformed line, and a
						// missing field throws IndexOutOfRange.
						this.items[i] = new UsableShopItem(Utility.ParseObjectTypeString(parts[1]), int.Parse(parts[2]), new Point(itemBorders[i].Location.X, itemBorders[i].Location.Y), int.Parse(parts[3]));
						break;

					default:
						this.items[i] = new EquipableShopItem(GameEngine.Game.GetItemByName(parts[0]), int.Parse(parts[1]), new Point(itemBorders[i].Location.X, itemBorders[i].Location.Y));
						break;

				}
	
			}
		}

		public override void Update(bool inFade)
		{
			// While hearts are refilling after a cure purchase, all input is ignored until
			// DoHeartRefill reports it has finished.
			if (heartRefill)
			{
				if (GameEngine.Game.GetPlayerStats().DoHeartRefill())
					heartRefill = false;
			}
			else
			{
				//move down
				if (GameEngine.Framework.KeyPressed(GameKey.Down))
				{
					GameEngine.Framework.PlaySound(SoundEffects.MenuMove);

					cursorPos++;
					// Moving down wraps from the last item back to the first.
					if (cursorPos == items.Length)
					{
						cursorPos = 0;
					}
				}

				//move up
				if (GameEngine.Framework.KeyPressed(GameKey.Up))
				{
					GameEngine.Framework.PlaySound(SoundEffects.MenuMove);

					cursorPos--;
					if (cursorPos < 0)
					{
						// Moving up wraps from the first item to the last.
						cursorPos = items.Length - 1;
					}
				}

				//buy
				if (GameEngine.Framework.KeyPressed(GameKey.Jump))
				{
					// The refill is started only when the purchase succeeded and the item is a
					// cure.
					if (items[cursorPos].Buy())
						if (items[cursorPos] is CureItem)
							heartRefill = true;
				}


				//leave
				if (GameEngine.Framework.KeyPressed(GameKey.Attack))
				{
					GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);

					GameEngine.Framework.ReturnToScene();
				}
			}

			//Update the displayed cost
			priceVal.SetText(items[cursorPos].GetPrice() + "GOLD");
		}

		public override void Draw(Color drawColor)
		{
			//daw backdrop
			for (int x = 0; x < rec.Width; x++)
			{
				for (int y = 0; y < rec.Height; y++)
				{
					shopTexture.DrawTexture(new Point(3,0), new Point(rec.X + x * 8, rec.Y + y * 8), drawColor);
				}
			}


			//draw pig
			shopOwnerTexture.DrawTexture(new Point(shopOwnerCell, 0), new Point(pigRec.X + 4, pigRec.Y + 4), drawColor);

			//draw boxes
			pigRecBox.Draw(false, drawColor);
			itemBox.Draw(true, drawColor);
			nameBox.Draw(true, drawColor);
			priceBox.Draw(true, drawColor);
			priceBorder.DrawBorder(drawColor);
			
			//draw fonts
			price.RenderText(drawColor);
			priceVal.RenderText(drawColor);
			name.RenderText(drawColor);

			
			foreach (Border b in itemBorders)
			{
				b.DrawBorder(drawColor);
			
			}

			foreach (ShopItem i in items)
			{
				i.Draw(iconTexture, drawColor);
			}

			//Draw cursor
			Point cursorLocation = items[cursorPos].GetLocation();
			// The cursor is drawn 24 pixels left of the item and 8 pixels down, to line up with
			// the item's row.
			iconTexture.DrawTexture(new Point(0, 0), new Point(cursorLocation.X - 24, cursorLocation.Y + 8),drawColor);
			footer.Draw(drawColor);
		}
	}
}
