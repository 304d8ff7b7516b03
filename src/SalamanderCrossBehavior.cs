/*
 * Runs the ending sequence at the cross. It waits for the player to touch it, then holds him in
 * place while rings of eight form sprites burst from the cross one form at a time, and finally
 * sprays stars from the player before handing control back. The state field moves from 0 to 3, and
 * one shared CountDown paces both the form bursts and the star volleys. Update returns false to
 * remove the cross, either at once if the player is already human or after the last stage.
 */
namespace DragonTrap
{
    /* --------------------------------------------
     * CLASS: SalamanderCrossBehavior
     * --------------------------------------------
     * This class is for the cross of salamander
     *  which should be the end of the game.
     * 
     * Basically, it shows one transformation at a time,
     * bursting from the cross. Then stars burst
     * from the player.
     */
    using System.Drawing;

    internal class SalamanderCrossBehavior : Behavior
    {
        /// <summary>
        /// Stage of the sequence: 0 waits for a touch, 1 bursts forms, 2 shoots stars, and 3
        /// restores the player and ends.
        /// </summary>
        private int state;
        private GameObject thisObject;
        /// <summary>
        /// Holds the eight sprites of the latest burst. Each burst overwrites the slots, while the
        /// earlier sprites stay in the map.
        /// </summary>
        private GameObject[] forms;
        /// <summary>
        /// Starts at Human and is advanced one enum step before each burst, so the first burst uses
        /// the value right after Human.
        /// </summary>
        private ObjectType curTransform;
        /// <summary>
        /// Paces the stage 1 bursts at 60, and the star volleys once Max drops to 5 in stage 2.
        /// </summary>
        private CountDown timer = new CountDown(60, true);
        /// <summary>
        /// Counts star volleys: 30 timer fires give 29 volleys of three stars, 87 in all, and the
        /// 30th fire moves to stage 3.
        /// </summary>
        private int stars = 30;

        public SalamanderCrossBehavior(GameObject p_thisObject)
        {
            thisObject = p_thisObject;
            forms = new GameObject[8];
            curTransform = ObjectType.Human;
        }

        /// <summary>
        /// Builds one still sprite for a form. The switch picks the sheet, the cell size and the
        /// column of the single frame used; a type it does not list leaves the texture null and the
        /// size zero. The sprite ignores map edges and sides so it can fly out freely, gets a
        /// BlankBehavior, and is added to the current map before being returned.
        /// </summary>
        private GameObject CreateForm(ObjectType formType)
        {
            GameTexture texture = null;
            int frame = 0;
            Size size = new Size(0, 0);
            switch (formType)
            {
                case ObjectType.Lizard:
                    texture = new GameTexture("lizardman.bmp", new Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);
                    frame = 6;
                    size = new Size(32, 32);
                    break;
                case ObjectType.Mouse:
                    texture = new GameTexture("mouseman.bmp", new Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);
                    frame = 4;
                    size = new Size(32, 32);
                    break;
                case ObjectType.Piranha:
                    texture = new GameTexture("piranhaman.bmp", new Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);
                    frame = 6;
                    size = new Size(32, 32);
                    break;
                case ObjectType.Tiger:
                    texture = new GameTexture("tigerman.bmp", new Size(32, 64), TextureDisposePolicy.DisposeOnTileChange);
                    frame = 7;
                    size = new Size(32, 64);
                    break;
                case ObjectType.Hawk:
                    texture = new GameTexture("hawkman.bmp", new Size(32, 32), TextureDisposePolicy.DisposeOnTileChange);
                    frame = 5;
                    size = new Size(32, 32);
                    break;
            }
            GameObject form = new GameObject(texture, formType);

            // Point(frame, 0) selects a column in the sheet's top row, so frame 7 on the tiger
            // sheet is the eighth cell of 32 by 64.
            form.DefineAnimation(AnimType.Stopped, new Animation(new Point(frame, 0), size));
            form.DestroyIFFar = true;
            form.StopsAtBoundries = false;
            form.StopsAtSides = false;
            form.SetBehavior(new BlankBehavior());

            GameEngine.Game.CurrentMap.AddObject(form);
            return form;
        }

        /// <summary>
        /// Spawns eight copies of a form at the cross, each blinking for 600, and sends one along
        /// each compass direction, clockwise from Up.
        /// </summary>
        private void CreateFormStar(ObjectType formType)
        {
            for (int i = 0; i < 8; i++)
            {
                forms[i] = CreateForm(formType);
                this.forms[i].Blink(600);
                forms[i].Location = new PointF(thisObject.X, thisObject.Y);
            }
            SetSpeedFromDirection(forms[0], Direction.Up, true);
            SetSpeedFromDirection(forms[1], Direction.UpRight, true);
            SetSpeedFromDirection(forms[2], Direction.Right, true);
            SetSpeedFromDirection(forms[3], Direction.DownRight, true);
            SetSpeedFromDirection(forms[4], Direction.Down, true);
            SetSpeedFromDirection(forms[5], Direction.DownLeft, true);
            SetSpeedFromDirection(forms[6], Direction.Left, true);
            SetSpeedFromDirection(forms[7], Direction.UpLeft, true);
        }

        /// <summary>
        /// Gives the object a start speed of 4 on each axis the direction uses, with acceleration
        /// 0.5. With comeBack the targets mirror the start, so a form heading right at 4 is aimed
        /// at -4. Without it the targets double, so Right aims for 8. An axis that starts at 0
        /// keeps a target of 0 either way.
        /// </summary>
        private void SetSpeedFromDirection(GameObject o, Direction direction, bool comeBack)
        {
            float spd = 4f;
            float acc = .5f;
            switch (direction)
            {
                case Direction.Up:
                    o.XSpeed.CurrentSpeed = 0f;
                    o.XSpeed.Acceleration = 0f;
                    o.YSpeed.CurrentSpeed = -spd;
                    o.YSpeed.Acceleration = acc;
                    break;
                case Direction.UpRight:
                    o.XSpeed.CurrentSpeed = spd;
                    o.XSpeed.Acceleration = acc;
                    o.YSpeed.CurrentSpeed = -spd;
                    o.YSpeed.Acceleration = acc;
                    break;
                case Direction.Right:
                    o.XSpeed.CurrentSpeed = spd;
                    o.XSpeed.Acceleration = acc;
                    o.YSpeed.CurrentSpeed = 0f;
                    o.YSpeed.Acceleration = 0f;
                    break;
                case Direction.DownRight:
                    o.XSpeed.CurrentSpeed = spd;
                    o.XSpeed.Acceleration = acc;
                    o.YSpeed.CurrentSpeed = spd;
                    o.YSpeed.Acceleration = acc;
                    break;
                case Direction.Down:
                    o.XSpeed.CurrentSpeed = 0f;
                    o.XSpeed.Acceleration = 0f;
                    o.YSpeed.CurrentSpeed = spd;
                    o.YSpeed.Acceleration = acc;
                    break;
                case Direction.DownLeft:
                    o.XSpeed.CurrentSpeed = -spd;
                    o.XSpeed.Acceleration = acc;
                    o.YSpeed.CurrentSpeed = spd;
                    o.YSpeed.Acceleration = acc;
                    break;
                case Direction.Left:
                    o.XSpeed.CurrentSpeed = -spd;
                    o.XSpeed.Acceleration = acc;
                    o.YSpeed.CurrentSpeed = 0f;
                    o.YSpeed.Acceleration = acc;
                    break;
                case Direction.UpLeft:
                    o.XSpeed.CurrentSpeed = -spd;
                    o.XSpeed.Acceleration = acc;
                    o.YSpeed.CurrentSpeed = -spd;
                    o.YSpeed.Acceleration = acc;
                    break;
            }
            if (comeBack)
            {
                o.XSpeed.TargetSpeed = -1f * o.XSpeed.CurrentSpeed;
                o.YSpeed.TargetSpeed = -1f * o.YSpeed.CurrentSpeed;
            }
            else
            {
                o.XSpeed.TargetSpeed = o.XSpeed.CurrentSpeed * 2f;
                o.YSpeed.TargetSpeed = o.YSpeed.CurrentSpeed * 2f;
            }
        }

        /// <summary>
        /// Launches one BossDieStar from 16 above the player in a random one of eight directions,
        /// using doubled targets so it keeps flying away. A roll outside 1 to 8 keeps the default
        /// Up.
        /// </summary>
        private void ShootStar()
        {
            GameObject star = ObjectFactory.CreateObjectOfType(ObjectType.BossDieStar);
            star.Location = new PointF(GameEngine.Game.GetPlayer().X, GameEngine.Game.GetPlayer().Y - 16);
            Direction direction = Direction.Up;
            switch (Utility.RandomInt(1, 8))
            {
                case 1:
                    direction = Direction.Up;
                    break;
                case 2:
                    direction = Direction.UpLeft;
                    break;
                case 3:
                    direction = Direction.Left;
                    break;
                case 4:
                    direction = Direction.DownLeft;
                    break;
                case 5:
                    direction = Direction.Down;
                    break;
                case 6:
                    direction = Direction.DownRight;
                    break;
                case 7:
                    direction = Direction.Right;
                    break;
                case 8:
                    direction = Direction.UpRight;
                    break;
            }
            SetSpeedFromDirection(star, direction, false);
            GameEngine.Game.CurrentMap.AddObject(star);
        }

        public bool Update(PointF screenPos)
        {
            if (state == 0)
            {
                // the cross is gone once the player is human
                if (GameEngine.Game.GetPlayer().Type == ObjectType.Human)
                    return false;
                // has he touched the cross yet?
                if (GameEngine.Game.GetPlayer().GetCollisionRectangle().IntersectsWith(thisObject.GetCollisionRectangle()))
                {
                    // Setting the timer to 1 brings the first burst forward instead of waiting out
                    // the full 60.
                    timer.Timer = 1;
                    state = 1;
                    GameEngine.Framework.PlayMusic(Songs.Title);
                    GameEngine.Game.CurrentMap.HandleGotCross();
                    GameEngine.Game.CurrentMap.NextMap = "*";
                }
            }
            else if (state == 1)
            {
                // While forms burst, the player is frozen in the hit pose and pinned to the
                // cross's X, with his own behavior skipped so it cannot move him. Stage 3 clears
                // IgnoreBehavior.
                GameEngine.Game.GetPlayer().CurrentAnimation = AnimType.Hit;
                GameEngine.Game.GetPlayer().IgnoreBehavior = true;
                GameEngine.Game.GetPlayer().X = thisObject.X;
                if (timer.Update())
                {
                    this.curTransform += 1;
                    CreateFormStar(curTransform);
                }
                // This check comes after the burst, so the Hawk burst is shown before the switch
                // to stage 2.
                if (this.curTransform == ObjectType.Hawk)
                {
                    timer.Max = 5;
                    state = 2;
                }
            }
            else if (state == 2)
            {
                if (timer.Update())
                {
                    // Decrementing before the test means the last fire shoots nothing and only
                    // ends the stage.
                    stars--;
                    if (stars <= 0)
                    {    
                        state = 3;
                    }
                    else
                    {
                        this.ShootStar();
                        this.ShootStar();
                        this.ShootStar();
                    }
                }
            }
            else if (state == 3)
            {
                // Gives control back to the player, stops the map tremor and flags the final area
                // before the cross removes itself.
                GameEngine.Game.GetPlayer().IgnoreBehavior = false;
                GameEngine.Game.CurrentMap.SetTremor(false);
                GameEngine.Game.InFinalArea = true;
                return false;
            }

            return true;
        }

        public void HandleHit(GameObject colObject)
        {
            
        }

        public void HandleHitSurface(SurfaceType surfaceType, RectangleF block, Direction side)
        {
            
        }

        public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
        {
            
        }
    }
}
