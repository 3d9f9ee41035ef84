using UnityEngine;

namespace MilaTix {
	/// <summary>
	/// Turns its object to face the target every frame.
	/// </summary>
	public class LookatTarget : MonoBehaviour {
		private Transform target;

		public void SetTarget(Transform newTarget) {
			target = newTarget;
		}

		void LateUpdate() {
			if(target)
				transform.LookAt(target);
		}
	}
}
