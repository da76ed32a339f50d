using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Siml;
using Melrono.Bot.Siml.ModelCore;

namespace Melrono.Bot.Common
{
    /// <summary>
    /// Provides variable settings. Unlimited number of settings can be defined by
    /// developers using this.
    /// </summary>
    public class VarSettings : CommonSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VarSettings"/> class.
        /// </summary>
        public VarSettings() : base("Var", "Var")
        { }
    }
}
