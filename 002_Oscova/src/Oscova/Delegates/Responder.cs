namespace Melrono.Bot.Oscova.Delegates
{
    /// <summary>
    /// Callback that receives the Oscova context and an intent result and returns nothing.
    /// </summary>
    public delegate void Responder(Context oscovaContext, Result intentResult);
}
