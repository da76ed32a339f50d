/*
 * An entity that carries a numeric amount and a unit string.
 */
namespace Melrono.Bot.Oscova.Interfaces
{
    public interface INumberUnitEntity : IEntity
    {
        double Amount { get; }
        string Unit { get; }
    }
}
