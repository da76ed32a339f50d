namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a area unit information found in user's message.
    /// </summary>
    /// <seealso cref="Entity" />
    public class UnitAreaEntity : AmountUnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAreaEntity"/> class.
        /// </summary>
        public UnitAreaEntity() : base(Sys.UnitArea)
        {

        }
    }
}
