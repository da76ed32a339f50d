/*
 * Holds a message before and after normalization: both texts start as the input, and the
 * Normalizations map starts empty.
 */
using System.Collections.Generic;

namespace Melrono.Bot.Siml.Classes
{
	public class RegexNormalized
	{
		public RegexNormalized(string message)
		{
			this.GlobalMessage = message;
			this.NormalizedMessage = message;
			this.Normalizations = new Dictionary<string, string>();
		}

		public string GlobalMessage { get; set; }
		public string NormalizedMessage { get; set; }
		public Dictionary<string, string> Normalizations { get; set; }
	}
}
