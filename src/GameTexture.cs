/*
 * Describes a sprite sheet cut into equal cells and draws those cells through one Direct3D Sprite
 * that all instances share. The constructors read the image from an embedded resource only to
 * learn its pixel size and cell counts. Each DrawTexture call asks Framework.GetTexture for the
 * texture, passing the file name, palette rows and dispose policy. SwapColors recolours a locked
 * texture using palette rows read from colors.bmp. To animate tiles, list them with
 * SetAnimatedTiles and call Animate once per tick; getCell then shifts those cells to the right by
 * the current frame. BatchSprite must be set before any DrawTexture call.
 */
using System;
using System.Drawing;
using System.IO;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using static DragonTrap.GameEngine;

namespace DragonTrap
{
    class GameTexture
    {
        public Size textureSize;
        /// <summary>
        /// Shared by every instance; the overloads that set a transform reset it to identity when
        /// they finish.
        /// </summary>
        private static Sprite batchSprite;
        private TextureDisposePolicy disposePolicy;
        /// <summary>
        /// Cells that animate; getCell only consults them when more than one is registered.
        /// </summary>
        private Point[] animatedTiles;
        /// <summary>
        /// Current animation frame, cycling 0, 1, 2; it is added to the column of an animated cell.
        /// </summary>
        private int animFrame;
        /// <summary>
        /// Ticks left before animFrame advances; Animate counts it down.
        /// </summary>
        private int animDelay;
        private int xCells;
        private int yCells;
        private String filename;
        private Size cellSize;
        /// <summary>
        /// Palette row indexes passed to Framework.GetTexture; colorswap -1 is the value SwapColors
        /// treats as no recolouring.
        /// </summary>
        private int sourceColor;
        private int colorswap;

        public static Sprite BatchSprite
        {
            set { batchSprite = value; }
        }
        public TextureDisposePolicy DisposePolicy
        {
            get { return disposePolicy; }
        }
        public int XCells
        {
            get { return xCells; }
        }
        public int YCells
        {
            get { return yCells; }
        }
        public int CellWidth
        {
            get { return cellSize.Width; }
        }
        public int CellHeight
        {
            get { return cellSize.Height; }
        }
        public String TextureFile
        {
            get { return filename; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GameTexture(String p_filename, Size p_cellSize, TextureDisposePolicy p_textureDisposePolicy)
        {
            // -1 means no palette swap; sourceColor keeps its default 0.
            colorswap = -1;
            disposePolicy = p_textureDisposePolicy;
            filename = p_filename;
            cellSize = p_cellSize;
            // The bitmap is decoded only to measure it. Integer division drops any partial cell,
            // so a 100-pixel-wide image with 16-pixel cells gives 6 columns.
            Stream stream = Framework.GetResourceStream("Images." + filename.ToLower());
            Bitmap bmp = new Bitmap(stream);
            xCells = bmp.Width / cellSize.Width;
            yCells = bmp.Height / cellSize.Height;
            textureSize = new Size(bmp.Width, bmp.Height);
            bmp.Dispose();
            stream.Dispose();

            // Empty by default, so getCell returns plain cells until SetAnimatedTiles is called.
            animatedTiles = new Point[0];
        }

        /// <summary>
        /// Constructor for a texture with color swaps
        /// </summary>
        public GameTexture(String p_filename, Size p_cellSize, ColorSwaps p_sourceColor, ColorSwaps swapColor, TextureDisposePolicy p_textureDisposePolicy)
        {           
            sourceColor = (int) p_sourceColor;
            colorswap = (int)swapColor;
            disposePolicy = p_textureDisposePolicy;
            filename = p_filename;
            cellSize = p_cellSize;
            Stream stream = Framework.GetResourceStream("Images." + filename.ToLower());
            Bitmap bmp = new Bitmap(stream);
            xCells = bmp.Width / cellSize.Width;
            yCells = bmp.Height / cellSize.Height;
            textureSize = new Size(bmp.Width, bmp.Height);
            bmp.Dispose();
            stream.Dispose();

            animatedTiles = new Point[0];
            // Requests the texture once during construction with the swap arguments, rather than
            // waiting for the first draw.
            Framework.GetTexture(filename, sourceColor, colorswap, textureSize, disposePolicy);
        }

        /// <summary>
        /// Recolours the pixels of texture in place. Each row of colors.bmp holds a palette of 16
        /// entries. A pixel that matches entry k of row sourceColor becomes entry k of row
        /// colorChange, fully opaque.
        /// </summary>
        public static void SwapColors(Texture texture, Size size, int sourceColor, int colorChange, bool keepTexture)
        {
            Device device = Framework.GetRenderDevice();
            int colorsPerLine = 16;
            // Any value below 0 leaves the texture untouched.
            if (colorChange > -1)
            {
                string path = Utility.FindMediaFile("colors.bmp");
                Stream colorsStream = Framework.GetResourceStream("Images.colors.bmp");
                Texture colorsTexture = TextureLoader.FromStream(device, colorsStream, 0, 0, 1,
                    0, Format.A8R8G8B8, Pool.Managed, Filter.None, Filter.None, Color.White.ToArgb());
                // Reads the first 16 * 8 * 4 = 512 bytes, that is 128 pixels, which the loop below
                // indexes as 8 rows of 16 entries.
                byte[] colorsBytes = (byte[])colorsTexture.LockRectangle(typeof(byte), 0, 0, new int[] { colorsPerLine * 8 * 4 });
                Color[] referenceColors = Utility.ByteArrayToColors(colorsBytes);
                colorsTexture.UnlockRectangle(0);
                colorsTexture.Dispose();
                colorsStream.Dispose();

                // Expects size to match the texture, so the lock covers Width * Height 32-bit
                // pixels.
                byte[] textureBytes = (byte[])texture.LockRectangle(typeof(byte), 0, 0, new int[] { size.Width * size.Height * 4 });
                Color[] pixelColors = Utility.ByteArrayToColors(textureBytes);
                for (int i = 0; i < pixelColors.Length; i++)
                {
                    // Value 10 bypasses the palette. Each non-transparent pixel keeps 40% of its
                    // red and blue and 70% of its green and becomes opaque, so (200,100,50) turns
                    // into (80,70,20).
                    if (colorChange == 10)
                    {
                        if (pixelColors[i].A != 0)
                            pixelColors[i] = Color.FromArgb((int)(pixelColors[i].R * .4), (int)(pixelColors[i].G * .7), (int)(pixelColors[i].B * .4));
                    }
                    else
                    {
                        // Scans the 16 entries of row sourceColor; with sourceColor 2 these are
                        // indexes 32 to 47.
                        for (int c = sourceColor * colorsPerLine; c < (sourceColor + 1) * colorsPerLine; c++)
                        {
                            // Palette entries equal to opaque white never match, so they cause no
                            // change.
                            if (referenceColors[c].ToArgb() != Color.White.ToArgb() && pixelColors[i].Equals(referenceColors[c]))
                            {
                                // Keeps the column and moves to row colorChange: with sourceColor
                                // 2, colorChange 5 and c 37, the column is 5 and newColor is 85.
                                int newColor = colorChange * colorsPerLine + c % colorsPerLine;
                                pixelColors[i] = Color.FromArgb(255, referenceColors[newColor].R, referenceColors[newColor].G, referenceColors[newColor].B);
                            }
                        }
                    }
                }
                // Pixels are written back in B, G, R, A order before the rectangle is unlocked.
                Utility.ColorToByteArray(pixelColors, ref textureBytes);
                texture.UnlockRectangle(0);
            }
        }

        /// <summary>
        /// Writes out the texture file name and the cell size.
        /// Does not save animated tiles.
        /// </summary>
        public override string ToString()
        {
            // Produces text such as "tiles.png,8,4,16,16"; colour swaps and the dispose policy are
            // not written.
            return filename + "," + XCells + "," + YCells + "," + cellSize.Width + "," + cellSize.Height;
        }

        public static GameTexture FromString(string str)
        {
            string[] vals = null;

            vals = str.Split(',');
            // source size is vals 1 and 2. Not
            // needed because the file is loaded
            // and the size determined there.
            int.Parse(vals[1]);
            int.Parse(vals[2]);
            int cellWidth = int.Parse(vals[3]);
            int cellHeight = int.Parse(vals[4]);
            // Rebuilds through the first constructor, so the result has no colour swap and always
            // uses DisposeOnSceneChange.
            return new GameTexture(vals[0], new Size(cellWidth, cellHeight), TextureDisposePolicy.DisposeOnSceneChange);
        }

        /// <summary>
        /// Return the rectangle of the texture that represents
        /// the given cell.
        /// </summary>
        public Rectangle getCell(int x, int y)
        {
            // Example: with animFrame 2, a listed cell (4,2) is read from column 6, so its frames
            // must sit in the columns just to its right.
            if (animatedTiles.Length > 1)
            {
                foreach (Point p in animatedTiles)
                {
                    if (p.X == x && p.Y == y)
                    {
                        x += animFrame;
                        break;
                    }
                }
            }
            // Converts the cell to pixels: with 16x16 cells, cell (6,2) becomes (96,32,16,16).
            return new Rectangle(x * cellSize.Width, y * cellSize.Height, cellSize.Width, cellSize.Height);
        }

        public Rectangle getCell(Point p)
        {
            return getCell(p.X, p.Y);
        }

        /// <summary>
        /// Draws an explicit source rectangle stretched to the destination size; tile animation
        /// does not apply here.
        /// </summary>
        public void DrawTexture(Rectangle srcRec, RectangleF dstRec, Color drawColor)
        {
            batchSprite.Draw2D(Framework.GetTexture(filename, sourceColor, colorswap, textureSize, disposePolicy), srcRec, new SizeF(dstRec.Width, dstRec.Height), new PointF(dstRec.X, dstRec.Y), drawColor);
        }

        public void DrawTexture(Point frame, RectangleF dstRec, Color drawColor)
        {
            batchSprite.Draw2D(Framework.GetTexture(filename, sourceColor, colorswap, textureSize, disposePolicy), getCell(frame), new SizeF(dstRec.Width, dstRec.Height), new PointF(dstRec.X, dstRec.Y), drawColor);
        }
        public void DrawTexture(Point frame, PointF location, Color drawColor)
        {
            // Positions are floored to whole pixels, so 10.7 draws at 10.
            float xTranslation = (float)Math.Floor(location.X);
            float yTranslation = (float)Math.Floor(location.Y);
            batchSprite.Transform = Matrix.Translation(xTranslation, yTranslation, 0);
            batchSprite.Draw(Framework.GetTexture(filename,sourceColor,colorswap,textureSize,disposePolicy), getCell(frame), Vector3.Empty, Vector3.Empty, drawColor);
            // Reset so that later draws through the shared sprite are not moved.
            batchSprite.Transform = Matrix.Identity;
        }

        /// <summary>
        /// Static scratch matrix reused by every call and reset to identity at the start of each
        /// call.
        /// </summary>
        private static Matrix transformMatrix = Matrix.Identity;
        public void DrawTexture(Point frame, PointF location, PointF drawPoint, bool flipX, bool flipY, Direction rotation, Color drawColor)
        {
            // Builds the sprite transform as flip, then rotate, then translate. Direct3D
            // multiplies row vectors, so the left matrix of each product applies first.
            Rectangle src = getCell(frame);
            transformMatrix = Matrix.Identity;
            float xTranslation = (float)Math.Floor(location.X + drawPoint.X);
            float yTranslation = (float)Math.Floor(location.Y + drawPoint.Y);
            // Scaling(1,1,1) is the identity, so the transform starts clean.
            batchSprite.Transform = Matrix.Scaling(1, 1, 1);
            if (flipX)
            {
                transformMatrix.M11 = -1;
                transformMatrix.M12 = 0;
                transformMatrix.M21 = 0;
                transformMatrix.M22 = 1;
                // Mirrors about the cell's vertical centre. For a 16-wide cell, x 0 moves to -8
                // and is negated to 8, and x 16 ends at -8; the 8 added to xTranslation then maps
                // them to 16 and 0.
                batchSprite.Transform *= Matrix.Translation(-src.Width / 2f, 0, 0) * transformMatrix;
                xTranslation += src.Width / 2;
            }
            if (flipY == true)
            {
                // Sets all four 2x2 entries, overwriting any values flipX left in the scratch
                // matrix.
                transformMatrix.M11 = 1;
                transformMatrix.M12 = 0;
                transformMatrix.M21 = 0;
                transformMatrix.M22 = -1;
                batchSprite.Transform *= Matrix.Translation(0, -src.Height / 2f, 0) * transformMatrix;
                yTranslation += src.Height / 2;
            }
            if (rotation == Direction.Right)
            {
                // Maps (x, y) to (-y, x), a quarter turn about the cell's top-left corner with no
                // recentring; Left uses the opposite signs.
                transformMatrix.M11 = 0;
                transformMatrix.M12 = 1;
                transformMatrix.M21 = -1;
                transformMatrix.M22 = 0;
                batchSprite.Transform *= transformMatrix;
            }
            else if (rotation == Direction.Left)
            {
                transformMatrix.M11 = 0;
                transformMatrix.M12 = -1;
                transformMatrix.M21 = 1;
                transformMatrix.M22 = 0;
                batchSprite.Transform *= transformMatrix;
            }
            // The translation comes last, so flips and rotation happen about the cell's own
            // origin.
            batchSprite.Transform *= Matrix.Translation(xTranslation, yTranslation, 0);
            batchSprite.Draw(Framework.GetTexture(filename,sourceColor,colorswap,textureSize,disposePolicy), src, Vector3.Empty, Vector3.Empty, drawColor);
            batchSprite.Transform = Matrix.Identity;
        }

        public void SetAnimatedTiles(Point[] tiles)
        {
            // Stores the caller's array itself; a single tile has no effect, because getCell needs
            // more than one.
            animatedTiles = tiles;
        }

        public void Animate()
        {
            // Starting from 0, the first call advances the frame at once; after that it moves
            // every 11 calls and wraps after frame 2.
            animDelay--;
            if (animDelay < 0)
            {
                animDelay = 10;
                animFrame++;
                if (animFrame == 3) animFrame = 0;
            }
        }
    }
}
