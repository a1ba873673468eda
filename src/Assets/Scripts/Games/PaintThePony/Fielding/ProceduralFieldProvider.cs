/*
 * Creates a field of rowNumber by columnNumber pooled faces centred on a given point and gives it
 * two randomly generated colour packs. InstantiateNewField draws the hues, builds both packs and
 * the FacesField, and then has InstantiateFaces spawn and place each face, wire its click to the
 * field and paint it. A set number of distinct, randomly picked faces is then painted again with
 * the flag set to true.
 */
using System.Collections.Generic;
using Assets.Scripts.Games.PaintThePony;
using UnityEngine;
using Assets.Plugins.RichUnity.Spawners;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Games.PaintThePony.Fielding
{
	/// <summary>
	/// Builds a grid of pooled faces around a centre point and paints a share of them with the second
	/// colour pack and the rest with the first one.
	/// </summary>
	public class ProceduralFieldProvider : IFieldProvider
	{
		private readonly ObjectPool facesObjectPool;
		private readonly ObjectPool splashesObjectPool;
		private readonly float distanceBetweenFaces;
		private readonly float firstColorFraction;

		public ProceduralFieldProvider(ObjectPool facesObjectPool, ObjectPool splashesObjectPool, float distanceBetweenFaces, float firstColorFraction)
		{
			this.facesObjectPool = facesObjectPool;
			this.splashesObjectPool = splashesObjectPool;
			this.distanceBetweenFaces = distanceBetweenFaces;
			this.firstColorFraction = firstColorFraction;
		}

		/// <summary>
		/// Saturation is random between 0.35 and 0.55 and value is fixed at 1, so two calls with
		/// the same hue can still give slightly different shades.
		/// </summary>
		private static Color GetColorByHue(float hueFraction)
		{
			return Color.HSVToRGB(hueFraction, Random.Range(0.35f, 0.55f), 1.0f);
		}

		public FacesField InstantiateNewField(int rowNumber, int columnNumber, Vector3 centerPosition)
		{
			var fieldHue = Random.value;
			float secondColorHue;
			do
			{
				secondColorHue = Random.value;
			} while (Mathf.Abs(secondColorHue - fieldHue) < 0.3f);
			var firstHair = Random.value;
			float secondHair;
			do
			{
				secondHair = Random.value;
			} while (Mathf.Abs(secondHair - firstHair) < 0.2f);

			var firstColorPack = new FaceColorPack
			{
				BodyColor = GetColorByHue(fieldHue),
				EyesColor = GetColorByHue(Random.value),
				HairColor = GetColorByHue(firstHair),
				HornEnabled = Random.value > 0.5f
			};
			var secondColorPack = new FaceColorPack
			{
				BodyColor = GetColorByHue(secondColorHue),
				EyesColor = GetColorByHue(Random.value),
				HairColor = GetColorByHue(secondHair),
				HornEnabled = Random.value > 0.5f
			};

			var facesField = new FacesField(rowNumber, columnNumber, firstColorPack, secondColorPack, splashesObjectPool);
			InstantiateFaces(facesField, centerPosition);
			return facesField;
		}

		private void InstantiateFaces(FacesField facesField, Vector3 centerPosition)
		{
			var rowNumber = facesField.RowNumber;
			var columnNumber = facesField.ColumnNumber;

			var fieldWidth = (columnNumber - 1) * distanceBetweenFaces;
			var fieldHeight = (rowNumber - 1) * distanceBetweenFaces;
			// Example: three columns with distanceBetweenFaces 2 give a width of 4, so the columns
			// sit at x offsets -2, 0 and 2 from the centre; row 0 has the lowest y.
			var startPosition = centerPosition + new Vector3(-fieldWidth / 2, -fieldHeight / 2);
			for (var rowIndex = 0; rowIndex < rowNumber; rowIndex++)
			{
				for (var columnIndex = 0; columnIndex < columnNumber; columnIndex++)
				{
					var position = startPosition + new Vector3(columnIndex * distanceBetweenFaces, rowIndex * distanceBetweenFaces);
					var instantiatedFace = facesObjectPool.Spawn<PaintingFace>();
					instantiatedFace.transform.position = position;
					// A pooled face may still hold the listener of a field it served before, so
					// that listener is removed before this field's handler is added.
					instantiatedFace.OnClick.RemoveAllListeners();
					instantiatedFace.OnClick.AddListener(facesField.OnFaceClicked);
					instantiatedFace.RowIndex = rowIndex;
					instantiatedFace.ColumnIndex = columnIndex;
					facesField.Faces.Add(instantiatedFace);
					// Every face gets the first pack, and the selected faces are repainted with the
					// second below.
					facesField.ApplyColorPack(instantiatedFace, false);
				}
			}

			// Example: 3 by 4 faces with a fraction of 0.3 give 3.6, which rounds to 4 faces.
			var firstColorFacesNumber = (int)Mathf.Round(rowNumber * columnNumber * firstColorFraction);
			var firstColorFacesIndices = new List<int>(firstColorFacesNumber);
			for (var i = 0; i < firstColorFacesNumber;)
			{
				// Random indices that were already chosen are skipped, so the loop ends only once
				// that many distinct faces are repainted; the count must not exceed the number of
				// faces.
				var facesIndex = Random.Range(0, facesField.Count);
				if (!firstColorFacesIndices.Contains(facesIndex))
				{
					facesField.ApplyColorPack(facesField.Faces[facesIndex], true);
					firstColorFacesIndices.Add(facesIndex);
					i++;
				}
			}
		}
	}
}
