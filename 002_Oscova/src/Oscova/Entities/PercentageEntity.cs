namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// This class represents a percentage information found in user's message.
    /// </summary>
    /// <seealso cref="Entity" />
    public sealed class PercentageEntity : AmountUnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PercentageEntity"/> class.
        /// </summary>
        public PercentageEntity() : base(Sys.Percentage)
        {

        }
    }
}
