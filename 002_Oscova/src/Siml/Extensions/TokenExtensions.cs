/*
 * Counts a token toward precision only when it is a pattern word other than the wildcard, start,
 * underscore and name placeholders.
 */
using Melrono.Bot.Siml.Graph;

namespace Melrono.Bot.Siml.Extensions
{
	public static class TokenExtensions
	{
	    public static bool IsPrecision( this Token token )
	    {
	        return token.Type==TokenType.PatternWord && token.Key!="<wildcard>" && token.Key!="<start>" &&
	               token.Key!="<underscore>" && token.Key!="<name>";
	    }
    }
}
