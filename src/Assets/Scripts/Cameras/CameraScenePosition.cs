/*
 * Restores the camera's saved horizontal position when the scene starts, then writes the camera's
 * x back into the shared SceneData every frame so it persists. Start places the camera before it
 * enables the SmoothMover and SmoothPanningCamera, and it records the active scene's name.
 * ZeroPosition turns this component off so that Update stops overwriting the zero it stores.
 */
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Cameras
{
    public class CameraScenePosition : MonoBehaviour
    {

        SceneData sceneData;

        public void Start()
        {
            sceneData = DataSaveManager.Instance.GetData<PPNGameData>().SceneData;

            Vector3 position = transform.position;
            SmoothPanningCamera panningCamera = GetComponent<SmoothPanningCamera>();
            position.x = sceneData.CameraPositionX;
            transform.position = position;
            // The movers are switched on only after the restored x has been written to the
            // transform.
            GetComponent<SmoothMover>().enabled = true;
            panningCamera.enabled = true;
            sceneData.SceneName = SceneManager.GetActiveScene().name;
        }

        public void Update()
        {
            sceneData.CameraPositionX = transform.position.x;
        }

        public void ZeroPosition()
        {
            // Disabling first matters: otherwise the next Update would copy the current x back
            // over the zero.
            enabled = false;
            sceneData.CameraPositionX = 0;
        }
    }
}
