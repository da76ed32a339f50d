using System.Runtime.Serialization;

namespace Melrono.Bot.Siml.Serialization
{
    /// <summary>
    /// Represents the result of a chat interaction to be serialized into data contracts and
    /// passed across a service interface.
    /// </summary>
    [DataContract]
    public class ChatResultContract
    {
        /// <summary>
        /// The backing fields carry no DataMember attribute, so the contract serializer reads and
        /// writes them only through the public properties below; renaming a property changes its
        /// name on the wire.
        /// </summary>
        private string _botMessage;
        private float _humanReadTime;
        private string _hint;
        private double _precision;
        /// <summary>
        /// This stays false unless set, so a result built without it reads as unsuccessful;
        /// Precision likewise stays 0.
        /// </summary>
        private bool _success;
        private string _user;

        /// <summary>
        /// Gets or sets the bot message.
        /// </summary>
        /// <value>The bot message.</value>
        [DataMember]
        public string BotMessage
        {
            get { return _botMessage; }
            set { _botMessage = value; }
        }

        /// <summary>
        /// Gets or sets the time it takes to read the response.
        /// </summary>
        [DataMember]
        public float HumanReadTime
        {
            get { return _humanReadTime; }
            set { _humanReadTime = value; }
        }

        /// <summary>
        /// Gets or sets the hint.
        /// </summary>
        /// <value>The hint.</value>
        [DataMember]
        public string Hint
        {
            get { return _hint; }
            set { _hint = value; }
        }

        /// <summary>
        /// Gets or sets the precision of the response
        /// </summary>
        [DataMember]
        public double Precision
        {
            get { return _precision; }
            set { _precision = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ChatResultContract"/> is success.
        /// </summary>
        /// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Success
        {
            get { return _success; }
            set { _success = value; }
        }

        /// <summary>
        /// Gets or sets the user associated with the chat.
        /// </summary>
        /// <value>The user.</value>
        [DataMember]
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }
    }
}
