/*
 * Keeps a grid of boolean flags that chooses a colour pack for each face: false selects the first
 * pack and true the second. A click on a face flips its flag, repaints the face, spawns a splash
 * in the pack's body colour at the face, and raises OnFulfilled when all flags are equal.
 * ApplyColorPack sets a flag directly, with no splash and no check. Faces holds the painted faces,
 * and Clear deactivates them.
 */
using Assets.Plugins.RichUnity.Spawners;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Games.PaintThePony.Fielding
{
    public class FacesField
    {
        private readonly List<PaintingFace> faces;
        /// <summary>
        /// The first dimension is rows and the second is columns, and Count is their product. All
        /// flags start false, so every face starts with the first pack.
        /// </summary>
        private readonly bool[,] facesMap;

        private readonly ObjectPool splashesObjectPool;

        public readonly UnityEvent OnFulfilled = new UnityEvent();

        public FacesField(int rowNumber, int columnNumber, FaceColorPack firstColorPack, FaceColorPack secondColorPack, ObjectPool splashesObjectPool)
        {
            this.splashesObjectPool = splashesObjectPool;
            facesMap = new bool[rowNumber, columnNumber];
            // The list only gets a capacity here and starts empty; faces are added through the
            // Faces property.
            faces = new List<PaintingFace>(rowNumber * columnNumber);
            FirstColorPack = firstColorPack;
            SecondColorPack = secondColorPack;
        }

        public List<PaintingFace> Faces
        {
            get
            {
                return faces;
            }
        }

        public int ColumnNumber
        {
            get
            {
                return facesMap.GetLength(1);
            }
        }

        public int RowNumber
        {
            get
            {
                return facesMap.GetLength(0);
            }
        }

        public int Count
        {
            get
            {
                return ColumnNumber * RowNumber;
            }
        }

        private FaceColorPack FirstColorPack { get; set; }
        private FaceColorPack SecondColorPack { get; set; }

        public bool this[int rowIndex, int columnIndex]
        {
            get
            {
                return facesMap[rowIndex, columnIndex];
            }
        }

        /// <summary>
        /// The grid counts as fulfilled when every flag equals the one at [0, 0], whether all are
        /// first or all are second. An empty grid throws when [0, 0] is read.
        /// </summary>
        private bool IsFullfilled()
        {
            bool first = facesMap[0, 0];
            return facesMap.Cast<bool>().All(faceColor => faceColor == first);
        }

        private FaceColorPack ColorPackByMapValue(bool value)
        {
            return (!value ? FirstColorPack : SecondColorPack);
        }

        private void SwapColor(int rowIndex, int columnIndex)
        {
            facesMap[rowIndex, columnIndex] = !facesMap[rowIndex, columnIndex];
        }

        public FaceColorPack ApplyColorPack(PaintingFace paintingFace, bool useSecondColor)
        {
            // This sets the flag without a splash or a fulfilment check, so OnFulfilled is not
            // raised from here.
            facesMap[paintingFace.RowIndex, paintingFace.ColumnIndex] = useSecondColor;
            return ApplyColor(paintingFace);
        }

        public void OnFaceClicked(PaintingFace paintingFace)
        {
            // The flag is flipped before ApplyColor, so the pack that is returned reflects the new
            // value.
            SwapColor(paintingFace.RowIndex, paintingFace.ColumnIndex);

            FaceColorPack pack = ApplyColor(paintingFace);
            var splash = splashesObjectPool.Spawn<global::Games.PaintThePony.Splash>();
            splash.SetColor(pack.BodyColor);
            splash.transform.position = paintingFace.transform.position;

            // The check runs after every click, so OnFulfilled fires each time a click makes the
            // grid uniform.
            if(IsFullfilled())
            {
                OnFulfilled.Invoke();
            }
        }

        private FaceColorPack ApplyColor(PaintingFace paintingFace)
        {
            FaceColorPack pack = ColorPackByMapValue(facesMap[paintingFace.RowIndex, paintingFace.ColumnIndex]);
            paintingFace.SetColorPack(pack);
            // The horn is shown or hidden to match the chosen pack.
            paintingFace.HornSprite.gameObject.SetActive(pack.HornEnabled);
            return pack;
        }

        /// <summary>
        /// Faces are only deactivated; the flags and the list stay as they were.
        /// </summary>
        public void Clear()
        {
            for(int i = 0; i != Faces.Count; ++i)
            {
                Faces[i].gameObject.SetActive(false);
            }
        }
    }
}
