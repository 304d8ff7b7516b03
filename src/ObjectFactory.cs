/*
 * Creates a game object of a given type using the full creation overload's defaults.
 */
namespace DragonTrap
{
    internal partial class ObjectFactory
    {
        public static GameObject CreateObjectOfType(ObjectType t)
        {
            return CreateObjectOfType(t, ColorSwaps.Normal, Direction.Right, "", 0);
        }
    }
}
