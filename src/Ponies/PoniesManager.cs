using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using Assets.Scripts.UI.Ponies;
using UnityEngine;

namespace Ponies
{
    /// <summary>
    /// Builds the saved ponies in the scene, one Pony per saved PonyData, and keeps them in save
    /// order. Every scene builds all ponies; a pony whose location is another scene hides its
    /// body.
    /// </summary>
    public class PoniesManager : MonoBehaviour
    {
        public static PoniesManager Instance;

        public Pony PonyPrefab;

        public List<Pony> Ponies = new List<Pony>();

        private PoniesData poniesData;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The saved data is read in Start, once the scene's data has been loaded. Each pony gets
        /// the saved PonyData itself, so what it writes back is what is saved.
        /// </summary>
        private void Start()
        {
            poniesData = DataSaveManager.Instance.GetData<PPNGameData>().PoniesData;

            foreach (PonyData ponyData in poniesData.Ponies)
            {
                Pony pony = Instantiate(PonyPrefab);
                pony.ponyData = ponyData;
                Ponies.Add(pony);
            }
        }

        /// <summary>
        /// Takes the pony out of the list, the save and the scene, and rebuilds the portraits for
        /// the ponies left.
        /// </summary>
        public void BuryPony(Pony pony)
        {
            Ponies.Remove(pony);
            poniesData.Ponies.Remove(pony.ponyData);
            Destroy(pony.gameObject);

            PoniesHud.Instance.RebuildPortraits();
        }
    }
}
