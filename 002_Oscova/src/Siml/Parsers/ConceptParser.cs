/*
 * Parses one concept element. It picks the graph that receives the concept's models, reads its
 * name, visibility and enabled flag, passes each model and category child to ModelParser, and
 * counts the concept as public or private in the bot's stats. The SimlBot and the root GraphNode
 * come from the parser context, and a user attribute can redirect the models into that user's mini
 * graph. Any exception is logged and swallowed, so models parsed before a failure stay in the
 * graph and the concept is not counted.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common;
using Melrono.Bot.Siml.Graph;
using Melrono.Bot.Siml.Helper;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Siml.Parsers
{
    public class ConceptParser : ISimlParser
    {
        public XName TagName => "concept";

        public void Parse(XElement conceptElement, ParserContext parserContext)
        {
            try
            {
                SimlBot bot = parserContext.Parameters.OfType<SimlBot>();
                GraphNode graph = parserContext.Parameters.OfType<GraphNode>();
                string name = string.Empty;
                ConceptType conceptType = ConceptType.Public;
                XAttribute nameAttribute = conceptElement.Attribute("name");
                XAttribute userAttribute = conceptElement.Attribute("user");

                // Graph order: an existing user's graph first, then the main user's graph when the
                // ID matches it ignoring case, then a newly created user if auto creation is on;
                // otherwise the shared graph stays.
                if (userAttribute != null)
                {
                    string userId = userAttribute.Value;
                    if (!string.IsNullOrEmpty(userId))
                    {
                        if (bot.Users.Contains(userId))
                        {
                            graph = bot.Users[userId].MiniGraph;
                        }
                        else if (userId.Equals(bot.MainUser.ID, StringComparison.OrdinalIgnoreCase))
                        {
                            graph = bot.MainUser.MiniGraph;
                        }
                        else if (!bot.Users.Contains(userId) && bot.Configuration.AutoUserCreation)
                        {
                            graph = bot.CreateUser(userId).MiniGraph;
                        }
                    }
                }

                if (nameAttribute != null)
                {
                    name = nameAttribute.Value;
                }

                XAttribute typeAttribute = conceptElement.Attribute("type");
                if (typeAttribute != null)
                {
                    // The type is matched case-insensitively, and any value other than public or
                    // private leaves the concept public.
                    string rawType = typeAttribute.Value.ToLower();
                    if (rawType == "public")
                    {
                        conceptType = ConceptType.Public;
                    }
                    else if (rawType == "private")
                    {
                        conceptType = ConceptType.Private;
                    }
                }

                bool isEnabled = true;
                XAttribute enabledAttribute = conceptElement.Attribute("enabled");
                if (enabledAttribute != null)
                {
                    // Text that does not parse as a boolean, such as "yes", counts as enabled, so
                    // only a value like "false" disables the concept.
                    if (!bool.TryParse(enabledAttribute.Value, out isEnabled)) isEnabled = true;
                }

                foreach (XElement modelElement in conceptElement.Elements("model"))
                {
                    // A model child that itself contains a model element is passed to
                    // ThrowNestedException instead of being parsed normally.
                    if (HelperUtility.Exists(modelElement, "model", false)) HelperUtility.ThrowNestedException(conceptElement, modelElement);
                    ModelParser.Parse(modelElement, bot, graph, name, conceptType, isEnabled);
                }

                // Category elements go through the same ModelParser call as models, after all
                // models have been handled.
                foreach (XElement categoryElement in conceptElement.Elements("category"))
                {
                    if (HelperUtility.Exists(categoryElement, "model", false)) HelperUtility.ThrowNestedException(conceptElement, categoryElement);
                    ModelParser.Parse(categoryElement, bot, graph, name, conceptType, isEnabled);
                }

                // The counter is raised once per concept, even when it held no models.
                if (conceptType == ConceptType.Public)
                {
                    bot.Stats.PublicConceptCount++;
                }
                else
                {
                    bot.Stats.PrivateConceptCount++;
                }
            }
            catch (Exception e)
            {
                SimlBot.Logger.Error(e);
            }
        }
    }
}
