/*
 * Pairs a token with an occurrence count that starts at one and can be changed only inside its
 * assembly.
 */
namespace Melrono.Bot.Siml.Collections
{
	public class VocabularyItem
	{
		public VocabularyItem(string token)
		{
			this.Token = token;
			this.Frequency = 1;
		}

		public string Token { get; private set; }
		public int Frequency { get; internal set; }
	}
}
