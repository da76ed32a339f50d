using System;
using Melrono.Bot.Oscova;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Entities;

namespace Melrono.Example
{
    /// <summary>
    /// The example's dialog: a greeting, and a date some days from today that uses the system number entity.
    /// </summary>
    public class ExampleDialog : Dialog
    {
        [Expression("hello")]
        [Expression("hi there")]
        public void Greet(Context context, Result result)
        {
            result.SendResponse("Hello! Ask me for the date in a number of days.");
        }

        [Expression("what is the date in {sys.number} days")]
        public void DateInDays(Context context, Result result)
        {
            var days = (NumberEntity)result.Entities.OfType(Sys.Number);
            result.SendResponse($"In {days.Value} days it will be {DateTime.Today.AddDays(days.Number):dd MMMM yyyy}.");
        }
    }
}
