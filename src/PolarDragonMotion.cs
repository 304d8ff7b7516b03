/*
 * Drives a boss enemy as a state machine that runs one step per DoAction call: walking (0),
 * shooting (1) and jumping (2), with -1 as the start state that Reset sets. SetState enters a
 * state by setting the object's animation and speeds and by loading stateTimer and shotsLeft,
 * which DoAction then counts down to choose the next state.
 */
namespace DragonTrap {
	class PolarDragonMotion : GameAction {
		private Shoot shootAct;
		private Move moveAct;
		private int shotsLeft;
		private CountDown stateTimer = new CountDown(0,false);
		private int shotBursts;
		private int state;

		public PolarDragonMotion() {
			this.shootAct = new Shoot(ObjectType.IceBreath, ObjectFactory.GetEnemyBulletDamage(8, 2), 3, -1, 1, 1,false);
			this.moveAct = new Move(1, 0);
		}

		public override bool DoAction(GameObject o) {
			switch (this.state) {
				// The first call after Reset picks shooting or jumping with even odds.
				case -1:
					if (Utility.RandomInt(1, 2) == 1) {
						this.SetState(o, 1);
					} else {
						this.SetState(o, 2);
					}
					break;
				case 0:
					this.moveAct.DoAction(o);
					// Near either edge the dragon jumps instead of walking further.
					if (o.X < 50) {
						this.SetState(o, 2);
					} else if (o.X > 270) {
						this.SetState(o, 2);
					} else if (this.stateTimer.Update()) {
						if (Utility.RandomInt(1, 4) == 1) {
							this.SetState(o, 2);
						} else {
							this.SetState(o, 1);
						}
					}
					break;
				case 1:
					if (this.stateTimer.Update()) {
						GameEngine.Framework.PlaySound(SoundEffects.LizardFire);
						// After each completed shot the timer is rewound to 5, so three shots end
						// the shooting state and start walking.
						if (this.shootAct.DoAction(o)) {
							this.shootAct.Reset();
							this.stateTimer.Timer = this.stateTimer.Max;
							this.shotsLeft--;
							if (this.shotsLeft == 0) {
								this.SetState(o, 0);
							}
						}
					}
					break;
				case 2:
					// A jump always ends with shooting once the dragon lands.
					if (o.IsOnGround) {
						this.SetState(o, 1);
					}
					break;
			}
			// Always returns false, so this action never reports itself finished.
			return false;
		}

		private void SetState(GameObject o, int newState) {
			this.state = newState;
			switch (this.state) {
				case 0:
					o.CurrentAnimation = AnimType.Stopped2;
					o.YSpeed.SetSpeed(4);
					this.stateTimer.Timer = Utility.RandomInt(60, 240);
					this.stateTimer.Max = stateTimer.Timer;
					this.moveAct.Reset();
					break;
				case 1:
					o.XSpeed.SetSpeed(0);
					o.YSpeed.SetSpeed(4);
					this.stateTimer.Max = 5;
					this.stateTimer.Timer = 5;
					this.shotsLeft = 3;
					if (Utility.RandomInt(1, 2) == 1) {
						o.CurrentAnimation = AnimType.DuckingAndAttacking;
					} else {
						o.CurrentAnimation = AnimType.Attacking;
					}
					this.shotBursts = Utility.RandomInt(2, 6);
					break;
				case 2:
					o.CurrentAnimation = AnimType.Jump;
					// The jump always heads toward the middle, for example X 200 gives speed -1.5.
					if (o.X < 150) {
						o.XSpeed.SetSpeed(1.5f);
					} else {
						o.XSpeed.SetSpeed(-1.5f);
					}
					o.YSpeed.TargetSpeed = 2;
					o.YSpeed.CurrentSpeed = -3.5f;
					o.YSpeed.Acceleration = 0.5f;
					break;
			}
		}

		public override void Finish() {
		}

		public override void Reset() {
			this.state = -1;
		}
	}
}
