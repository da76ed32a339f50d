using System.Xml.Linq;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Binds an element to a setting before it is processed: the attribute get.user or get.bot replaces the element's
    /// content with the value of the user or bot setting it names.
    /// </summary>
    internal class Binder : IBinder<Context>
    {
        public void Bind(Context simlContext, XNode node)
        {
            var element = node as XElement;
            // If both attributes are present, get.user wins and get.bot stays on the element.
            var attribute = element?.Attribute("get.user") ?? element?.Attribute("get.bot");
            if (attribute == null)
            {
                return;
            }

            var settings = attribute.Name == "get.user" ? (Common.CommonSettings)simlContext.User.Settings : simlContext.Bot.Settings;
            // A removed XAttribute keeps its Value, so the name is still readable below. Setting
            // element.Value replaces all child nodes with that text.
            attribute.Remove();
            element.Value = settings.GetValue(attribute.Value);
        }
    }
}
