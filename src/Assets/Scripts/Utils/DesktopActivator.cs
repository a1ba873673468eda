/*
 * Leaves its GameObject active only when desktop mode is on and ActiveOnDesktop is set; otherwise
 * Awake deactivates it.
 */
using UnityEngine;
using Assets.Scripts.Managers;

namespace Assets.Scripts.Utils
{
	public class DesktopActivator : MonoBehaviour
	{
		public bool ActiveOnDesktop;

		public void Awake(){
			gameObject.SetActive (DesktopManager.Instance.DesktopModeOn && ActiveOnDesktop);
		}
	}
}
