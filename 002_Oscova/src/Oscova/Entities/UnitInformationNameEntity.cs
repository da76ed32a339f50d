namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a information unit name found in user's message.
    /// </summary>
    /// <seealso cref="UnitEntity" />
    public class UnitInformationNameEntity : UnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitInformationNameEntity"/> class.
        /// </summary>
        public UnitInformationNameEntity(string value, int index, string unit) : base(Sys.UnitInformationName, value, index, unit)
        {
        }
    }
}
