namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// This class represents a duration information found in user's message.
    /// </summary>
    /// <seealso cref="Entity" />
    public class DurationEntity : AmountUnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DurationEntity"/> class.
        /// </summary>
        public DurationEntity() : base(Sys.Duration)
        {

        }
    }
}
