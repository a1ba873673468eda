/*
 * When a picked color is applied, stores it as the body color in ponyData of the Pony component on
 * this object's parent.
 */
using Assets.Plugins.RichUnity.Save.Data;
using UnityEngine;

namespace Assets.Scripts.Colorizables
{
    public class ColorizableBodySpriteBundle : ColorizableSpriteBundle
    {
        public override void OnColorApply()
        {
            transform.parent.GetComponent<Ponies.Pony>().ponyData.BodyColor = (ColorData)Color;
        }
    }
}
