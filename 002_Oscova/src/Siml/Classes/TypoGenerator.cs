/*
 * Builds a set of likely misspellings of a word by applying ten edit rules at every character
 * position; the set drops duplicates and keeps the source word as Keyword.
 */
using System.Collections.Generic;

namespace Melrono.Bot.Siml.Classes
{
	public class Typo : HashSet<string>
	{
		public Typo(string keyword)
		{
			this.Keyword = keyword;
		}

		public string Keyword { get; private set; }
	}

	public class TypoGenerator
	{
		public static Typo Generate(string value)
		{
			Typo results = new Typo(value);
			// An empty string skips the loop and yields an empty set. For "cat" at index 0 the
			// rules give "act", "ccat" and "at".
			for (int i = 0; i < value.Length; i++)
			{
				for (int method = 0; method <= 9; method++)
				{
					string result = null;
					switch (method)
					{
						case 0: result = Transposition(value, i); break;
						case 1: result = DoubleCharacter(value, i); break;
						case 2: result = MissingCharacter(value, i); break;
						case 3: result = ConfuseCharacter(value, i, 'i', 'l'); break;
						case 4: result = ConfuseCharacter(value, i, 'l', 'i'); break;
						case 5: result = ConfuseCharacter(value, i, 'e', 'a'); break;
						case 6: result = ConfuseCharacter(value, i, 't', 'l'); break;
						case 7: result = ConfuseCharacter(value, i, 'm', 'n'); break;
						case 8: result = ConfuseCharacter(value, i, 'n', 'm'); break;
						case 9: result = ConfuseCharacter(value, i, 'a', 'e'); break;
					}

					if (result != null) results.Add(result);
				}
			}

			return results;
		}

		private static string Transposition(string s, int index)
		{
			int min = index;
			int max = s.Length-1;

			// The last index has no right neighbour to swap with, and equal neighbours would
			// reproduce the input, so both cases give no typo.
			if (min == max) return null;

			char[] chars = s.ToCharArray();
			char first = chars[index];
			char second = chars[index + 1];

			if (first == second) return null;

			chars[index] = second;
			chars[index + 1] = first;

			return new string(chars);
		}

		private static string DoubleCharacter(string s, int index)
		{
			// Duplicates the character at index, e.g. "cat" at 1 gives "caat".
			return s.Substring(0, index) + s.Substring(index, 1) + s.Substring(index);
		}

		private static string MissingCharacter(string s, int index)
		{
			return s.Substring(0, index) + s.Substring(index + 1);
		}

		private static string ConfuseCharacter(string s, int index, char confused, char replacement)
		{
			// Only an exact, case-sensitive match of the confused letter is replaced; otherwise
			// null is returned and nothing is added.
			if (s[index] == confused)
			{
				char[] chars = s.ToCharArray();
				chars[index] = replacement;
				return new string(chars);
			}

			return null;
		}
	}
}
