/*
 * Base for world objects. It stores a map location, a screen position, a texture, a type and a
 * class, and declares overridable collision, update and draw hooks whose defaults are an empty
 * rectangle, an update that keeps the object, and no drawing.
 */
using System;
using System.Drawing;

namespace DragonTrap
{
    class BaseObject
    {
        protected PointF location;
        protected PointF screenLocation = new PointF(0, 0);
        protected GameTexture texture;
        protected ObjectType type;
        protected ObjectClass objectClass;

        public BaseObject() { }

        public PointF Location
        {
            get { return location; }
            set { location = value; }
        }

        public float X
        {
            get { return location.X; }
            set { location.X = value; }
        }

        public float Y
        {
            get { return location.Y; }
            set { location.Y = value; }
        }

        public ObjectType Type
        {
            get { return type; }
        }

        public ObjectClass ObjClass
        {
            get { return objectClass; }
            set { objectClass = value; }
        }

        public virtual RectangleF GetCollisionRectangle()
        {
            return RectangleF.Empty;
        }

        /// <summary>
        /// The result tells the caller whether to keep the object; GameObject returns false to have
        /// it dropped.
        /// </summary>
        public virtual bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
            return true;
        }

        public virtual void Draw(PointF screenPos, Color drawColor)
        {

        }

    }
}
