/*
 * Saved scene name, defaulting to "HomeScene", plus the camera's X position.
 */
using System;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data {
    [Serializable]
    public class SceneData : IData {
        public string SceneName = "HomeScene";
        public float CameraPositionX;
    }
}
