/*
 * Plain data holder for three colours and a horn flag that FacesField applies to a face.
 */
using UnityEngine;

namespace Assets.Scripts.Games.PaintThePony
{
    public class FaceColorPack
    {
        public Color HairColor { get; set; }
        public Color EyesColor { get; set; }
        public Color BodyColor { get; set; }
        public bool HornEnabled { get; set; }
    }
}
