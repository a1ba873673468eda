/*
 * Hands out spawn positions in a row starting at this object's x, 3.5 units apart to the right or
 * left; the first instance to wake becomes Instance.
 */
using UnityEngine;

public class SpawningPlace : MonoBehaviour{

	public static SpawningPlace Instance;

	public bool SpawnToRight;

	private float CurrentX;

	private void Awake(){
		if (Instance == null) {
			Instance = this;
		}
		CurrentX = transform.position.x;
	}

	/// <summary>
	/// For example, from x 2 spawning to the right: 2, 5.5, 9. The y follows the transform at call
	/// time, and z is the play layer; Clear restarts the row.
	/// </summary>
	public Vector3 Next(){
		Vector3 result = new Vector3(CurrentX, transform.position.y, Ponies.PonyConstants.PlayLayerZ);
		CurrentX += 3.5f * (SpawnToRight ? 1 : -1);
		return result;
	}

	public void Clear(){
		CurrentX = transform.position.x;
	}
}
