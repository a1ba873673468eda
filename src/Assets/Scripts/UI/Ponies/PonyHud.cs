/*
 * Shows six stats of a pony as plain numbers in text fields; PonyPortrait fills it through
 * UpdateValues and shows or hides the panel through the Lerper found on the same GameObject.
 */
using UnityEngine;
using Ponies;
using UnityEngine.UI;
using Assets.Plugins.RichUnity.Lerps;

namespace Assets.Scripts.UI.Ponies
{
	public class PonyHud : MonoBehaviour
	{	
		public Text HealthText;
		public Text SatietyText;
		public Text SleepText;
		public Text ToiletText;
		public Text HygieneText;
		public Text FunText;

		public Lerper Lerper {get; set;}

		public void Awake(){
			Lerper = GetComponent<Lerper>();
		}

		/// <summary>
		/// Writes each stat's CurrentValue with ToString, and SleepText takes the Rest stat; a null
		/// ponyData throws.
		/// </summary>
		public void UpdateValues(PonyData ponyData){
			HealthText.text = ponyData.Health.CurrentValue.ToString();
			SatietyText.text = ponyData.Satiety.CurrentValue.ToString();
			SleepText.text = ponyData.Rest.CurrentValue.ToString();
			ToiletText.text = ponyData.Toilet.CurrentValue.ToString();
			HygieneText.text = ponyData.Hygiene.CurrentValue.ToString();
			FunText.text = ponyData.Fun.CurrentValue.ToString();
		}
	}
}
