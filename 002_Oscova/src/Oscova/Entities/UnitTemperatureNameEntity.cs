namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a unit of temperature information found in user's message.
    /// </summary>
    /// <seealso cref="UnitEntity" />
    public class UnitTemperatureNameEntity : UnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitTemperatureNameEntity"/> class.
        /// </summary>
        public UnitTemperatureNameEntity(string value, int index, string resolution) : base(Sys.UnitTemperatureName, value, index, resolution)
        {

        }
    }
}
