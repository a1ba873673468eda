/*
 * Drives one pooled pony face. Enabling it plays the appearing animation at a random speed and
 * starts an endless blink loop, and disabling it stops all its coroutines. A click that is not
 * over UI goes to the OnClick listeners, scales the face up and shows the cheeks for a short
 * random time. SetColorPack gives every FaceSprites entry the body colour, and that includes the
 * horn and cheeks at indices 1 and 2.
 */
using System;
using System.Collections;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Spawners;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Games.PaintThePony
{
	public class PaintingFace : ObjectPool.PoolableObject
	{
		[Serializable] public class PaintingFaceParameterEvent : UnityEvent<PaintingFace> { }

		public PaintingFaceParameterEvent OnClick = new PaintingFaceParameterEvent();
		public Animator FaceAppearingAnimator;
		public Lerper ScaleOnPressLerper;
		public SpriteRenderer[] FaceSprites;
		public SpriteRenderer EyeSprite;
		public SpriteRenderer HairSprite;
		public SpriteBundle EyeLidsBundle;

		public int RowIndex { get; set; }
		public int ColumnIndex { get; set; }

		private IEnumerator showCheeks;

		public SpriteRenderer HornSprite
		{
			get { return FaceSprites[1]; }
		}

		public SpriteRenderer CheeksSprite
		{
			get { return FaceSprites[2]; }
		}

		public override void OnEnable()
		{
			base.OnEnable();
			FaceAppearingAnimator.speed = UnityEngine.Random.Range(0.9f, 1.2f);
			FaceAppearingAnimator.enabled = true;
			EyeSprite.sprite = EyeLidsBundle.Sprites[0];
			StartCoroutine(Blink());
		}

		public override void OnDisable()
		{
			base.OnDisable();
			StopAllCoroutines();
		}

		public void OnMouseDown()
		{
			if (UserInterfaceUtils.PointerOverUIObject)
				return;
			FaceAppearingAnimator.enabled = false;
			OnClick.Invoke(this);
			ScaleOnPressLerper.Increase();
			ShowCheeks();
		}

		private void ShowCheeks()
		{
			// The OnClick listeners run first and may deactivate the face, and a coroutine cannot
			// be started on an inactive object.
			if (!gameObject.activeSelf)
				return;
			// A repeated click restarts the cheek timer instead of stacking coroutines.
			if (showCheeks != null)
				StopCoroutine(showCheeks);
			showCheeks = ShowCheeksCoroutine();
			StartCoroutine(showCheeks);
		}

		private IEnumerator ShowCheeksCoroutine()
		{
			CheeksSprite.gameObject.SetActive(true);
			var hideCheeksTime = UnityEngine.Random.Range(0.5f, 1.0f);
			yield return new WaitForSeconds(hideCheeksTime);
			HideCheeks();
		}

		private void HideCheeks()
		{
			CheeksSprite.gameObject.SetActive(false);
		}

		private IEnumerator Blink()
		{
			while (true)
			{
				// Shows frame 0 for 0.5 to 2.5 s, then frame 1 for 0.1 to 0.2 s; every blink also
				// hides the cheeks.
				var timeBetweenBlinks = UnityEngine.Random.Range(0.5f, 2.5f);
				var blinkTime = UnityEngine.Random.Range(0.1f, 0.2f);
				yield return new WaitForSeconds(timeBetweenBlinks);
				EyeSprite.sprite = EyeLidsBundle.Sprites[1];
				HideCheeks();
				yield return new WaitForSeconds(blinkTime);
				EyeSprite.sprite = EyeLidsBundle.Sprites[0];
			}
		}

		public void SetColorPack(FaceColorPack faceColorPack)
		{
			foreach (var faceSprite in FaceSprites)
			{
				faceSprite.color = faceColorPack.BodyColor;
			}
			HairSprite.color = faceColorPack.HairColor;
		}
	}
}
