/*
 * Shows a sprite's texture on a MeshRenderer's material and tints it. BeginColor holds the tint,
 * Awake applies it, and the Color setter keeps it in step.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
	[RequireComponent(typeof(MeshRenderer))]
	public class SpriteMeshRenderer : MonoBehaviour
	{
		public Color Color {
			get {
				return GetComponent<MeshRenderer>().material.color;
			}
			// Accessing material gives this renderer its own material instance.
			set {
				GetComponent<MeshRenderer>().material.color = value;
				BeginColor = value;
			}
		}
		
		public Sprite Sprite {
			get {
				return sprite;
			}
			// A null sprite throws here, unlike Awake, which skips a missing one.
			set {
				sprite = value;
				GetComponent<MeshRenderer>().material.mainTexture = value.texture;
			}
		}
		
		public Color BeginColor;
		
		[SerializeField]
		private Sprite sprite;
		
		public void Awake(){
			if (sprite != null) {
				GetComponent<MeshRenderer>().material.mainTexture = sprite.texture;
			}
			Color = BeginColor;
		}
		
		public void Start(){
		}
	}
}
