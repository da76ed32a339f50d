namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a weight name unit information found in user's message.
    /// </summary>
    /// <seealso cref="UnitEntity" />
    public class UnitWeightNameEntity : UnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitWeightNameEntity"/> class.
        /// </summary>
        public UnitWeightNameEntity(string value, int index, string resolution) : base(Sys.UnitWeightName, value, index, resolution)
        {
        }
    }
}
