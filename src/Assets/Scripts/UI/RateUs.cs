/*
 * Counts play time and, after 750 seconds with a network connection, opens a rate prompt. Rate
 * opens the store page and starts a short timer whose end grants 500 coins and turns the prompt
 * off for good. Maybe later restarts the count, and No thanks turns the prompt off.
 */
using UnityEngine;
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine.UI;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts.Coins;

namespace Assets.Scripts.UI
{
	public class RateUs : MonoBehaviour
	{
		public Lerper Lerper;
		private StableData stableData;
		public Button RateUsButton;
		public Button MaybeLaterButton;
		public Button NoThanksButton;
		private string androidLink = "market://details?id=com.example.ponies";
		/// <summary>
		/// Static play-time counter; -1 stops counting once the prompt opens, until Maybe later
		/// sets it back to 0.
		/// </summary>
		public static float RateTime;
		private const float TimeBeforeOpen = 750;
		public static RateUs Instance;
		private UnityEventTimer RateUsTimer;

		public void Awake(){
			Instance = this;
			RateUsButton.onClick.AddListener(OnRateUsButtonClick);
			MaybeLaterButton.onClick.AddListener(OnMaybeLaterButtonClick);
			NoThanksButton.onClick.AddListener(OnNoThanksButtonClick);
			RateUsTimer = new UnityEventTimer();
			// Advanced with Time.deltaTime in Update, so it counts only while this component
			// updates.
			RateUsTimer.TimeLimit = 2;
			RateUsTimer.EndedEvent.AddListener(OnRateUsTimerEnded);
		}

		private void OnRateUsTimerEnded(){
			MasterOfCoin.Instance.CoinValue.AddValue(500);
			stableData.RateUsDisabled = true;
		}

		public void Start(){
			// Update reads RateUsDisabled from this saved data every frame, so every way of
			// turning the prompt off writes it here.
			stableData = DataSaveManager.Instance.GetData<StableData>();
		}

		private void OnNoThanksButtonClick(){
			stableData.RateUsDisabled = true;
			Lerper.Decrease();
		}

		private void OnMaybeLaterButtonClick(){
			RateTime = 0;
			Lerper.Decrease();
		}
		
		private void OnRateUsButtonClick(){
			Application.OpenURL(androidLink);
			RateUsTimer.Start();
			Lerper.Decrease();
		}

		public void OpenWindow(){
			Lerper.Increase();
		}

		public void Update(){
			RateUsTimer.Update(Time.deltaTime);
			if (!stableData.RateUsDisabled && RateTime >= 0) {
				RateTime += Time.deltaTime;
				if (RateTime >= TimeBeforeOpen && InternetReachable) {
					OpenWindow();
					RateTime = -1;
				}
			}
		}

		/// <summary>
		/// True for mobile data or a local network, false when unreachable.
		/// </summary>
		private bool InternetReachable {
			get {
				return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
		            || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}
	}
}
