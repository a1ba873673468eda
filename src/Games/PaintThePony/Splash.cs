/*
 * Pooled paint splash: on each enable it gets a random rotation, restarts its appearing lerp and
 * plays its sound at a random pitch, and it deactivates itself when the lerp finishes.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Spawners;
using UnityEngine;

namespace Games.PaintThePony
{
	public class Splash : ObjectPool.PoolableObject
	{
		public Lerper AppearingLerper;
		public SpriteColorLerp ColorLerp;
		public SoundSource PluhSound;

		public void Awake()
		{
			AppearingLerper.IncreasingEndEvent.AddListener(OnAppearingEnd);
		}

		void OnAppearingEnd()
		{
			gameObject.SetActive(false);
		}

		public override void OnEnable()
		{
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, Random.value * 360.0f);
			AppearingLerper.Reset();
			AppearingLerper.Increase();
			PluhSound.PlaySoundRandomPitch(0.95f, 1.2f, 1f, false);
		}

		public void SetColor(Color color)
		{
			ColorLerp.BeginValue = color;
			ColorLerp.EndValue = color;
			// The fade runs from the given colour to the same colour at zero alpha.
			ColorLerp.EndValue.a = 0.0f;
		}
	}
}
