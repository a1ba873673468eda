/*
 * Forwards scene changes to the LocationChangeManager singleton; each method takes a single
 * string, so it can be wired to inspector events.
 */
namespace Assets.Scripts.LocationChange{
    using UnityEngine;
    using Managers;

    public class LocationChangeProxy :MonoBehaviour{
        public void ChangeLocation(string sceneName){
            LocationChangeManager.Instance.BeginChangeLocation(sceneName);
        }

        public void ChangeLocationNoSave(string sceneName){
            LocationChangeManager.Instance.BeginChangeLocationNoSave(sceneName);
        }
    }
}
