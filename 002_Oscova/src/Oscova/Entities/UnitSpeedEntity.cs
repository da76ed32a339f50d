namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Unit of speed information found in user's message.
    /// </summary>
    /// <seealso cref="Entity" />
    public sealed class UnitSpeedEntity : AmountUnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitSpeedEntity"/> class.
        /// </summary>
        public UnitSpeedEntity() : base(Sys.UnitSpeed)
        {
        }
    }
}
