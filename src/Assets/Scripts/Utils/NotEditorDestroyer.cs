/*
 * Destroys the GameObject it sits on as soon as its Awake runs.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public class NotEditorDestroyer : MonoBehaviour
	{
		public void Awake(){
			Destroy(gameObject);
		}
	}
}
