/*
 * Base for anything that can be recolored. BeginColorChange runs the OnColorChangeBegin hook first
 * and then hands this object to the ObjectColorChanger singleton. Subclasses supply Color and may
 * override the begin, deny and apply hooks.
 */
using UnityEngine;

namespace Assets.Scripts.Colorizables
{
    public abstract class ColorizableObject : MonoBehaviour
    {
        public abstract Color Color { get; set; }

        public bool MoveCameraToObject = false;

        public void BeginColorChange()
        {
            OnColorChangeBegin();
            ObjectColorChanger.Instance.BeginColorChange(this);
        }

        public virtual void OnColorChangeBegin()
        {
            
        }

        public virtual void OnColorDeny()
        {

        }

        public virtual void OnColorApply()
        {

        }
    }
}
