/*
 * Returns one rule's findings for a file; SimlAnalyzer enumerates the result, so return an empty
 * list rather than null.
 */
using System.Collections.Generic;
using Melrono.Bot.Common.Analyzation;

namespace Melrono.Bot.Common.Interfaces
{
    public interface ISimlAnalyzer
    {
        List<Analysis> Analyze(AnalysisFile analysisFile);
    }
}
