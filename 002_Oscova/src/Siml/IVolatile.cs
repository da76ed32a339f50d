namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Marks items that are computed at run time and so are never saved.
    /// </summary>
    public interface IVolatile
    {
    }
}
