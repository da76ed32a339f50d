/*
 * An entity recognizer that can be baked, tracked by a settable IsBaked flag.
 */
namespace Melrono.Bot.Oscova.Interfaces
{
    public interface IBakableRecognizer : IEntityRecognizer
    {
        bool IsBaked { get; set; }

        void Bake();
    }
}
