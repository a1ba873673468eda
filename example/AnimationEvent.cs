using System.Collections;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's part of an animation clip that the editor made: the clip starts when its object is
    /// enabled (and its Animator, if it has one, is on), and at the event's time the engine sends the
    /// event's method to the object.
    /// </summary>
    public class AnimationEvent : MonoBehaviour
    {
        public string Method;
        public float Time;

        private void OnEnable()
        {
            StartCoroutine(Play());
        }

        private IEnumerator Play()
        {
            Animator animator = GetComponent<Animator>();
            while (animator != null && !animator.enabled)
            {
                yield return null;
            }
            yield return new WaitForSeconds(Time);
            gameObject.SendMessage(Method);
        }
    }
}
