namespace Melrono.Bot.Oscova.Internal
{
    /// <summary>
    /// A component method of a dialog.
    /// </summary>
    internal class ComponentInfo
    {
    }
}
