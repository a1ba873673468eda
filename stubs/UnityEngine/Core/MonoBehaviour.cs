// Stand-in for the Unity engine: MonoBehaviour (coroutines and Invoke), written from the game's calls.
namespace UnityEngine
{
    using System.Collections;

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; it then resumes as the yielded value says.
        /// Not started (as in the engine) when the object is inactive.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Scheduler.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Scheduler.Stop(this, routine, false);
        }

        public void StopAllCoroutines()
        {
            Scheduler.Stop(this, null, true);
        }

        /// <summary>Calls the named method (any access) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Scheduler.Invoke(this, methodName, time);
        }
    }
}
