/*
 * An inert Behavior: the object ignores hits, surfaces and ledges, and stays alive until Destroy
 * is called.
 */
using System.Drawing;
using static DragonTrap.GameEngine;

namespace DragonTrap
{
	/// <summary>
	/// Makes an object sit around doing nothing.
	/// </summary>
	internal class BlankBehavior : Behavior
	{
		private bool destroyed = false;
		
		/// <summary>
		/// Returns true until Destroy has set the flag, then false on every later call.
		/// </summary>
		public bool Update(PointF screenPos)
		{
			return !destroyed;
		}

		public void Destroy()
		{
			destroyed = true;
		}

		public void HandleHit(GameObject colObject)
		{			
		}

		public void HandleHitSurface(SurfaceType surfaceType, RectangleF block,
			Direction side)
		{
		}

		public void HandleOnLedge(SurfaceType surface, RectangleF block, Corner corner)
		{}

	}
}
