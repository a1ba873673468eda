// Stand-in for the game's RichUnity utility plug-in: Assets.Plugins.RichUnity.Utils (written from the game's calls).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Plugins.RichUnity.Utils
{
    /// <summary>
    /// An object kept across scene loads, told of each scene load by OnSceneLoaded.
    /// </summary>
    public class ObjectSceneLimiter : MonoBehaviour
    {
        public virtual void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
            SceneManager.sceneLoaded += this.OnSceneLoaded;
        }

        public virtual void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= this.OnSceneLoaded;
        }
    }

    public class Pair<T1, T2>
    {
        public T1 Key;
        public T2 Value;

        public Pair(T1 key, T2 value)
        {
            this.Key = key;
            this.Value = value;
        }
    }

    /// <summary>
    /// Moves its transform to TargetPosition, arriving SmoothTime seconds after BeginMoving; the target may change
    /// on the way. When still, TargetPosition follows the transform.
    /// </summary>
    public class SmoothMover : MonoBehaviour
    {
        public Vector3 TargetPosition;
        public float SmoothTime = 0.3f;

        private bool moving;
        private float elapsed;

        /// <summary>Starts moving; restart counts the SmoothTime afresh, else the running move keeps its end time.</summary>
        public void BeginMoving(bool restart)
        {
            if (restart || !this.moving)
            {
                this.elapsed = 0f;
            }
            this.moving = true;
        }

        private void Update()
        {
            if (!this.moving)
            {
                this.TargetPosition = this.transform.position;
                return;
            }

            float deltaTime = Time.deltaTime;
            float timeLeft = this.SmoothTime - this.elapsed;
            this.elapsed += deltaTime;
            if (timeLeft <= deltaTime)
            {
                this.transform.position = this.TargetPosition;
                this.moving = false;
            }
            else
            {
                Vector3 position = this.transform.position;
                this.transform.position = position + (this.TargetPosition - position) * (deltaTime / timeLeft);
            }
        }
    }

    /// <summary>A set of sprites to pick from.</summary>
    public class SpriteBundle : MonoBehaviour
    {
        public Sprite[] Sprites;

        public Sprite GetRandomSprite()
        {
            return this.Sprites[UnityEngine.Random.Range(0, this.Sprites.Length)];
        }
    }
}
