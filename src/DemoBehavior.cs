/*
 * A scripted Behavior for non-interactive scenes: outside code calls Walk and DoJump to move the
 * wrapped object, while Update always returns true and every collision handler does nothing.
 */
using System.Drawing;
using static DragonTrap.GameEngine;

namespace DragonTrap
{
	/// <summary>
	/// Moves animation characters on and off screen
	/// to set the mood.
	/// </summary>
	internal class DemoBehavior : Behavior
	{
		private GameObject thisObject;
	
		public DemoBehavior(GameObject p_thisObject)
		{
			thisObject = p_thisObject;
		}

		/// <summary>
		/// Zero speed counts as leftward, since only a positive speed turns the object to face
		/// right.
		/// </summary>
		public void Walk(float speed)
		{
			if (speed > 0)
			{
				thisObject.CurrentDirection = Direction.Right;
			}
			else
			{
				thisObject.CurrentDirection = Direction.Left;
			}

			thisObject.XSpeed.SetSpeed(speed);
			thisObject.CurrentAnimation = AnimType.Stopped2; // walking annimation (just one frame)
		}

		/// <summary>
		/// Negative Y is upward here: the jump starts at -6, with a target of 2 and acceleration 1
		/// so the vertical speed moves toward a downward fall.
		/// </summary>
		public void DoJump()
		{
			thisObject.YSpeed.CurrentSpeed = -6;
			thisObject.YSpeed.TargetSpeed = 2;
			thisObject.YSpeed.Acceleration = 1;
		}

		public bool Update(PointF screenPos)
		{
			return true;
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
