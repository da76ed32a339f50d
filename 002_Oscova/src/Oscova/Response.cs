namespace Melrono.Bot.Oscova
{
    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a bot response.
    /// </summary>
    [DataContract(Name = "response")]
    public class Response
    {
        private string _text;
        private string _type;
        private string _format;
        private string _priority;
        private string _hint;

        /// <summary>
        /// Gets the empty response.
        /// </summary>
        public static readonly Response Empty;

        static Response()
        {
            // One shared instance with public setters, so a value assigned through Empty is seen
            // by every later user of Empty.
            Empty = new Response();
        }

        /// <summary>
        /// Initializes an instance of 'Response'.
        /// </summary>
        public Response()
        {
            // Defaults come from the constant classes, but the setters accept any string, null
            // included, without checking it against them.
            Type = ResponseType.Message;
            Format = ResponseFormat.Plain;
            Priority = ResponsePriority.Normal;

            // These start as empty strings rather than null, so a new response serializes Text and
            // Hint as "" instead of null.
            Text = string.Empty;
            Hint = string.Empty;
        }

        /// <summary>
        /// Gets or sets the string content of the response message.
        /// </summary>
        [DataMember(Name = "text")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        [DataMember(Name = "type")]
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Gets or sets the format of the 'Text' property..
        /// </summary>
        [DataMember(Name = "format")]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }

        /// <summary>
        /// Gets or sets the priority of the response.
        /// </summary>
        [DataMember(Name = "priority")]
        public string Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
            }
        }

        /// <summary>
        /// Gets or sets the optional hint to the sender about how to interpret this response.
        /// </summary>
        [DataMember(Name = "hint")]
        public string Hint
        {
            get
            {
                return _hint;
            }
            set
            {
                _hint = value;
            }
        }

        /// <summary>
        /// Creates a serialized JSON representation of the current response.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            // With DataContract on the class, Json.NET writes only the DataMember properties,
            // under their given names such as "text" and "hint"; backing fields are skipped.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }
    }
}
