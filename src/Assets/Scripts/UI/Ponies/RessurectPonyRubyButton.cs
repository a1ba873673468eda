/*
 * After the base purchase handling, starts resurrection of the assigned Pony and hides the
 * question panel; both properties must be set before a purchase.
 */
using UnityEngine;
using Assets.Scripts.UI;
using Ponies;
using Assets.Plugins.RichUnity.Lerps;

namespace Assets.Scripts.UI.Ponies
{
	public class RessurectPonyRubyButton : BuyForRubiesButton
	{
		public override void OnBuy(){
			base.OnBuy();
			Pony.BeginRessurection();
			RessurectQuestionLerper.Decrease();
		}


		public global::Ponies.Pony Pony {get;set;}

		public Lerper RessurectQuestionLerper {get;set;}
	}
}
