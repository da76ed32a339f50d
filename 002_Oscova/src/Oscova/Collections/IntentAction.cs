/*
 * Wraps one of three action sources: a Responder delegate, a reflected method on a Dialog, or an
 * ID that names another action registered with the bot. Invoke picks out the Context and Result
 * from its loose arguments and routes them to whichever source is set.
 */
using System;
using System.Reflection;
using Melrono.Bot.Oscova.Delegates;

namespace Melrono.Bot.Oscova.Collections
{
    public class IntentAction
    {
        private readonly Responder responder;
        private readonly MethodInfo methodInfo;
        private readonly Dialog invokable;
        private readonly OscovaBot bot;

        private string id;

        public string ID
        {
            get
            {
                return id;
            }
            set { id = value; }
        }

        public IntentActionType Type
        {
            // The source is decided in a fixed priority order. A responder wins over a method,
            // which wins over a non-empty ID; anything else is Unknown.
            get
            {
                if (responder != null)
                    return IntentActionType.Responder;
                if (methodInfo != null)
                    return IntentActionType.Method;
                if (string.IsNullOrEmpty(ID) == false)
                    return IntentActionType.FromId;
                return IntentActionType.Unknown;
            }
        }

        internal IntentAction(Responder responder)
        {
            this.responder = responder;
        }

        internal IntentAction(Dialog invokable, MethodInfo methodInfo)
        {
            this.invokable = invokable;
            this.methodInfo = methodInfo;
        }

        /// <summary>
        /// Only the ID and the bot are stored here, so the Type is FromId when methodId is
        /// non-empty and Unknown when it is empty.
        /// </summary>
        internal IntentAction(OscovaBot bot, string methodId)
        {
            this.ID = methodId;
            this.bot = bot;
        }

        public void Invoke(params object[] parameters)
        {
            Context context = null;
            Result result = null;
            // Arguments of any other type are ignored. If several Context or Result values are
            // passed, the last one of each kind is kept; if none is passed, that value stays null.
            foreach (var param in parameters)
            {
                if (param is Context)
                    context = param as Context;
                else if (param is Result)
                    result = param as Result;
            }

            if (Type == IntentActionType.Responder)
            {
                this.responder.Invoke(context, result);
            }
            else if (Type == IntentActionType.Method)
            {
                var arguments = new System.Collections.Generic.List<object>();
                var methodParameters = this.methodInfo.GetParameters();

                // Arguments are built in the method's declared parameter order. A Context
                // parameter gets the found context and a Result parameter gets the found result.
                for (int i = 0; i < methodParameters.Length; i++)
                {
                    var param = methodParameters[i];
                    if (param.ParameterType == typeof(Context))
                        arguments.Add(context);
                    else if (param.ParameterType == typeof(Result))
                        arguments.Add(result);
                }

                // The reflected method is called on the stored Dialog instance.
                this.methodInfo.Invoke(this.invokable, arguments.ToArray());
            }
            else if (Type == IntentActionType.FromId)
            {
                // The original parameters are forwarded unchanged to the action looked up by ID.
                // When no action has that ID, a warning is logged instead of throwing.
                if (this.bot.Actions.Contains(ID))
                    this.bot.Actions[ID].Invoke(parameters);
                else
                    OscovaBot.Logger.Warn(string.Format(Localization.Get("#Oscova.Warn.DialogActionUnableToFind"), ID));
            }
        }
    }
}
