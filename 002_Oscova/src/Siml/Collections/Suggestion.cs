/*
 * A list of example results with no members of its own.
 */
namespace Melrono.Bot.Siml.Collections
{
    using System.Collections.Generic;

    public class Suggestion : List<ExampleResult>
    {
    }
}
