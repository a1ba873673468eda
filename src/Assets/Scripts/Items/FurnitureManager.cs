using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Managers;
using Assets.Scripts.Movables;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Items
{
    /// <summary>
    /// Keeps the furniture placed in the current scene. The records are listed in
    /// PPNGameData.FurnitureData under the scene's name; on Start every saved piece is rebuilt as a
    /// child of this object, at its place and with its flip.
    /// </summary>
    public class FurnitureManager : MonoBehaviour
    {
        public static FurnitureManager Instance;

        /// <summary>
        /// Every furniture prefab; saved pieces are rebuilt from it by name.
        /// </summary>
        public List<FurniturePiece> FurniturePieces;

        private List<FurnitureData.FurniturePieceData> placedPieces;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            var piecesDict = DataSaveManager.Instance.GetData<PPNGameData>().FurnitureData.FurniturePiecesDict;
            string sceneName = SceneManager.GetActiveScene().name;

            if (!piecesDict.TryGetValue(sceneName, out placedPieces))
            {
                placedPieces = new List<FurnitureData.FurniturePieceData>();
                piecesDict.Add(sceneName, placedPieces);
            }

            foreach (FurnitureData.FurniturePieceData pieceData in placedPieces)
            {
                FurniturePiece prefab = FurniturePieces.Find(piece => piece.name == pieceData.Name);
                FurniturePiece furniture = Instantiate(prefab, transform);
                furniture.transform.position = pieceData.Position;

                MovableObject movableObject = furniture.GetComponentInChildren<MovableObject>();
                movableObject.FurniturePieceData = pieceData;
                movableObject.FlipX = pieceData.FlipX;
            }
        }

        /// <summary>
        /// Writes where the piece now stands into its record. A piece placed for the first time
        /// gets a record and leaves the inventory.
        /// </summary>
        public void SavePiece(MovableObject movableObject)
        {
            FurnitureData.FurniturePieceData pieceData = movableObject.FurniturePieceData;
            if (pieceData == null)
            {
                pieceData = new FurnitureData.FurniturePieceData();
                pieceData.Name = movableObject.GetComponentInParent<FurniturePiece>().name.Replace("(Clone)", string.Empty);
                placedPieces.Add(pieceData);
                Inventory.Instance.RemoveFurnitureByData(pieceData);
                movableObject.FurniturePieceData = pieceData;
            }

            pieceData.Position = movableObject.ObjectPosition;
            pieceData.Flippable = movableObject.Flippable;
            pieceData.FlipX = movableObject.FlipX;
        }
    }
}
