/*
 * Severity levels an Analysis can carry; the Analysis constructor starts at Normal.
 */
namespace Melrono.Bot.Common.Analyzation
{
    public enum AnalysisSeverity
    {
        Low,
        Normal,
        High,
        Optimization
    }
}
