namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a length name unit information found in user's message.
    /// </summary>
    /// <seealso cref="UnitEntity" />
    public class UnitLengthNameEntity : UnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitLengthNameEntity"/> class.
        /// </summary>
        public UnitLengthNameEntity(string value, int index, string unit) : base(Sys.UnitLengthName, value, index, unit)
        {
        }
    }
}
