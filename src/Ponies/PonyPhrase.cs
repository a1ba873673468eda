/*
 * A text label that tracks a pony's head plus an offset each frame. Show makes it fully opaque and
 * restarts its clock, and after PhraseLifetime seconds Update fades it out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ponies
{
    public class PonyPhrase : MonoBehaviour
    {
        public Text text;
        public RectTransform rtr;
        public Pony target;
        public Vector3 offset;
        float phraseTime;


        void Awake()
        {
            // Awake overwrites whatever text and rtr were assigned in the Inspector with this
            // object's own components.
            text = GetComponent<Text>();
            rtr = GetComponent<RectTransform>();
        }

        void Update()
        {
            if (target)
            {                
                rtr.position = target.body.Head.transform.position + offset;
            }
            phraseTime += Time.deltaTime;
            if (phraseTime >= PonyConstants.PhraseLifetime)
            {
                // Lerping by 2 * deltaTime each frame cuts the remaining alpha by that fraction,
                // about 3.3 percent per frame at 60 fps, so it approaches zero without a fixed end
                // time.
                text.color = new Color(text.color.r, text.color.g, text.color.b,
                    Mathf.Lerp(text.color.a, 0, 2 * Time.deltaTime));
            }
        }

        public void Show()
        { 
            phraseTime = 0;
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        }

        public void Hide()
        {
            if (text != null)
            {
                // Hide only zeroes alpha and leaves phraseTime as it was.
                text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
            }
        }

    }
}
