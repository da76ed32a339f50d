namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a length unit information found in user's message.
    /// </summary>
    /// <seealso cref="Entity" />
    public class UnitLengthEntity : AmountUnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitLengthEntity"/> class.
        /// </summary>
        public UnitLengthEntity() : base(Sys.UnitLength)
        {
        }
    }
}
