using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;

namespace Assets.Scripts.Save.DataLoaders
{
    /// <summary>
    /// Loader of the game save (ponies, rooms, furniture, inventory and the scene to continue in). The data is
    /// read once, when a scene listed in SceneNames is loaded while none is in memory (new data when there is no
    /// save yet), and then kept, so the objects that hold parts of it keep valid references. Other scenes, such as
    /// the main menu, leave it as it is, so a menu without a game never writes a save.
    /// </summary>
    public class PPNGameDataLoader : DataLoader<PPNGameData>
    {
        /// <summary>
        /// Scenes that need the game data.
        /// </summary>
        public List<string> SceneNames = new List<string>();

        public override bool Load(string sceneName)
        {
            if (Data != null || !SceneNames.Contains(sceneName))
            {
                return true;
            }

            return LoadSource();
        }

        /// <summary>
        /// After this the scene no longer loads the game data.
        /// </summary>
        public void RemoveSceneName(string sceneName)
        {
            SceneNames.Remove(sceneName);
        }

        /// <summary>
        /// Deletes the save file and forgets the data in memory, so it cannot be written back; the next scene
        /// that needs game data starts a new game.
        /// </summary>
        public override void DeleteSource()
        {
            base.DeleteSource();
            Data = null;
        }
    }
}
