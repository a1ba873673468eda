/*
 * Runs the timed pony painting game as a sequence of rounds. Start builds a 2 by 2 field for round
 * 1. Whenever the current field reports it is fulfilled, OnRoundPerform adds score from the field
 * size, plays a sound and clears the field. It then builds the field for the next round and
 * changes the game timer by an amount that grows with the new face count. Field sizes follow a
 * fixed table for rounds 1 to 5 and are random after that.
 */
using System.Linq;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Spawners;
using Assets.Scripts.Games.PaintThePony.Fielding;
using Assets.Scripts.UI.Minigames;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Games.PaintThePony
{
	public class PaintThePonyMinigameController : TimeLimitedMinigameController
	{
		private FacesField currentFacesField;
		private IFieldProvider fieldProvider;
		public Transform FieldCenter;
		public float MinExtraTimeForRound;
		public float MaxExtraTimeForRound;
		public float DistanceBetweenFaces;
		public float FirstColorFraction;
		public ObjectPool FacesObjectPool;
		public ObjectPool SplashesObjectPool;
		private ushort round;
		private const int MinRowNumber = 2;
		private const int MinColumnNumber = 2;
		private const int MaxRowNumber = 5;
		private const int MaxColumnNumber = 6;
		public Lerper ScoreAddedTextLerper;
		public SoundSource OnRoundPerformSoundSource;

		public override void Awake()
		{
			base.Awake();
			// Built in Awake because Start and every later round rely on fieldProvider.
			fieldProvider = new ProceduralFieldProvider(FacesObjectPool, SplashesObjectPool,
				DistanceBetweenFaces, FirstColorFraction);
		}

		public override void Start()
		{
			base.Start();
			round = 1;
			currentFacesField = CreateNewFieldByRound(round);
			BeginGame();
			ScoreAddedTextLerper.transform.position = Camera.main.WorldToScreenPoint(FieldCenter.position);
		}

		private FacesField CreateNewFieldByRound(int round)
		{
			int columnNumber, rowNumber;
			GetFieldSizeByRound(round, out columnNumber, out rowNumber);
			var field = fieldProvider.InstantiateNewField(rowNumber, columnNumber, FieldCenter.position);
			field.OnFulfilled.AddListener(OnRoundPerform);
			return field;
		}

		private void GetFieldSizeByRound(int round, out int columnNumber, out int rowNumber)
		{
			int[] sizes;
			switch (round)
			{
				case 1:
					columnNumber = rowNumber = 2;
					return;
				case 2:
					// Each variant is "columns/rows", with variants separated by commas and each
					// side possibly a range such as "2-3"; for round 3 the variant "4/2-3" gives 4
					// columns and 2 or 3 rows.
					sizes = GetRandomFieldSize("2/3,3/2");
					break;
				case 3:
					sizes = GetRandomFieldSize("2-3/4,4/2-3");
					break;
				case 4:
					sizes = GetRandomFieldSize("3/4-5,4-5/3");
					break;
				case 5:
					sizes = GetRandomFieldSize("4-5/5,5/4-5");
					break;
				default:
					// Integer Random.Range excludes its upper bound, hence the +1: columns run
					// from 2 to 6 and rows from 2 to 5.
					columnNumber = Random.Range(MinColumnNumber, MaxColumnNumber + 1);
					rowNumber = Random.Range(MinRowNumber, MaxRowNumber + 1);
					return;
			}
			columnNumber = sizes[0];
			rowNumber = sizes[1];
		}

		private int[] GetRandomFieldSize(string sizeVariants)
		{
			var sizes = sizeVariants.Split(',').RandomElement().Split('/');
			// A range yields only one of its endpoints, so "2-4" would never give 3.
			return sizes
				.Select(SplitSizeRange)
				.Select(range => range.Length != 1 ? range.RandomElement() : range.First())
				.Select(size => int.Parse(size))
				.ToArray();
		}

		private static string[] SplitSizeRange(string size)
		{
			return !size.Contains('-') ? new[] { size } : size.Split('-');
		}

		protected override void OnScoreValueChanged(Property score)
		{
			base.OnScoreValueChanged(score);

			ScoreAddedTextLerper.gameObject.GetComponent<Text>().text = "+" + score.DeltaValue;
			ScoreAddedTextLerper.Reset();
			ScoreAddedTextLerper.Increase();
		}

		private void OnRoundPerform()
		{
			// Score is taken from the finished field before it is replaced; a 3 by 4 field gives
			// 120.
			Score.AddValue(currentFacesField.RowNumber * currentFacesField.ColumnNumber * 10);
			OnRoundPerformSoundSource.PlaySound(1f, 0.7f, false);

			currentFacesField.Clear();

			round++;
			currentFacesField = CreateNewFieldByRound(round);
			var facesCount = currentFacesField.RowNumber * currentFacesField.ColumnNumber;
			var min = 4;
			var max = 30;
			// Maps the new face count from 4..30 onto the extra-time range; Mathf.Lerp clamps, so
			// 4 faces give MinExtraTimeForRound, 30 give MaxExtraTimeForRound and 17 give their
			// midpoint.
			var extraTime = Mathf.Lerp(MinExtraTimeForRound, MaxExtraTimeForRound, (facesCount - min) / (float)(max - min));
			GameTimer.AddTime(-extraTime);
		}
	}
}
