/*
 * Builds every control in code by moving one shared layout cursor down two columns: the Add
 * helpers place a label and control at the cursor and advance it, while buttons share a row and
 * the constructor steps past them. Most controls reach the map only through click or change
 * handlers; those that seed map settings get their handler before their first value, so that value
 * is sent at once. The three Set…Info methods only fill controls that have no change handler, so
 * showing a picked door, chest or object changes nothing until a button is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// Tool window of the level editor, shown beside the game window while its map is in the
    /// editor state. The map reads nothing back from it: each control calls one of the map's editor
    /// methods, and Alt-clicking a door, chest or object in the map shows its fields here, as the
    /// matching Add and Edit methods take them. Closing the window leaves the editor.
    /// </summary>
    class frmLevelEditor : Form
    {
        private GameMap map;
        /// <summary>
        /// Top-left corner of the next row. It starts at (8, 8) for the left column and moves to
        /// (268, 8) for the right one, clear of the left column's controls, which end at x 250 (8 +
        /// 92 + 150).
        /// </summary>
        private Point next = new Point(8, 8);

        private ComboBox cboEditLayer;
        private ComboBox cboArrowMode;
        private TextBox txtTile;
        private CheckedListBox lstVisibleLayers;
        private CheckBox chkOutOfBounds;

        private ComboBox cboObjectType;
        private ComboBox cboColor;
        private ComboBox cboDirection;
        private TextBox txtItemDrops;
        private NumericUpDown numDelay;

        private ComboBox cboDoorType;
        private NumericUpDown numDoorID;
        private NumericUpDown numDestDoor;
        private TextBox txtDestMap;
        private CheckBox chkWater;
        private CheckBox chkFlipped;

        private NumericUpDown numChestID;
        private TextBox txtChestItems;
        private ComboBox cboChestDirection;

        private TextBox txtTileset;
        private ComboBox cboSong;
        private NumericUpDown numWidth;
        private NumericUpDown numHeight;
        private NumericUpDown numDifficulty;
        private NumericUpDown numYOffset;
        private CheckBox chkAlternatePalette;
        private CheckBox chkTremor;
        private ComboBox cboLiquid;

        public frmLevelEditor(GameMap p_map)
        {
            map = p_map;
            Text = "Level Editor - " + map.MapFilename;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(520, 530);

            // The map keeps its editor settings after the editor closes, so the edit layer, arrow
            // mode and visible layers are chosen once the handlers are on, setting them anew.
            // Edit layer values as SetEditLayer takes them: 0 to 2 a tile layer, -1 to -3 a mode.
            int[] layerValues = { 0, 1, 2, -1, -2, -3 };
            cboEditLayer = AddCombo("Edit", new object[] { "Back2 tiles", "Back1 tiles", "Fore tiles", "Objects", "Doors", "Chests" }, null);
            // The index picks from layerValues, so the item order must match that array; choosing
            // Doors (index 4) sends -2.
            cboEditLayer.SelectedIndexChanged += delegate { map.SetEditLayer(layerValues[cboEditLayer.SelectedIndex]); };
            cboEditLayer.SelectedIndex = 2;
            cboArrowMode = AddCombo("Arrow keys", new object[] { "Scroll", "Translate", "Tile" }, null);
            // SetArrowMode gets the raw index, so reordering these items changes what each one
            // sends.
            cboArrowMode.SelectedIndexChanged += delegate { map.SetArrowMode(cboArrowMode.SelectedIndex); };
            cboArrowMode.SelectedIndex = 0;
            txtTile = (TextBox)AddRow("Tile", new TextBox());
            txtTile.Text = "1,0";
            // Editing the box sends nothing; the text is parsed with Utility.ParsePointString only
            // when the button is clicked.
            AddButton("Set tile", 0).Click += delegate { map.SetEditTexture(Utility.ParsePointString(txtTile.Text)); };
            // AddButton leaves the cursor on the button's row, so each button row is followed by a
            // step of 28: the button's 24 pixels plus a 4-pixel gap.
            next.Y += 28;
            lstVisibleLayers = new CheckedListBox();
            lstVisibleLayers.CheckOnClick = true;
            lstVisibleLayers.Height = 66;
            lstVisibleLayers.Items.AddRange(EnumValues(typeof(TileLayer)));
            // ItemCheck fires before the check state changes, which is why the new state is read
            // from e.NewValue. The item index is cast to TileLayer, so this relies on the enum's
            // values running 0, 1, 2… in the order Enum.GetValues lists them.
            lstVisibleLayers.ItemCheck += delegate(object sender, ItemCheckEventArgs e) { map.SetLayerVisible((TileLayer)e.Index, e.NewValue == CheckState.Checked); };
            // The handler is already attached, so checking each item here calls SetLayerVisible
            // once per layer with true.
            for (int i = 0; i < lstVisibleLayers.Items.Count; i++) lstVisibleLayers.SetItemChecked(i, true);
            AddRow("Visible", lstVisibleLayers);
            // Seeded from the map before its handler exists, so opening the editor sends nothing
            // for this setting.
            chkOutOfBounds = AddCheck("Scroll out of bounds", map.AllowScrollingOutOfBounds);
            chkOutOfBounds.CheckedChanged += delegate { map.AllowScrollingOutOfBounds = chkOutOfBounds.Checked; };

            next.Y += 8;
            cboObjectType = AddCombo("Object", EnumValues(typeof(ObjectType)), ObjectType.Bat);
            cboColor = AddCombo("Color", EnumValues(typeof(ColorSwaps)), ColorSwaps.Normal);
            cboDirection = AddCombo("Direction", EnumValues(typeof(Direction)), Direction.Left);
            txtItemDrops = (TextBox)AddRow("Item drops", new TextBox());
            numDelay = AddNumber("Delay", 0);
            // Every field is read at click time; the combos start on a chosen value and a
            // DropDownList cannot be cleared, so the enum casts always have a value.
            AddButton("Add object", 0).Click += delegate
            {
                map.AddObject((ObjectType)cboObjectType.SelectedItem, (ColorSwaps)cboColor.SelectedItem, (Direction)cboDirection.SelectedItem, txtItemDrops.Text, (int)numDelay.Value);
            };
            // A generator takes no direction or item drops, so those fields are ignored here.
            AddButton("Add generator", 1).Click += delegate
            {
                map.AddEnemyGenerator((ObjectType)cboObjectType.SelectedItem, (ColorSwaps)cboColor.SelectedItem, (int)numDelay.Value);
            };
            next.Y += 28;
            AddButton("Replace object", 0).Click += delegate
            {
                map.ReplaceObject((ObjectType)cboObjectType.SelectedItem, (ColorSwaps)cboColor.SelectedItem, (Direction)cboDirection.SelectedItem, txtItemDrops.Text, (int)numDelay.Value);
            };
            next.Y += 28;

            next.Y += 8;
            cboChestDirection = AddCombo("Chest faces", new object[] { Direction.Left, Direction.Right }, Direction.Left);
            numChestID = AddNumber("Chest ID", 1);
            txtChestItems = (TextBox)AddRow("Chest items", new TextBox());
            AddButton("Add chest", 0).Click += delegate
            {
                // The items are the box's text split at each colon; an empty box gives one empty
                // string, not an empty array.
                map.AddChest(new TreasureChest((int)numChestID.Value, txtChestItems.Text.Split(':'), map.MapFilename, (Direction)cboChestDirection.SelectedItem));
            };
            next.Y += 28;

            // second column
            next = new Point(268, 8);
            cboDoorType = AddCombo("Door", EnumValues(typeof(DoorType)), DoorType.Normal);
            numDoorID = AddNumber("Door ID", 1);
            numDestDoor = AddNumber("To door", 1);
            txtDestMap = (TextBox)AddRow("To map", new TextBox());
            chkWater = AddCheck("Water transition", false);
            chkFlipped = AddCheck("Flipped", false);
            AddButton("Add door", 0).Click += delegate
            {
                map.AddDoor((DoorType)cboDoorType.SelectedItem, (int)numDoorID.Value, (int)numDestDoor.Value, txtDestMap.Text, chkWater.Checked, chkFlipped.Checked);
            };
            AddButton("Edit door", 1).Click += delegate
            {
                map.EditDoor((int)numDoorID.Value, (int)numDestDoor.Value, txtDestMap.Text, chkWater.Checked, chkFlipped.Checked);
            };
            next.Y += 28;

            next.Y += 8;
            txtTileset = (TextBox)AddRow("Tileset", new TextBox());
            // The map-wide fields start from the map's current values and go back together only
            // through Update map.
            txtTileset.Text = map.TextureFilename;
            cboSong = AddCombo("Music", EnumValues(typeof(Songs)), map.Song);
            numWidth = AddNumber("Width", map.MapSize.Width);
            numHeight = AddNumber("Height", map.MapSize.Height);
            // Difficulty is read from the game, not the map, yet is sent back through the map's
            // UpdateMap.
            numDifficulty = AddNumber("Difficulty", GameEngine.Game.BaseDifficulty);
            numYOffset = AddNumber("Y offset", map.YOffset);
            chkAlternatePalette = AddCheck("Alternate palette", map.AlternatePalette);
            AddButton("Update map", 0).Click += delegate
            {
                map.UpdateMap(txtTileset.Text, (Songs)cboSong.SelectedItem, (int)numWidth.Value, (int)numHeight.Value, (int)numDifficulty.Value, (int)numYOffset.Value, chkAlternatePalette.Checked);
            };
            next.Y += 28;
            // The map has no getters for tremor and liquid, so these start unset.
            chkTremor = AddCheck("Tremor", false);
            chkTremor.CheckedChanged += delegate { map.SetTremor(chkTremor.Checked); };
            // With no starting selection, SetLiquid runs only once the user picks a liquid.
            cboLiquid = AddCombo("Liquid", new object[] { SurfaceType.WaterSurface, SurfaceType.LavaSurface }, null);
            cboLiquid.SelectedIndexChanged += delegate { map.SetLiquid((SurfaceType)cboLiquid.SelectedItem); };

            next.Y += 8;
            AddButton("Clear map", 0).Click += delegate { map.ClearMap(); };
            AddButton("Center player", 1).Click += delegate { map.CenterPlayer(); };
            next.Y += 28;
            // SaveMap runs only when the dialog returns OK, so cancelling writes nothing.
            AddButton("Save map...", 0).Click += delegate
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.InitialDirectory = GameEngine.Framework.GetMapFolder();
                dialog.FileName = map.MapFilename;
                if (dialog.ShowDialog(this) == DialogResult.OK) map.SaveMap(dialog.FileName);
            };
            // Close raises FormClosed, so this button and the window's own close box end the
            // editor the same way.
            AddButton("Exit editor", 1).Click += delegate { Close(); };
            FormClosed += delegate { map.ExitEditor(); };
        }

        /// <summary>
        /// Shows a door and its fields as AddDoor and EditDoor take them.
        /// </summary>
        public void SetDoorInfo(Door d)
        {
            cboDoorType.SelectedItem = d.TypeOfDoor;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside the -9999
            // to 9999 range set in AddNumber.
            numDoorID.Value = d.ID;
            numDestDoor.Value = d.DestinationDoor;
            txtDestMap.Text = d.DestinationMap;
            chkWater.Checked = d.IsWaterTransition;
            chkFlipped.Checked = d.Flipped;
        }

        /// <summary>
        /// Shows a chest and its fields as AddChest builds it.
        /// </summary>
        public void SetTreasureInfo(TreasureChest t)
        {
            numChestID.Value = t.ID;
            txtChestItems.Text = t.ItemsToString();
            cboChestDirection.SelectedItem = t.Direction;
        }

        /// <summary>
        /// Shows an object as AddObject and ReplaceObject take it. Only enemies carry item drops
        /// and a timer, as in the map file.
        /// </summary>
        public void SetObjectInfo(GameObject g)
        {
            cboObjectType.SelectedItem = g.Type;
            cboColor.SelectedItem = g.ColorSwap;
            cboDirection.SelectedItem = g.CurrentDirection;
            // Cleared first, so a non-enemy object does not keep the drops and delay of the object
            // shown before it.
            txtItemDrops.Text = "";
            numDelay.Value = 0;
            if (g.ObjClass == ObjectClass.Enemy)
            {
                // The cast throws InvalidCastException if an enemy's behavior is of another type.
                EnemyBehavior eb = (EnemyBehavior)g.ObjectBehavior;
                txtItemDrops.Text = eb.ItemDropsGeneratingString;
                numDelay.Value = eb.TimerOffset;
            }
        }

        /// <summary>
        /// Shows a falling block as AddObject takes it: the color picks the trigger (Normal when
        /// hit, Green when the player is near, any other when he stands on it).
        /// </summary>
        public void SetObjectInfo(FallingBlock f)
        {
            // Direction and item drops keep whatever they held before. For example, a block with
            // the PlayerNear trigger shows as Green.
            cboObjectType.SelectedItem = ObjectType.FallingBlock;
            if (f.Trigger == FallingBlockTrigger.PlayerHit) cboColor.SelectedItem = ColorSwaps.Normal;
            else if (f.Trigger == FallingBlockTrigger.PlayerNear) cboColor.SelectedItem = ColorSwaps.Green;
            else cboColor.SelectedItem = ColorSwaps.Red;
            numDelay.Value = f.Delay;
        }

        /// <summary>
        /// Copies the values into an object[] because the list controls' AddRange takes object[],
        /// and an array of enum values cannot be cast to object[].
        /// </summary>
        private static object[] EnumValues(Type type)
        {
            Array values = Enum.GetValues(type);
            object[] items = new object[values.Length];
            values.CopyTo(items, 0);
            return items;
        }

        /// <summary>
        /// Places a labelled control on the next row of the current column.
        /// </summary>
        private Control AddRow(string label, Control control)
        {
            Label caption = new Label();
            caption.Text = label;
            caption.Location = next;
            caption.Size = new Size(90, 20);
            control.Location = new Point(next.X + 92, next.Y);
            control.Width = 150;
            Controls.Add(caption);
            Controls.Add(control);
            // Advances by the taller of control and label plus 4; the visible-layers list, 66
            // high, moves the cursor down 70.
            next.Y += Math.Max(control.Height, 20) + 4;
            return control;
        }

        private ComboBox AddCombo(string label, object[] items, object selected)
        {
            ComboBox combo = new ComboBox();
            // DropDownList accepts no typed text, so SelectedItem is always one of the items or
            // null.
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Items.AddRange(items);
            // Set before any handler is attached, so this first choice calls nothing in the map.
            combo.SelectedItem = selected;
            return (ComboBox)AddRow(label, combo);
        }

        private NumericUpDown AddNumber(string label, int value)
        {
            NumericUpDown number = new NumericUpDown();
            // The range is set before Value because the default range is 0 to 100, and a width of
            // 200 or a negative Y offset would otherwise throw.
            number.Minimum = -9999;
            number.Maximum = 9999;
            number.Value = value;
            return (NumericUpDown)AddRow(label, number);
        }

        private CheckBox AddCheck(string label, bool value)
        {
            CheckBox check = new CheckBox();
            check.Text = label;
            check.Checked = value;
            // No caption label: the box's own text names it, and it sits in the control column.
            check.Location = new Point(next.X + 92, next.Y);
            check.Width = 150;
            Controls.Add(check);
            next.Y += 24;
            return check;
        }

        /// <summary>
        /// Places a button in the left (0) or right (1) half of the current row.
        /// </summary>
        private Button AddButton(string text, int half)
        {
            Button button = new Button();
            button.Text = text;
            // Half 0 puts the button at the column's left edge and half 1 puts it 122 pixels to
            // the right; at a width of 118 that leaves a 4-pixel gap.
            button.Location = new Point(next.X + half * 122, next.Y);
            button.Size = new Size(118, 24);
            Controls.Add(button);
            return button;
        }
    }
}
