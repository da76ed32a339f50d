namespace Melrono.Bot.Oscova.Entities
{
    /// <summary>
    /// Unit of volume information found in message.
    /// </summary>
    /// <seealso cref="Entity" />
    public class UnitVolumeEntity : AmountUnitEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitVolumeEntity"/> class.
        /// </summary>
        public UnitVolumeEntity() : base(Sys.UnitVolume)
        {

        }
    }
}
