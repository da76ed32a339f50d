using System;
using Melrono.Bot.Oscova.Internal;

namespace Melrono.Bot.Oscova.Events
{
    /// <summary>
    /// Arguments of <see cref="OscovaBot.InvokingIntent"/>.
    /// </summary>
    public class InvokingIntentEventArgs : EventArgs
    {
        /// <summary>
        /// All three members are settable. IntentInfo.ProcessResult fills them from the dialog, the
        /// current intent result and the context before invoking the action.
        /// </summary>
        public Dialog Dialog { get; set; }
        public IntentResult Intent { get; set; }
        public Context Context { get; set; }
    }

    /// <summary>
    /// Arguments of <see cref="Interfaces.INormalizer.Normalizing"/>; a handler may rewrite the text.
    /// </summary>
    public class NormalizingEventArgs : EventArgs
    {
        public NormalizingEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Settable, so a handler can replace the text that is about to be normalized.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// Arguments of <see cref="Interfaces.INormalizer.Normalized"/>; a handler may rewrite the normalized text.
    /// </summary>
    public class NormalizedEventArgs : EventArgs
    {
        public NormalizedEventArgs(string originalText, string normalizedText)
        {
            OriginalText = originalText;
            NormalizedText = normalizedText;
        }

        /// <summary>
        /// Read-only, so a handler can change only NormalizedText and never the text it came from.
        /// </summary>
        public string OriginalText { get; }
        public string NormalizedText { get; set; }
    }

    /// <summary>
    /// Arguments of <see cref="BotUser.ResponseReceived"/>.
    /// </summary>
    public class ResponseReceivedEventArgs : EventArgs
    {
        public ResponseReceivedEventArgs(Response response)
        {
            Response = response;
        }

        public Response Response { get; }
    }

    /// <summary>
    /// Arguments of <see cref="OscovaBot.UserCreated"/> and <see cref="Collections.BotUserCollection.UserAdded"/>.
    /// </summary>
    public class UserCreatedEventArgs : EventArgs
    {
        public UserCreatedEventArgs(BotUser user)
        {
            User = user;
        }

        public BotUser User { get; }
    }

    /// <summary>
    /// Arguments of <see cref="OscovaBot.TrainingFinished"/>: the training data, which <see cref="Serialize"/> turns into a document to save.
    /// </summary>
    public class TrainingFinishedEventArgs : EventArgs
    {
        private readonly TrainingData _trainingData;

        /// <summary>
        /// The constructor is internal, so only the library creates these arguments.
        /// </summary>
        internal TrainingFinishedEventArgs(TrainingData trainingData)
        {
            _trainingData = trainingData;
        }

        /// <summary>
        /// Gets the training data as a document that <see cref="Trainer.StartTraining(System.Xml.Linq.XDocument)"/> loads.
        /// </summary>
        public System.Xml.Linq.XDocument Serialize() => _trainingData.Serialize();
    }

    /// <summary>
    /// Used only inside the library. There are just two states, with no state for failure.
    /// </summary>
    internal enum TrainingStatus
    {
        Started,
        Finished
    }
}
