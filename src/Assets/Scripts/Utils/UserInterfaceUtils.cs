/*
 * Tells whether the mouse position is over any UI element by raycasting through the current
 * EventSystem at that point and checking for at least one hit; an EventSystem must exist.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Utils
{	
	public static class UserInterfaceUtils
	{ 
		public static bool PointerOverUIObject 
		{ 
			get 
			{
				PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current); 
				eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y); 
				List<RaycastResult> results = new List<RaycastResult>(); 
				EventSystem.current.RaycastAll(eventDataCurrentPosition, results); 
				return results.Count > 0;
			} 
		} 
	}
}
