namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a area name unit information found in user's message.
    /// </summary>
    /// <seealso cref="UnitEntity" />
    public class UnitAreaNameEntity : UnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAreaNameEntity"/> class.
        /// </summary>
        public UnitAreaNameEntity(string value, int index, string resolution) : base(Sys.UnitAreaName, value, index, resolution)
        {
        }
    }
}
