/*
 * Drives one pony's portrait toggle: selecting it fills and expands the stats panel and a set of
 * sub-buttons, and deselecting collapses them. The face follows the pony's mood or death. When the
 * pony changes between alive and dead, the sub-buttons collapse, swap to the matching set and
 * expand again through the lerper's end event. Pony, PonyHud and PoniesHudUI are set from outside,
 * and Pony must be set within 0.1 seconds of Awake, when the disable event is subscribed. When the
 * pony is in another scene, an icon of that location replaces the arrow that points to it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Ponies;
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine.SceneManagement;
using Assets.Plugins.RichUnity.Math;
using Assets.Scripts.Pony.Appearance;

namespace Assets.Scripts.UI.Ponies
{
	public class PonyPortrait : MonoBehaviour
	{
		public GameObject DeathFace;
		public GameObject CryFace;
		public GameObject SadFace;
		public GameObject PokerFace;
		public GameObject SmileFace;
		public GameObject HappyFace;
		public Image Head;
		public Image Hair;
		public Button EditPonyButton;
		public Toggle OpenPonyDialogToggle;
		public Button RipPonyButton;
		public Button RessurectPonyButton;
		public GameObject Arrow;
		public Lerper SubbuttonsLerper;
		public Image PonyLocationImage;
		/// <summary>
		/// UpdateLocationIcon looks entries up by scene name, and the first match wins.
		/// </summary>
		public LocationIcon[] LocationIcons;

		private Toggle toggle;
		/// <summary>
		/// Initial x of Arrow, used as the radius at which Update places the arrow around the
		/// portrait centre.
		/// </summary>
		private float arrowDistance;
		/// <summary>
		/// True while the dead-pony button set is the one shown; EnableFace compares it with the
		/// pony's state to decide whether to swap sets.
		/// </summary>
		private bool deadButtonsShowed;

		public global::Ponies.Pony Pony {get; set;}

		public Image ActiveImage;

		public global::Ponies.PonyData PonyData {
			get {
				return Pony.ponyData;
			}
		}

		public PonyHud PonyHud {get; set;}

		public PoniesHud PoniesHudUI {get; set;}

		private GameObject CurrentFace {get; set;}

		public void Awake(){
			toggle = GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(OnValueChanged);
			// Requires a child named Selected with a Button; clicking it collapses both the stats
			// panel and the sub-buttons.
			transform.Find("Selected").GetComponent<Button>().onClick.AddListener(OnUnselect);
			EditPonyButton.onClick.AddListener(OnEditPonyClick);
			RipPonyButton.onClick.AddListener(OnRipPonyButtonClick);
			RessurectPonyButton.onClick.AddListener(OnRessurectPonyButtonClick);
			OpenPonyDialogToggle.onValueChanged.AddListener(OnDialogClick);
			arrowDistance = Arrow.transform.localPosition.x;
			// The call is delayed by 0.1 seconds, and SubscribeToPony reads Pony, so Pony must be
			// assigned by then.
			Invoke("SubscribeToPony", 0.1f);
		}
		
		private void SubscribeToPony(){
			Pony.OnDisablePony += OnDisablePony;
		}

		private void OnDestroy(){
			Pony.OnDisablePony -= OnDisablePony;
		}

		private void OnRipPonyButtonClick(){
			PoniesHudUI.OpenSendPonyToParadiseQuestion(Pony);
		}

		private void OnEditPonyClick(){
			PonyDialogWindowUI.instance.EndDialog();
			// Setting isOn raises onValueChanged only when the value changes, so the explicit
			// Invoke runs OnDialogClick even when the toggle was already off.
			OpenPonyDialogToggle.isOn = false;
			OpenPonyDialogToggle.onValueChanged.Invoke(false);
			PonyAppereanceEditor.Instance.Begin(Pony);
		}

		private void OnDialogClick(bool newState){
			// Any change of the toggle ends a dialog held by this pony; a new one begins only when
			// toggled on and the pony is awake, alive and its body is active.
			if (PonyDialogWindowUI.instance.pony == Pony) {
				PonyDialogWindowUI.instance.EndDialog();
			}
			if (newState && Pony.ponyData.state != State.Sleep && Pony.ponyData.state != State.Death && Pony.body.isActiveAndEnabled) {
				PonyDialogWindowUI.instance.SetPony(Pony);
				PonyDialogWindowUI.instance.BeginDialog();
			}
		}

		public void EnableFace(){
			Debug.Log("Toggle is on:" + ActiveImage.enabled);
			if (PonyData.state == State.Death) {
				ActivateFace(DeathFace);
				// Only while selected and not yet showing the dead set: the sub-buttons collapse
				// first, then ShowDeathButtons swaps the set when the collapse ends.
				if (ActiveImage.enabled && !deadButtonsShowed) {
					SubbuttonsLerper.Decrease();
					SubbuttonsLerper.DecreasingEndEvent.AddListener(ShowDeathButtons);
				}
			} else {
				if (deadButtonsShowed) {
					SubbuttonsLerper.Decrease();
					SubbuttonsLerper.DecreasingEndEvent.AddListener(ShowAliveButtons);
				}
				// Mood maps to faces: Death cries, Bad is sad, Normal is poker, Good smiles, and
				// any other value is happy.
				var mood = PonyData.mood;
				if (mood == Mood.Death) {
					ActivateFace(CryFace);
				} else if (mood == Mood.Bad) {
					ActivateFace(SadFace);
				} else if (mood == Mood.Normal) {
					ActivateFace(PokerFace);
				} else if (mood == Mood.Good) {
					ActivateFace(SmileFace);
				} else {
					ActivateFace(HappyFace);
				}
			}
		}
		
		public void ShowDeathButtons(){
			// Removes itself so it runs once per collapse; OnValueChanged(true) then rebuilds the
			// button set for the current state before expanding.
			SubbuttonsLerper.DecreasingEndEvent.RemoveListener(ShowDeathButtons);
			deadButtonsShowed = true;
			OnValueChanged(true);
			SubbuttonsLerper.Increase();
		}
		
		public void ShowAliveButtons(){
			SubbuttonsLerper.DecreasingEndEvent.RemoveListener(ShowAliveButtons);
			deadButtonsShowed = false;
			OnValueChanged(true);
			SubbuttonsLerper.Increase();
		}

		public void UpdateLocationIcon(){
			string currentLocationName = PonyData.Location;
			// A pony outside the active scene gets its location icon instead of the arrow; a name
			// missing from LocationIcons leaves the sprite null.
			bool showLocationIcon = SceneManager.GetActiveScene().name != currentLocationName;
			if (showLocationIcon) {
				Arrow.gameObject.SetActive(false);
				PonyLocationImage.enabled = true;
			} else {
				Arrow.gameObject.SetActive(true);
				PonyLocationImage.enabled = false;
			}
			if (showLocationIcon) {
				Sprite locationIconSprite = null;
				for (int i = 0; i < LocationIcons.Length; i++) {
					LocationIcon locationIcon = LocationIcons[i];
					if (locationIcon.LocationName == currentLocationName) {
						locationIconSprite = locationIcon.Icon;
						break;
					}
				}
				PonyLocationImage.sprite = locationIconSprite;
			}
		}

		public void SetFacesColors(){
			Head.color = (Color)PonyData.BodyColor;
			Hair.color = (Color)PonyData.HairColor;
			// The death face's eyes take the body colour; each face needs a child named Eyes with
			// an Image.
			DeathFace.transform.Find("Eyes").GetComponent<Image>().color = (Color)PonyData.BodyColor;
			setFaceEyesColor(CryFace);
			setFaceEyesColor(SadFace);
			setFaceEyesColor(PokerFace);
			setFaceEyesColor(SmileFace);
			setFaceEyesColor(HappyFace);
		}

		private void setFaceEyesColor(GameObject face){
			face.transform.Find("Eyes").GetComponent<Image>().color = (Color)PonyData.EyesColor;
		}

		private void ActivateFace(GameObject face){
			// Hides the previous face before showing the new one; CurrentFace is null before the
			// first call.
			if (CurrentFace != null) {
				CurrentFace.gameObject.SetActive(false);
			}
			face.gameObject.SetActive(true);
			CurrentFace = face;
		}

		public void UpdateHudValues(){
			// Stats refresh only while ActiveImage is enabled.
			if (ActiveImage.enabled) {
				PonyHud.UpdateValues(PonyData);
			}
		}

		private void OnDisablePony(global::Ponies.Pony p){
			OnValueChanged(false);
		}

		/// <summary>
		/// Both selecting and deselecting close the dialog and force its toggle off; the toggle is
		/// usable only while the pony's GameObject is active in the hierarchy.
		/// </summary>
		private void OnValueChanged(bool value){
			OpenPonyDialogToggle.isOn = false;
			OpenPonyDialogToggle.onValueChanged.Invoke(false);
			PonyDialogWindowUI.instance.EndDialog();
			OpenPonyDialogToggle.interactable = Pony.gameObject.activeInHierarchy;
			if (value) {
				UpdateHudValues();
				// Sub-buttons appear only for a pony in the active scene: RIP and resurrect when
				// dead, edit and dialog otherwise. The stats panel expands either way.
				if (PonyData.Location == SceneManager.GetActiveScene().name) {
					if (PonyData.state == State.Death) {
						EditPonyButton.gameObject.SetActive(false);
						RipPonyButton.gameObject.SetActive(true);
						RessurectPonyButton.gameObject.SetActive(true);
						OpenPonyDialogToggle.isOn = false;
						OpenPonyDialogToggle.gameObject.SetActive(false);
					} else {
						EditPonyButton.gameObject.SetActive(true);
						RipPonyButton.gameObject.SetActive(false);
						RessurectPonyButton.gameObject.SetActive(false);
						OpenPonyDialogToggle.gameObject.SetActive(true);
					}
					// While resurrection runs, selection does not expand the sub-buttons.
					if (!Pony.RessurectionBegan) {
						SubbuttonsLerper.Increase();
					}
				}
				PonyHud.Lerper.Increase();
			} else {
				// Deselecting collapses only the sub-buttons; OnUnselect also collapses the stats
				// panel.
				SubbuttonsLerper.Decrease();
			}
		}

		private void OnUnselect(){
			PonyHud.Lerper.Decrease();
			SubbuttonsLerper.Decrease();
		}

		private void Update(){
			// During resurrection all four sub-buttons are hidden once, with RipPonyButton's state
			// as the guard; afterwards, edit and dialog come back for a living pony.
			if (Pony.RessurectionBegan) {
				if (RipPonyButton.gameObject.activeSelf) {
					RipPonyButton.gameObject.SetActive(false);
					RessurectPonyButton.gameObject.SetActive(false);
					EditPonyButton.gameObject.SetActive(false);
					OpenPonyDialogToggle.gameObject.SetActive(false);
				}
			} else {
				if (!EditPonyButton.gameObject.activeSelf && PonyData.state != State.Death) {
					EditPonyButton.gameObject.SetActive(true);
					OpenPonyDialogToggle.gameObject.SetActive(true);
				}
			}
			if (Arrow.gameObject.activeSelf) {
				Vector3 pWorldPos = Pony.HeadPositon;
				Vector2 pivot = GetComponent<RectTransform>().rect.center;
				// Portrait centre in screen space, as the UI position plus the rect centre.
				Vector3 portraitScreenPos = transform.position + new Vector3(pivot.x, pivot.y, 0);
				Vector3 cameraPos = Camera.main.transform.position;
				// ScreenToWorldPoint takes distance from the camera as z; for example, a camera at
				// z -10 and a head at z 0 give 10, which puts the point on the head's depth plane.
				portraitScreenPos.z = -cameraPos.z + pWorldPos.z;
				Vector3 goalWorldPos = Camera.main.ScreenToWorldPoint(portraitScreenPos);
				Vector3 toGoal = pWorldPos - goalWorldPos;

				// The same angle turns the arrow and rotates its offset, so the arrow sits
				// arrowDistance from the centre on the side facing the head.
				float angle = toGoal.AngleX();

				Vector3 rotZ = Arrow.transform.localEulerAngles;
				rotZ.z = angle;
				Arrow.transform.localEulerAngles = rotZ;

				Vector3 localPosDelta = new Vector3(arrowDistance, 0);
				localPosDelta = ((Vector2)localPosDelta).Rotate(angle);
				Arrow.transform.localPosition = localPosDelta + new Vector3(0, pivot.y, 0);
			}
		}

		private void OnRessurectPonyButtonClick(){
			PoniesHudUI.OpenRessurectionQuestion(Pony);
		}

		[System.Serializable]
		public class LocationIcon{
			public string LocationName;
			public Sprite Icon;
		}
	}
}
