using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
	/// <summary>
	/// Extensions to <see cref="Regex"/> to enhance its functionality.
	/// </summary>
	public static class RegexExtensions
	{
		/// <summary>
		/// Return the sequence of matches, overlapping with each other.
		/// </summary>
		/// <param name="regex">The regular expression to run.</param>
		/// <param name="text">The text to consider.</param>
		public static IEnumerable<Match> OverlappingMatches(this Regex regex, string text)
		{
			// Each search restarts one character past the previous match start, so matches may
			// overlap.
			var match = regex.Match(text);
			while(match.Success)
			{
			  yield return match;
				if(match.Index >= text.Length)
					yield break;
				// Starting at Index + 1 rather than the match end lets "aa" in "aaa" match at 0
				// and 1.
				match = regex.Match(text, match.Index + 1);
			}
		}
	}
}
