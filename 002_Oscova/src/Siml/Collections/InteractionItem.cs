/*
 * One exchange: the user's message, the bot's reply and a precision score, all three serialized as
 * data members.
 */
using System.Runtime.Serialization;

namespace Melrono.Bot.Siml.Collections {
  [DataContract]
  public class InteractionItem {
    [DataMember]
    public string UserMessage { get; set; }

    [DataMember]
    public string BotMessage { get; set; }

    [DataMember]
    public double Precision { get; set; }
  }
}
