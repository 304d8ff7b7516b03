using System;
using System.Drawing;
using System.IO;

namespace DragonTrap
{
    /// <summary>
    /// The three tile layers of a map (Back2, Back1, Fore), each a grid of tileset cells where
    /// (0,0) is an empty cell. A layer's text is its size "width,height" followed by one line per
    /// tile row of space-separated "x,y" cells, between BEGIN MAP and END MAP.
    /// </summary>
    class TileMap : IDisposable
    {
        /// <summary>
        /// Reads outside the map answer this non-empty cell, so that whatever looks below the
        /// last row finds something solid.
        /// </summary>
        private static readonly Point OutsideTile = new Point(-1, -1);

        private GameTexture texture;
        private Point[][,] layers = new Point[3][,];
        private bool[] layerVisible = { true, true, true };
        private Size mapSize;
        private Rectangle visibleTiles;
        private int overlayRow = -1;
        private bool scrollBackground;
        private float backgroundScroll;

        public Size MapSize
        {
            get { return mapSize; }
        }

        /// <summary>
        /// Tiles of this tileset row are drawn in the overlay pass, in front of the objects.
        /// </summary>
        public int OverlayRow
        {
            set { overlayRow = value; }
        }

        /// <summary>
        /// The back layers scroll upward by themselves, wrapping at the map's height.
        /// </summary>
        public bool ScrollBackground
        {
            set { scrollBackground = value; backgroundScroll = 0; }
        }

        public TileMap(GameTexture p_texture, string[] back2, string[] back1, string[] fore)
        {
            texture = p_texture;
            mapSize = ReadSize(fore);
            layers[(int)TileLayer.Back2] = ReadLayer(back2);
            layers[(int)TileLayer.Back1] = ReadLayer(back1);
            layers[(int)TileLayer.Fore] = ReadLayer(fore);
        }

        private static Size ReadSize(string[] segment)
        {
            Point size = Utility.ParsePointString(segment[1]);
            return new Size(size.X, size.Y);
        }

        /// <summary>
        /// Reads one layer at the map's size; cells the text does not give stay empty.
        /// </summary>
        private Point[,] ReadLayer(string[] segment)
        {
            Point[,] tiles = new Point[mapSize.Width, mapSize.Height];
            Size size = ReadSize(segment);
            for (int y = 0; y < Math.Min(size.Height, mapSize.Height); y++)
            {
                string[] cells = segment[y + 2].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                for (int x = 0; x < Math.Min(cells.Length, mapSize.Width); x++)
                {
                    tiles[x, y] = Utility.ParsePointString(cells[x]);
                }
            }
            return tiles;
        }

        public void WriteMap(TileLayer layer, StreamWriter writer)
        {
            Point[,] tiles = layers[(int)layer];
            writer.WriteLine("BEGIN MAP");
            writer.WriteLine(mapSize.Width + "," + mapSize.Height);
            for (int y = 0; y < mapSize.Height; y++)
            {
                string[] cells = new string[mapSize.Width];
                for (int x = 0; x < mapSize.Width; x++)
                {
                    cells[x] = tiles[x, y].X + "," + tiles[x, y].Y;
                }
                writer.WriteLine(string.Join(" ", cells));
            }
            writer.WriteLine("END MAP");
        }

        private bool InMap(int x, int y)
        {
            return x >= 0 && y >= 0 && x < mapSize.Width && y < mapSize.Height;
        }

        public Point GetTile(TileLayer layer, int x, int y)
        {
            if (!InMap(x, y)) return OutsideTile;
            return layers[(int)layer][x, y];
        }

        public void SetTile(TileLayer layer, int x, int y, Point cell)
        {
            if (InMap(x, y)) layers[(int)layer][x, y] = cell;
        }

        /// <summary>
        /// The tile under a pixel, kept inside the map.
        /// </summary>
        public Point GetTileFromPoint(TileLayer layer, Point pixel)
        {
            Point tile = GetTileFromPointUnchecked(layer, pixel);
            tile.X = Math.Max(0, Math.Min(mapSize.Width - 1, tile.X));
            tile.Y = Math.Max(0, Math.Min(mapSize.Height - 1, tile.Y));
            return tile;
        }

        public Point GetTileFromPointUnchecked(TileLayer layer, Point pixel)
        {
            return new Point(pixel.X / GameMap.TileSize.Width, pixel.Y / GameMap.TileSize.Height);
        }

        /// <summary>
        /// The tiles the rectangle covers or touches, kept inside the map: X to X + Width - 1 and
        /// Y to Y + Height - 1.
        /// </summary>
        public Rectangle GetTilesAroundObject(RectangleF colRec)
        {
            int left = Math.Max(0, (int)Math.Floor(colRec.Left / GameMap.TileSize.Width));
            int top = Math.Max(0, (int)Math.Floor(colRec.Top / GameMap.TileSize.Height));
            int right = Math.Min(mapSize.Width - 1, (int)Math.Floor(colRec.Right / GameMap.TileSize.Width));
            int bottom = Math.Min(mapSize.Height - 1, (int)Math.Floor(colRec.Bottom / GameMap.TileSize.Height));
            return new Rectangle(left, top, Math.Max(0, right - left + 1), Math.Max(0, bottom - top + 1));
        }

        /// <summary>
        /// The tiles that the screen at screenPos shows, kept inside the map.
        /// </summary>
        public void DetermineVisibleTiles(PointF screenPos)
        {
            visibleTiles = GetTilesAroundObject(new RectangleF(screenPos.X, screenPos.Y, GameEngine.ScreenWidth, GameEngine.ScreenHeight));
        }

        /// <summary>
        /// Draws the visible tiles of the visible layers, back to front. The first pass leaves out
        /// the overlay row's tiles, the overlay pass draws only them.
        /// </summary>
        public void DrawTiles(PointF screenPos, Color drawColor, bool overlay)
        {
            if (!overlay && scrollBackground)
            {
                backgroundScroll = (backgroundScroll + 1) % (mapSize.Height * GameMap.TileSize.Height);
            }
            for (int layer = 0; layer < layers.Length; layer++)
            {
                if (!layerVisible[layer]) continue;
                bool scrolls = scrollBackground && layer != (int)TileLayer.Fore;
                Rectangle range = visibleTiles;
                if (scrolls) range = new Rectangle(visibleTiles.X, 0, visibleTiles.Width, mapSize.Height);
                for (int x = range.Left; x < range.Right; x++)
                {
                    for (int y = range.Top; y < range.Bottom; y++)
                    {
                        Point cell = layers[layer][x, y];
                        if (cell.IsEmpty || (cell.Y == overlayRow) != overlay) continue;
                        PointF location = new PointF(x * GameMap.TileSize.Width - screenPos.X, y * GameMap.TileSize.Height - screenPos.Y);
                        if (scrolls)
                        {
                            location.Y -= backgroundScroll;
                            if (location.Y < -GameMap.TileSize.Height) location.Y += mapSize.Height * GameMap.TileSize.Height;
                        }
                        texture.DrawTexture(cell, location, drawColor);
                    }
                }
            }
        }

        public void SetLayerVisible(TileLayer layer, bool visible)
        {
            layerVisible[(int)layer] = visible;
        }

        /// <summary>
        /// Moves every layer's tiles by dx, dy tiles; cells left behind are emptied.
        /// </summary>
        public void Translate(int dx, int dy)
        {
            for (int layer = 0; layer < layers.Length; layer++)
            {
                Point[,] moved = new Point[mapSize.Width, mapSize.Height];
                for (int x = 0; x < mapSize.Width; x++)
                {
                    for (int y = 0; y < mapSize.Height; y++)
                    {
                        if (InMap(x - dx, y - dy)) moved[x, y] = layers[layer][x - dx, y - dy];
                    }
                }
                layers[layer] = moved;
            }
        }

        public void UpdateTexture(GameTexture p_texture)
        {
            texture = p_texture;
        }

        /// <summary>
        /// Resizes every layer, keeping the tiles that still fit.
        /// </summary>
        public void UpdateSize(int width, int height)
        {
            Size old = mapSize;
            mapSize = new Size(width, height);
            for (int layer = 0; layer < layers.Length; layer++)
            {
                Point[,] resized = new Point[width, height];
                for (int x = 0; x < Math.Min(width, old.Width); x++)
                {
                    for (int y = 0; y < Math.Min(height, old.Height); y++)
                    {
                        resized[x, y] = layers[layer][x, y];
                    }
                }
                layers[layer] = resized;
            }
        }

        public void ClearTiles()
        {
            Size size = mapSize;
            UpdateSize(0, 0);
            UpdateSize(size.Width, size.Height);
        }

        public void Dispose()
        {
            texture = null;
        }
    }
}
