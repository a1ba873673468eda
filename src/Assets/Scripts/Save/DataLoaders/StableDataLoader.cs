using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;

namespace Assets.Scripts.Save.DataLoaders
{
    /// <summary>
    /// Loader of the data kept apart from the game save (coins, rubies, rewards, flags): every scene uses it. It
    /// is read from its own file by the first load and kept for the whole run, so resetting the game save leaves
    /// it untouched.
    /// </summary>
    public class StableDataLoader : DataLoader<StableData>
    {
        public override bool Load(string sceneName)
        {
            if (Data != null)
            {
                return true;
            }

            return LoadSource();
        }
    }
}
