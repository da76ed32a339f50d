namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a speed unit name information found in user's message.
    /// </summary>
    /// <seealso cref="UnitEntity" />
    public class UnitSpeedNameEntity : UnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitSpeedNameEntity"/> class.
        /// </summary>
        public UnitSpeedNameEntity(string value, int index, string resolution) : base(Sys.UnitSpeedName, value, index, resolution)
        {

        }
    }
}
