using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Utils
{
	public static class IEnumerableExtentions
	{
		/// <summary>
		/// An empty collection throws ArgumentException, because Range(0, 0) is rejected. The
		/// float draw may return its upper bound, which is taken as the last element.
		/// </summary>
		public static T RandomElement<T>(this IEnumerable<T> collection){
			List<T> list = Enumerable.ToList (collection);

			int index = Math.Min((int)Interval.Range(0, list.Count, 1).Random, list.Count - 1);

			return list [index];
		}

		/// <summary>
		/// Element i is picked with chance (1/6)(5/6)^i, and the last element takes the rest. For
		/// example, the first is about 16.7% and the second about 13.9%.
		/// </summary>
		public static T ElementInDescendingIntervalByLogarithmicScale<T>(this IEnumerable<T> collection){
			Interval interval = Interval.Range (1, 101, 6);
			double random = interval.Random;
			List<T> list = Enumerable.ToList (collection);

			for (int i = 0; i < list.Count; i++) {
				Interval subinterval = interval.GetLeftSubinterval ();
				if (subinterval.Contains (random)) {
					return list [i];
				} else {
					interval = interval.GetRightSubinterval ();
				}
			}
			return Enumerable.Last (list);
		}

		public static IEnumerable<int> WithStep(this int startValue, int step, int times){
			int value = startValue;
			yield return value;
			while (times-- > 0) {
				value += step;
				yield return value;
			}
		}
	}
}
