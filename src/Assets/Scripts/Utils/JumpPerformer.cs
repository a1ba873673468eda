/*
 * Moves its transform along a sine arc from the current position to a destination over a set time,
 * one step per frame in a coroutine; a new Jump stops any running one first.
 */
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Utils
{
	public class JumpPerformer : MonoBehaviour
	{
		private IEnumerator activeJumpCoroutine;

		public float JumpProgress {get; private set;}

		public Vector3 Destination {get; private set;}

		/// <summary>
		/// With finishPrevJump, an interrupted jump snaps to its old Destination and the new one
		/// starts from there; otherwise it starts from wherever the arc left it.
		/// </summary>
		public void Jump(Vector3 destination, float maxHeight, float time, bool finishPrevJump = false){
			if (activeJumpCoroutine != null) {
				StopCoroutine (activeJumpCoroutine);
				activeJumpCoroutine = null;
				if (finishPrevJump) {
					transform.position = Destination;
				}
				JumpProgress = 0;
			}
			activeJumpCoroutine = JumpCoroutine (destination, maxHeight, time);
			StartCoroutine (activeJumpCoroutine);
		}

		private IEnumerator JumpCoroutine(Vector3 destination, float maxHeight, float time){			
			Destination = destination;
			Vector3 startPos = transform.position;
			
			// Progress grows by deltaTime/time each frame, so time 0.5 at 60 fps adds about 0.033,
			// and height peaks at maxHeight at progress 0.5. The last step can pass 1, where the
			// sine turns negative, hence the clamp and the final snap.
			while (JumpProgress <= 1) {
				JumpProgress += Time.deltaTime / time;
				float height = Mathf.Sin (Mathf.PI * JumpProgress) * maxHeight;
				
				if (height < 0) {
					height = 0;
				}
				
				transform.position = Vector3.Lerp (startPos, destination, JumpProgress) + (Vector3.up * height);
				yield return null;
			}
			
			transform.position = destination;
		}
	}
}
