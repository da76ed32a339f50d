namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Temperature information found in message.
    /// </summary>
    /// <seealso cref="Entity" />
    public class TemperatureEntity : AmountUnitEntity
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="TemperatureEntity"/> class.
        /// </summary>
        public TemperatureEntity() : base(Sys.Temperature)
        {

        }
    }
}
