using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    /// <summary>
    /// A star glued to a word in a pattern (me*, *me): the graph reads a wildcard only as a word of its own (*, *3,
    /// *~3), so the pattern never matches. The fix puts spaces around the star. Regex words (@...) are left alone.
    /// </summary>
    public class IrregularStarAnalyzer : ISimlAnalyzer
    {
        /// <summary>
        /// The first branch takes a word not starting with @ that holds a star after its first
        /// character (me*, a*b). The second takes a word starting with a star that is not followed
        /// by an optional ~ and digits up to its end (*me).
        /// </summary>
        private static readonly Regex StarWord = new Regex(@"(?<!\S)[^\s@]\S*\*\S*|(?<!\S)\*(?!(~?\d+)?(\s|$))\S*");

        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            return PatternTextAnalysis.Analyze(analysisFile, StarWord, AnalysisSeverity.High,
                "A star glued to a word is no wildcard: the pattern waits for the star itself.",
                text => StarWord.Replace(text, Separate));
        }

        private static string Separate(Match word)
        {
            // Pads every star with spaces, then rejoins on single spaces: "a*b" becomes "a * b",
            // and "**" becomes "* *".
            return string.Join(" ", word.Value.Replace("*", " * ").Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
