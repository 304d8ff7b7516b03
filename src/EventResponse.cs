using System.Collections.Generic;

namespace DragonTrap {
	/// Used by triggers to determine what actions to do.
	/// 
	/// Used by things like levels and NPCs to determine what actions to do,
	/// for example a door might have an event response that creates a door
	/// object and activates it.
	/// 
	/// Created by Scripts in levels and NPCs
	/// Copied to an action queue and listened to by triggers
	class EventResponse {
		private List<GameAction> actions;

		/// Is it empty?
		/// 
		/// Used for speeding things up so that the game
		/// does not need to copy the empty queue to an objects
		/// action queue, and it does not need to call DoAction on
		/// the objects event queue
		public bool IsEmpty {
			get { return this.actions.Count == 0; }
		}

		public EventResponse() {
			this.actions = new List<GameAction>();
		}

		/// Copies the event queue to an objects action queue
		/// 
		/// One at a time gets off the queue
		/// 
		/// Used exclusively by Triggers
		///
		/// The amount of GameActions are simply put into the empty queue.
		///
		/// Reset is called on all actions so that the action restarts.
		public void CopyActions(ref Queue<GameAction> queue) {
			// Any actions still queued are dropped, so a new trigger replaces the old response
			// instead of adding to it.
			queue.Clear();
			for (int a = 0; a < this.actions.Count; a++) {
				// The same action objects are enqueued, not copies, so each trigger resets them
				// and any earlier queue holding them sees that state.
				this.actions[a].Reset();
				queue.Enqueue(this.actions[a]);
			}
		}

		/// Adds a GameAction to the EventResponse.
		/// 
		/// Called by Scripts in level and NPCs
		public void AddAction(GameAction action) {
			this.actions.Add(action);
		}
	}
}
