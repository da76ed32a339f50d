using System;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common;
using Melrono.Bot.Siml.Events;
using Melrono.Bot.Siml.Interfaces;
using Melrono.Utilities;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// input: the user's message; index="n" the n-th latest message (1 is the current one).
    /// </summary>
    public class InputAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "input";

        public string Evaluate(Context simlContext)
        {
            // A missing or non-numeric index means 1. Zero and negative values also give the
            // current message.
            var index = int.TryParse(simlContext.Element.Attribute("index")?.Value, out var i) ? i : 1;
            if (index <= 1)
            {
                return simlContext.Request.UserMessage;
            }

            // Index n reads entry n-2 of ChatRequests, so index 2 is the first stored request. An
            // index past the end gives an empty string.
            return simlContext.User.ChatRequests.Skip(index - 2).FirstOrDefault()?.UserMessage ?? string.Empty;
        }
    }

    public class UserLetterCountAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "userlettercount";

        public string Evaluate(Context simlContext)
        {
            // Counts letters of any script; digits, spaces and punctuation are not counted.
            return simlContext.Request.UserMessage.Count(char.IsLetter).ToString();
        }
    }

    public class UserWordCountAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "userwordcount";

        public string Evaluate(Context simlContext)
        {
            return Utility.Text.GetWords(simlContext.Request.UserMessage).Length.ToString();
        }
    }

    public class UserSentenceCountAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "usersentencecount";

        public string Evaluate(Context simlContext)
        {
            // Each entry of the request's input list counts as one sentence.
            return simlContext.Request.InputList.Count.ToString();
        }
    }

    /// <summary>
    /// usertype: the user's type, "expert" or "novice" once signexpert or signnovice has run.
    /// </summary>
    public class UserTypeAdapter : IAdapter
    {
        internal const string UserType = "usertype";

        public bool IsRecursive => true;

        public XName TagName => "usertype";

        public string Evaluate(Context simlContext)
        {
            return simlContext.User.Settings.GetValue(UserType);
        }
    }

    public class SignExpertAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "signexpert";

        public string Evaluate(Context simlContext)
        {
            // Writes the same setting key that UserTypeAdapter reads.
            simlContext.User.Settings[UserTypeAdapter.UserType].Value = "expert";
            return string.Empty;
        }
    }

    public class SignNoviceAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "signnovice";

        public string Evaluate(Context simlContext)
        {
            simlContext.User.Settings[UserTypeAdapter.UserType].Value = "novice";
            return string.Empty;
        }
    }

    /// <summary>
    /// me: the bot's name setting, else its id.
    /// </summary>
    public class MeAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "me";

        public string Evaluate(Context simlContext)
        {
            // The botname setting wins when present; otherwise the bot's ID is returned.
            return simlContext.Bot.Settings.TryGetValue(SettingNames.botname, out var name) ? name : simlContext.Bot.ID;
        }
    }

    /// <summary>
    /// date: the bot's date in its culture; format="..." a .NET date format (short date by default).
    /// </summary>
    public class DateAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "date";

        public string Evaluate(Context simlContext)
        {
            // "d" is the culture's short date pattern. A malformed format string makes ToString
            // throw a FormatException.
            return simlContext.Bot.DateTime.ToString(simlContext.Element.Attribute("format")?.Value ?? "d", simlContext.Bot.Culture);
        }
    }

    /// <summary>
    /// time: the bot's time in its culture; format="..." a .NET date format (short time by default).
    /// </summary>
    public class TimeAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "time";

        public string Evaluate(Context simlContext)
        {
            return simlContext.Bot.DateTime.ToString(simlContext.Element.Attribute("format")?.Value ?? "t", simlContext.Bot.Culture);
        }
    }

    /// <summary>
    /// emotion: with text, sets the bot's emotion and raises <see cref="SimlBot.EmotionChanged"/>; empty, returns it.
    /// </summary>
    public class EmotionAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "emotion";

        public string Evaluate(Context simlContext)
        {
            var bot = simlContext.Bot;
            // Trimmed, so whitespace-only content reads the emotion instead of setting it.
            var emotion = simlContext.Element.Value.Trim();
            if (emotion.Length == 0)
            {
                return bot.Settings.GetValue(SettingNames.Emotion);
            }

            // The previous emotion must be read before the setting changes, so that the event
            // carries the old value.
            var previous = bot.Emotion;
            bot.Settings[SettingNames.Emotion].Value = emotion;
            bot.Emotion = null;
            bot.OnEmotionChanged(new EmotionChangedEventArgs(previous, bot.Emotion));
            return string.Empty;
        }
    }

    /// <summary>
    /// voice: text meant to be spoken; it is shown as it is.
    /// </summary>
    public class VoiceAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "voice";

        public string Evaluate(Context simlContext)
        {
            return simlContext.Element.Value;
        }
    }

    /// <summary>
    /// log: writes its text to <see cref="SimlBot.Logger"/>.
    /// </summary>
    public class LogAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "log";

        public string Evaluate(Context simlContext)
        {
            SimlBot.Logger.Info<SimlBot>(simlContext.Element.Value);
            return string.Empty;
        }
    }

    /// <summary>
    /// runcommand: a command for the virtual assistant (Melrono.VA), which this build has no commands of.
    /// </summary>
    public class RunCommandAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "runcommand";

        public string Evaluate(Context simlContext)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// callagent: a call to a virtual assistant agent (Melrono.VA), which this build has no agents of.
    /// </summary>
    public class CallAgentAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "callagent";

        public string Evaluate(Context simlContext)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// map name="m": replaces the contents of the map m in its text by their values.
    /// </summary>
    public class MapAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "map";

        public string Evaluate(Context simlContext)
        {
            // A missing name attribute passes null as the map name.
            return simlContext.Bot.Maps.Transform(simlContext, simlContext.Element.Attribute("name")?.Value);
        }
    }

    /// <summary>
    /// eval: runs its text as a script (JavaScript unless type says otherwise) and returns the result.
    /// </summary>
    public class EvalAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "eval";

        public string Evaluate(Context simlContext)
        {
            // Convert.ToString turns a null script result into an empty string.
            return Convert.ToString(simlContext.Bot.ScriptEngines.ExecuteScript(simlContext.Element));
        }
    }

    /// <summary>
    /// js name="f": calls the JavaScript function f (see <see cref="Parsers.FunctionAdapterParser"/>); without a name
    /// it runs its text as JavaScript.
    /// </summary>
    public class JsFunctionAdapter : IAdapter
    {
        public bool IsRecursive => true;

        public XName TagName => "js";

        public string Evaluate(Context simlContext)
        {
            var name = simlContext.Element.Attribute("name")?.Value;
            // name="greet" runs "greet()" with no arguments, and the element's text is then
            // ignored.
            var script = name == null ? simlContext.Element.Value : name + "()";
            return Convert.ToString(simlContext.Bot.ScriptEngines.ExecuteScript(Tag.Const.ScriptTypes.JavaScript, script));
        }
    }
}
