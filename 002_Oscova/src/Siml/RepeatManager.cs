using Melrono.Bot.Siml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Melrono.Bot.Siml
{
    /// <summary>
    /// Replaces responses the user has already been given with one response built from the repeat
    /// content.
    /// </summary>
    public class RepeatManager
    {
        int _index;
        private readonly SimlBot _simlBot;

        internal RepeatManager(SimlBot bot)
        {
            _simlBot = bot;
        }

        public void AddRepeat(XElement repeatElement)
        {
            XElement contents = repeatElement.Element(Constants.Content);
            if (contents != null)
            {
                // A later repeat element with content replaces the earlier one. Enabled treats
                // index 0 as having no repeat content.
                _index = _simlBot.CacheManager.Add(contents.ToString());
            }
        }

        internal bool Enabled => _index != 0;

        public void CheckRepetition(ChatResult chatResult, ChatRequest chatRequest)
        {
            if (!Enabled)
            {
                return;
            }
            List<BotResponse> unique = new List<BotResponse>();
            HashSet<int> indexes = new HashSet<int>();
            List<BotResponse> repeats = new List<BotResponse>();

            foreach (BotResponse response in chatResult.Responses)
            {
                var isRepeat = HasHistory(response, chatRequest.User);
                if (isRepeat)
                {
                    // Each repeated element is reported once, and responses from the repeat
                    // content itself are never reported. Every repeat is dropped from the output
                    // either way.
                    if (!indexes.Contains(response.ElementId) && response.ElementId != _index)
                    {
                        indexes.Add(response.ElementId);
                        repeats.Add(response);
                    }
                    continue;
                }
                unique.Add(response);
            }
            // With no repeats, the result is left as it is.
            if (indexes.Any())
            {
                BotResponse repeatResponse = new BotResponse { Bot = _simlBot };
                // The content is parsed again from the cached string, so each use gets a fresh
                // element.
                XElement element = XElement.Parse(_simlBot.CacheManager.GetValue<string>(_index));
                var context = new Context(_simlBot.Interpreter, null, element, chatRequest, null, null)
                {
                    RepeatedResponses = repeats
                };

                // These settings are written before Process so the repeat content can read them.
                // Repeat is "True" when some new response remains.
                chatRequest.User.Settings[Constants.Repeat].Value = (unique.Count > 0).ToString();
                chatRequest.User.Settings[Constants.RepeatPattern].Value = string.Join(" ", repeats.Select(r => r.PatternSequence));
                chatRequest.User.Settings[Constants.RepeatCount].Value = repeats.Count.ToString();
                chatRequest.User.Settings[Constants.RepeatConceptCount].Value = repeats.Count.ToString();

                repeatResponse.OutputMessage = _simlBot.Interpreter.Process(context);
                // New responses keep their order, and the repeat response always comes last.
                chatResult.Responses.Clear();
                chatResult.Responses.AddRange(unique);
                chatResult.Responses.Add(repeatResponse);
            }
        }

        private static bool HasHistory(BotResponse response, BotUser user)
        {
            // Responses flagged ConceptRepeat, and users with no history, never count as repeats.
            if (response.ConceptRepeat)
            {
                return false;
            }
            if (!user.HasHistory)
            {
                return false;
            }
            return user.ContainsResponseHash(response.ElementId);
        }
    }
}
