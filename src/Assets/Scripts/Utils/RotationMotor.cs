/*
 * Rotates its transform by Angle degrees around Axis every frame, unscaled by frame time.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public class RotationMotor : MonoBehaviour
	{
		public Vector3 Axis;

		public float Angle;

		public void Update(){
			transform.Rotate (Axis, Angle);
		}
	}
}
