namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents unit information found in message.
    /// </summary>
    /// <seealso cref="Entity" />
    public class UnitInformationEntity : AmountUnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitInformationEntity"/> class.
        /// </summary>
        public UnitInformationEntity() : base(Sys.UnitInformation)
        {

        }
    }
}
