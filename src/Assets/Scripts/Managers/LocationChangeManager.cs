/*
 * Runs scene changes behind a fading loading screen and saves game data around them.
 * BeginChangeLocation saves, loads data for the target scene and, if that load succeeds, fades the
 * screen in. The fade's end event calls ChangeLocation, which loads the scene asynchronously, and
 * sceneLoaded then fades the screen out. It also saves when the app loses focus or is paused.
 */
namespace Assets.Scripts.Managers
{
    using Assets.Plugins.RichUnity.Lerps;
    using Assets.Plugins.RichUnity.Save;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class LocationChangeManager : MonoBehaviour
    {
        private string sceneName;
        public Lerper LoadingScreenBackground;
        public Text LoadingText;
        private bool showLoadingText;

        public static LocationChangeManager Instance { get; private set; }

        void Awake()
        {
            // One instance survives scene loads; copies in later scenes destroy themselves and
            // never subscribe.
            if (Instance == null)
            {
                Instance = this;

                DontDestroyOnLoad(this.gameObject);

                SceneManager.sceneLoaded += this.OnLocationChanged;
                this.LoadingScreenBackground.IncreasingEndEvent.AddListener(this.ChangeLocation);
            }
            else if (Instance != this)
            {
                Destroy(this.gameObject);
            }
        }

        public void OnLocationChanged(Scene scene, LoadSceneMode mode)
        {
            if (this == Instance)
            {
                this.LoadingScreenBackground.Decrease();
                // sceneName is null only before any change has been requested, so this loads data
                // for the first scene; later loads rely on BeginChangeLocation.
                if (this.sceneName == null)
                {
                    var hasLoaded = DataSaveManager.Instance.Load(SceneManager.GetActiveScene().name);
                    if (!hasLoaded)
                    {
                        Debug.Log("Data loading obser on the very beginning");
                    }
                }
            }
        }

        public void ReloadLocation(bool showLoadingText = true, bool needSave = true)
        {
            if (needSave)
            {
                this.BeginChangeLocation(SceneManager.GetActiveScene().name, showLoadingText);
            }
            else
            {
                this.BeginChangeLocationNoSave(SceneManager.GetActiveScene().name);
            }
            // The pause is lifted right away, before the fade and the load finish.
            GamePauser.Instance.Resume();
        }

        void OnDestroy()
        {
            // Removing a handler that was never added does nothing, so destroyed duplicates pass
            // through here without error.
            SceneManager.sceneLoaded -= this.OnLocationChanged;
        }

        public void BeginChangeLocation(string sceneName, bool showLoadingText = true)
        {
            this.sceneName = sceneName;
            // Kept for ChangeLocation; the no-save variant leaves the previous value in place.
            this.showLoadingText = showLoadingText;

             // Without a DataSaveManager nothing starts. On a failed load no fade starts either,
             // although sceneName has already been replaced.
             if (DataSaveManager.Instance != null)
            {
                DataSaveManager.Instance.Save();
                var hasLoaded = DataSaveManager.Instance.Load(sceneName);
                if (hasLoaded)
                {
                    Debug.Log("Begin Change Location");
                    this.LoadingScreenBackground.Increase();
                }
            }
        }

        public void BeginChangeLocationNoSave(string sceneName)
        {
            this.sceneName = sceneName;
            this.LoadingScreenBackground.Increase();
        }

        void ChangeLocation()
        {
            if (this.showLoadingText)
            {
                this.LoadingText.gameObject.SetActive(true);
                // Cleared so the loading text is turned on only once per request.
                this.showLoadingText = false;
            }

            SceneManager.LoadSceneAsync(this.sceneName);
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                DataSaveManager.Instance.Save();
            }
        }

        private void OnApplicationQuit()
        {
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                DataSaveManager.Instance.Save();
            }
        }
    }
}
