using System;
using System.Collections.Generic;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation.Analyzers
{
    public class DotTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class ColonTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class UnreachableTemplateAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class DuplicateThatTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class ListTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class WordTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class IrregularStarAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class PatternWildCardRepetitionAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class PriorityWildCardAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class MissingContextAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class DoubleSpaceAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class ReduntantRandomTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class UselessTagsAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }

    public class ConditionTagAnalyzer : ISimlAnalyzer
    {
        public List<Analysis> Analyze(AnalysisFile analysisFile)
        {
            throw new NotImplementedException("issue: SIML analysis");
        }
    }
}
