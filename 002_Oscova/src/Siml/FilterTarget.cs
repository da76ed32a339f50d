/*
 * Where a filter applies: input, output, or both.
 */
namespace Melrono.Bot.Siml
{
    public enum FilterTarget
    {
        Input,
        Output,
        Both
    }
}
