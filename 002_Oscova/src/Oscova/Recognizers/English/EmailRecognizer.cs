/*
 * Finds e-mail addresses in the request's normalized text with one compiled pattern and returns an
 * EmailEntity, with its text and index, for each match. It implements IEntityRecognizer directly
 * rather than deriving from the regex base, so Parse builds the collection itself.
 */
using System.Text.RegularExpressions;
using Melrono.Bot.Common;
using Melrono.Bot.Oscova.Attributes;
using Melrono.Bot.Oscova.Collections;
using Melrono.Bot.Oscova.Entities;
using Melrono.Bot.Oscova.Interfaces;

namespace Melrono.Bot.Oscova.Recognizers.English
{
    [EntityExample("email", "webmail", "mail")]
    public sealed class EmailRecognizer : IEntityRecognizer
    {
        private readonly string _entityType;
        private readonly Regex _emailRegex;
        /// <summary>
        /// The bot is used only to call SetOverridable on its recognizer collection for the email
        /// type; a null bot throws here.
        /// </summary>
        public EmailRecognizer(OscovaBot bot)
        {
            _entityType = Sys.Email;
            _emailRegex = RegexProvider.GetCompiledRegex(Patterns.EmailPattern);
            bot.Recognizers.SetOverridable("email", "PattyPaterson");
        }
        public string EntityType
        {
            get { return _entityType; }
        }

        public Regex EmailRegex
        {
            get { return _emailRegex; }
        }

        public EntityCollection Parse(Request request)
        {
            var entities = new EntityCollection();
            // If nothing matches, the loop adds nothing and an empty collection is returned.
            var matches = request.NormalizedText.Matches(EmailRegex);
            foreach (Match match in matches)
            {
                var entity = new EmailEntity(match.Value, match.Index);
                entities.Add(entity);
            }

            return entities;
        }
    }
}
