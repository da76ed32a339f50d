namespace Melrono.Bot.Oscova.Collections
{
    /// <summary>
    /// The parameters stored in a context item.
    /// </summary>
    public class ContextParameterCollection : GenericCollection<ContextParameter>
    {
    }
}
