/*
 * Helpers that decide which value of a style property to keep. The first entry of the list gets
 * special treatment. GetDelta chooses among the raw values. The GetScaledDelta overloads first
 * rescale only that first entry, compare it in the other entries' units, and return it unscaled
 * when it is the one chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Zaldaren.Text
{
	[Serializable]
	public class StyleBase
	{
		protected static bool PropertyAlters<T>(T value, T other)
		{
			// Null never counts as a change: (null, 5) gives false, (5, 5) gives false, (5, 3)
			// gives true.
			return value != null && !object.Equals(value, other);
		}

		internal static T GetDelta<T>(IEnumerable<T> values, IEqualityComparer<T> comparer = null)
		{
			List<T> list = values.ToList<T>();
			T t = list.FirstOrDefault<T>();
			list.RemoveAll((T value) => value == null);
			// The first entry is captured before nulls are removed. Traces: [5, null] gives 5; [5,
			// 5] gives default because the non-null values agree; [5, 3] gives 5; [null, 3] gives
			// default; [null, 3, 4] gives 3; an empty list gives default.
			if (list.Count == 1 && t != null)
			{
				return t;
			}
			if (list.Distinct(comparer).Count<T>() == 1)
			{
				return default(T);
			}
			return list.FirstOrDefault<T>();
		}

		internal static float? GetScaledDelta(IEnumerable<float?> values, float sourceScaleFactor)
		{
			return StyleBase.GetScaledDeltaCore<float?>(values, sourceScaleFactor, new Func<float?, float?>((float? value) => value * new float?(1f / sourceScaleFactor)), null);
		}

		internal static IEnumerable<float> GetScaledDelta(IEnumerable<IEnumerable<float>> values, float sourceScaleFactor)
		{
			return StyleBase.GetScaledDeltaCore<IEnumerable<float>>(values, sourceScaleFactor, delegate(IEnumerable<float> unscaledList)
			{
				if (unscaledList == null)
				{
					return null;
				}
				return (from f in unscaledList
				select f * (1f / sourceScaleFactor)).ToList<float>();
			}, new StyleBase.SequenceEqualityComparer<float>());
		}

		private static T GetScaledDeltaCore<T>(IEnumerable<T> values, float sourceScaleFactor, Func<T, T> scaleValueFunc, IEqualityComparer<T> equalityComparer = null)
		{
			if (sourceScaleFactor == 1f)
			{
				return StyleBase.GetDelta<T>(values, equalityComparer);
			}
			List<T> values2 = values.ToList<T>();
			T source = values2.First<T>();
			// With factor 2, [10, 5] scales to [5, 5], so GetDelta gives default and that is
			// returned. [10, 4] scales to [5, 4], so GetDelta picks the scaled 5, which matches
			// the first entry, and the unscaled 10 comes back.
			values2[0] = scaleValueFunc(source);
			T delta = StyleBase.GetDelta<T>(values2, equalityComparer);
			// For lists this is a reference check. It works because GetDelta hands back the
			// instance stored in values2[0] when it picks the first entry.
			if (!object.Equals(delta, values2.First<T>()))
			{
				return delta;
			}
			return source;
		}

		private class SequenceEqualityComparer<T> : IEqualityComparer<IEnumerable<T>>
		{
			public bool Equals(IEnumerable<T> a, IEnumerable<T> b)
			{
				if (a == null)
				{
					return b == null;
				}
				return b != null && a.SequenceEqual(b);
			}

			public int GetHashCode(IEnumerable<T> obj)
			{
				// XOR of the non-null elements' hashes, so sequences equal under SequenceEqual
				// hash alike.
				return obj.Where((T value) => value != null).Aggregate(0, (int a, T b) => a ^ b.GetHashCode());
			}
		}
	}
}
