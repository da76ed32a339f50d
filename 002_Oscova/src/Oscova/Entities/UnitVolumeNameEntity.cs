namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Represents a volume unit name information found in user's message.
    /// </summary>
    /// <seealso cref="UnitEntity" />
    public class UnitVolumeNameEntity : UnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitVolumeNameEntity"/> class.
        /// </summary>
        public UnitVolumeNameEntity(string value, int index, string resolution) : base(Sys.UnitVolumeName, value, index, resolution)
        {

        }
    }
}
