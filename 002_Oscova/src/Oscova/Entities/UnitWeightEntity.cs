namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a weight information found in user's message.
    /// </summary>
    /// <seealso cref="Entity" />
    public class UnitWeightEntity : AmountUnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitWeightEntity"/> class.
        /// </summary>
        public UnitWeightEntity() : base(Sys.UnitWeight)
        {
        }
    }
}
