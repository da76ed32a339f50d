/*
 * Picks a value at random from weighted items by comparing a draw in [0, 1) from Utility.Random
 * against the items' weights.
 */
using System;
using System.Collections.Generic;
using Melrono.Utilities;

namespace Melrono.Bot.Siml.Extensions
{
	public static class RandomExtensions
	{
		/// <summary>
		/// Uses running sums: with weights 0.2 and 0.5, a draw of 0.6 is not below 0.2 but is below
		/// 0.7, so the second value wins; a draw past the total falls back to the first item.
		/// </summary>
		public static T ChooseByProbability<T>(this IList<WeightedItem<T>> source)
		{
			var point = Utility.Random.NextDouble();
			var accumulator = 0.0;
			for(var i = 0;i<source.Count;i++)
			{
				accumulator+=source[i].Weight;
				if(point<accumulator) return source[i].Value;
			}
			return source[0].Value;
		}
		/// <summary>
		/// Throws when the sequence is empty or the draw is still left over after every weight has
		/// been subtracted.
		/// </summary>
		public static T ChooseByWeight<T>(this IEnumerable<WeightedItem<T>> source)
		{
			var point = Utility.Random.NextDouble();
			foreach(var item in source)
			{
				if(point<item.Weight) return item.Value;
				point-=item.Weight;
			}
			throw new InvalidOperationException("Empty list");
		}
	}
	public class WeightedItem<T>
	{
		#region Fields
		double _weight;
		T _value;
		#endregion
		#region Constructors
		public WeightedItem(T value, double weight)
		{
			Weight=weight;
			Value=value;
		}
		#endregion
		#region Properties
		public double Weight
		{
			get{ return _weight; }
			set{ _weight=value; }
		}
		public T Value
		{
			get{ return _value; }
			set{ _value=value; }
		}
		#endregion
	}
}
