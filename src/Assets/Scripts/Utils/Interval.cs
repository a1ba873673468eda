/*
 * A half-open numeric range [LeftBorder, RightBorder) that can draw a random value and split
 * itself into a left part of width divided by Exp and the right remainder, each part keeping the
 * same Exp.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public class Interval
	{
		/// <summary>
		/// Rejects empty or reversed ranges, so a zero-width split throws; with Exp 1 the left part
		/// is the whole range and GetRightSubinterval throws.
		/// </summary>
		private Interval(double leftBorder, double rightBorder, double exp)
		{
			if (leftBorder >= rightBorder) {
				throw new ArgumentException();
			}

			LeftBorder = leftBorder;
			RightBorder = rightBorder;
			Exp = exp;
		}

		public double LeftBorder {get; private set;}

		public double RightBorder {get; private set;}

		public double Exp {get; private set;}

		/// <summary>
		/// Unity's float Range can return RightBorder itself, which Contains rejects.
		/// </summary>
		public double Random {
			get {
				return UnityEngine.Random.Range((float)LeftBorder, (float)RightBorder);
			}
		}
		
		public static Interval Range(double leftBorder, double rightBorder, double exp = 1){
			return new Interval(leftBorder, rightBorder, exp);
		}

		public bool Contains (double value) {
			return value >= LeftBorder && value < RightBorder;
		}
		
		/// <summary>
		/// Example with Range(1, 101, 6): the width is 100, the left part is [1, about 17.67) and
		/// the right part is [about 17.67, 101).
		/// </summary>
		public Interval GetLeftSubinterval(){
			return Range(LeftBorder, LeftBorder + (RightBorder - LeftBorder) / Exp, Exp);
		}
		
		public Interval GetRightSubinterval(){
			return Range(LeftBorder + (RightBorder - LeftBorder) / Exp, RightBorder, Exp);
		}
		
		public override string ToString ()
		{
			return string.Format ("({0}, {1}], Exp: {2} ", LeftBorder, RightBorder, Exp);
		}
	}
}
