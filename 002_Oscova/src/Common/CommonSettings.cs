/*
 * Holds named bot variables and interprets the SIML attributes that read and change them.
 * ProcessVariable looks at one element's attributes, applies a set, assign, get, unset or pick to
 * this collection and returns the text the element should produce. EvaluateCondition tests one
 * variable against comparison attributes, and GetValue falls back to DefaultValue for unknown
 * names. Load fills the collection from variable elements, and GetDocument writes non-volatile
 * Variable instances back in the same name, value-attribute and value-child shape that Load reads,
 * so saved values can be reloaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common.Constants;
using Melrono.Bot.Common.Interfaces;
using Melrono.Bot.Siml;
using Melrono.Utilities;
using Melrono.Utilities.Extensions;
using Melrono.VA;
using Melrono.VA.Interfaces;

namespace Melrono.Bot.Common
{
    /// <summary>
    ///     Defines a collection of <see cref="Variables" />.
    /// </summary>
    public class CommonSettings : Settings
    {
        /// <summary>
        ///     Initialises a new instance of the <see cref="CommonSettings" /> class.
        /// </summary>
        /// <param name="name">Name of the settings.</param>
        /// <param name="settingsNode">A <see cref="string" /> containing variable definitions.</param>
        internal CommonSettings(string name, string settingsNode) : base(name, settingsNode)
        {
        }

        /// <summary>
        ///     Gets the value assigned to the default variable.
        /// </summary>
        /// <value>The value assigned to the default variable.</value>
        public string DefaultValue
        {
            get
            {
                // A missing DefaultValue setting yields an empty string, which is what GetValue
                // then returns for every unknown variable.
                return this.TryGetValue(SettingNames.DefaultValue, out string value) ? value : string.Empty;
            }
        }

        /// <summary>
        ///     Gets the value assigned to the undefined variable.
        /// </summary>
        /// <value>The value assigned to the undefined variable.</value>
        public string UndefinedValue
        {
            get
            {
                // UndefinedValue is only compared against in the know condition; when the setting
                // is absent it is empty, so a defined variable with an empty value counts as not
                // known.
                return this.TryGetValue(SettingNames.UndefinedValue, out string value) ? value : string.Empty;
            }
        }

        /// <summary>
        /// The regions are tried in a fixed order (set, assign, get, unset, pick), and the first
        /// one whose attribute is present decides the result. An element carrying several of these
        /// attributes is handled only by the earliest one. The botSettings argument is used only to
        /// read the pick separators.
        /// </summary>
        internal string ProcessVariable<T>(ICoreSimlContext<T> context, BotSettings botSettings)
        {
            #region Set

            XAttribute setElement = context.Element.Attribute(XName.Get(AttributeNames.Set));
            // The same attribute name in the think namespace performs the same change but makes
            // the element produce no text.
            XAttribute setElementThink = context.Element.Attribute(SimlSpecification.Namespace.Think + AttributeNames.Set);
            // The index attribute is read here but is used only by the get region below.
            XAttribute indexAttribute = context.Element.Attribute(XName.Get(AttributeNames.Index));

            // When both the plain and the think attribute are present, the plain one wins, so the
            // element echoes its value.
            XAttribute setElementOrThink = setElement ?? setElementThink;
            if (setElementOrThink != null)
            {
                string name = setElementOrThink.Value;
                // An explicit value attribute takes priority over the element's text content, so
                // an element with both stores the attribute.
                string value = context.Element.Attribute(XName.Get(AttributeNames.Value))?.Value ?? context.Element.Value;

                // Setting an existing name adds the value to that variable instead of replacing
                // it; only a new name creates a Variable whose Value is the given text.
                if (this.Contains(name))
                {
                    this[name]
                        .Add(value);
                }
                else
                {
                    var variable = new Variable(name)
                    {
                        Value = value
                    };

                    this.Add(variable);
                }

                // Reference comparison tells which attribute was chosen: the think form returns an
                // empty string and the plain form returns the stored value.
                return setElementOrThink == setElementThink ? string.Empty : value;
            }

            #endregion

            #region Assign

            XAttribute assignElement = context.Element.Attribute(XName.Get(AttributeNames.Assign));
            XAttribute assignElementT = context.Element.Attribute(SimlSpecification.Namespace.Think + AttributeNames.Assign);
            XAttribute assignElementOrThink = assignElement ?? assignElementT;

            if (assignElementOrThink != null)
            {
                string variableName = assignElementOrThink.Value;
                string value = context.Element.Attribute(XName.Get(AttributeNames.Value))?.Value ?? context.Element.Value;

                // Unlike set, assign overwrites the variable's Value through the indexer rather
                // than adding to it, and it does not check Contains first.
                this[variableName]
                    .Value = value;

                return assignElementOrThink == assignElementT ? string.Empty : value;
            }

            #endregion

            #region Get

            // Get has no think form, since reading a variable has nothing to hide.
            XAttribute getElement = context.Element.Attribute(XName.Get(AttributeNames.Get));

            if (getElement != null)
            {
                string getValue = getElement.Value;

                // Without an index, the result comes from GetValue, so an unknown name yields
                // DefaultValue.
                if (indexAttribute == null)
                    return GetValue(getValue);

                if (this.Contains(getElement.Value))
                {
                    if (int.TryParse(indexAttribute.Value, out int index))
                    {
                        // The index is 1-based. For a list a, b, c, index 2 returns b. Index 0, a
                        // negative number, text that is not a number, or an index past the end
                        // fails these checks, and control then continues into the unset and pick
                        // regions instead of returning here.
                        if (index > 0 && this[getValue].List.Count >= index)
                        {
                            return this[getValue].List[index - 1];
                        }
                    }
                }
            }

            #endregion

            #region Unset

            XAttribute unsetElement = context.Element.Attribute(XName.Get(AttributeNames.Unset));
            XAttribute unsetThink = context.Element.Attribute(SimlSpecification.Namespace.Think + AttributeNames.Unset);
            XAttribute unsetElementOrThink = unsetElement ?? unsetThink;

            if (unsetElementOrThink != null)
            {
                // Unset has three forms. A value attribute removes that one value, non-empty
                // element text removes that text, and an empty element removes the whole variable.
                XAttribute unsetValue = context.Element.Attribute(XName.Get(AttributeNames.Value));
                string valueToRemove = string.Empty;
                if (unsetValue != null)
                {
                    if (this.Contains(unsetElementOrThink.Value))
                    {
                        this[unsetElementOrThink.Value]
                            .Remove(unsetValue.Value);
                        valueToRemove = unsetValue.Value;
                    }
                }
                else
                {
                    // IsEmpty is true only for a self-closing element with no content, so an
                    // element written as an open and close tag with no text takes this branch and
                    // removes an empty string.
                    if (!context.Element.IsEmpty)
                    {
                        string value = context.Element.Value;
                        if (this.Contains(unsetElementOrThink.Value))
                        {
                            this[unsetElementOrThink.Value]
                                .Remove(value);
                            valueToRemove = value;
                        }
                    }
                    else
                    {
                        // Removing the whole variable returns an empty string, because there is no
                        // single removed value to echo.
                        this.Remove(unsetElementOrThink.Value);
                        valueToRemove = string.Empty;
                    }
                }
                // Like set and assign, the think form hides the result. The plain form echoes the
                // removed value, or an empty string when the variable did not exist.
                return unsetElementOrThink == unsetThink ? string.Empty : valueToRemove;
            }

            #endregion

            #region Pick

            XAttribute pickElement = context.Element.Attribute(XName.Get(AttributeNames.Pick));

            if (pickElement != null)
            {
                if (this.Contains(pickElement.Value))
                {
                    var variable = this[pickElement.Value];

                    // A variable with zero or one values is returned as its plain value and needs
                    // no separators.
                    if (variable.Count <= 1)
                    {
                        return GetValue(pickElement.Value);
                    }

                    // The separators come from the bot settings, not from this collection. Because
                    // BotSettings derives from CommonSettings, a missing separator falls back to
                    // the bot's DefaultValue.
                    string pickSeperator = botSettings.GetValue(SettingNames.PickSeperator);
                    string pickLastSeperator = botSettings.GetValue(SettingNames.PickLastSeperator);

                    // All values except the last are joined with the normal separator, and the
                    // last is appended after the last separator. For example, red, green and blue
                    // with ", " and " and " gives "red, green and blue".
                    return string.Join(pickSeperator, variable.List.ToArray(), 0, variable.Count - 1) + pickLastSeperator + variable.List.LastOrDefault();
                }
            }

            #endregion

            // This is reached when no recognised attribute applied, or when a get with an index or
            // a pick named an unusable variable.
            return string.Empty;
        }

        /// <summary>
        ///     Gets a <see cref="string" /> that represents the current value of the <see cref="Variable" />.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <returns>A <see cref="string" /> that represents the current value of the <see cref="Variable" />.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        ///     <paramref name="variableName" /> is <see langword="null" />.
        /// </exception>
        public override string GetValue(string variableName)
        {
            // The value is taken from the Variables dictionary directly, so an unknown name
            // returns DefaultValue rather than null.
            return this.Variables.TryGetValue(variableName, out IVariable value) ? value.Value : this.DefaultValue;
        }

        /// <summary>
        /// Condition attributes are checked in a fixed order. Most numeric checks return true on a
        /// match but fall through to the next attribute on a mismatch or a parse failure. If
        /// nothing decides the result, the variable's own value, and then the variable name itself,
        /// are tried as booleans before the method returns false.
        /// </summary>
        internal bool EvaluateCondition(string variableName, XElement element)
        {
            string equalElementGetResult;

            XAttribute equalValue = element.Attribute(XName.Get(AttributeNames.Value));

            if (equalValue != null)
            {
                equalElementGetResult = this.GetValue(variableName);
                string equalValueOrTextValue = equalValue.Value;

                // Numbers are parsed with the invariant culture, so "5.0" and "5" compare equal,
                // while a comma used as a decimal separator is treated as a group separator.
                if (double.TryParse(equalElementGetResult, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double equalElementGetNumber))
                {
                    if (double.TryParse(equalValueOrTextValue, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double equalValueOrTextValueNumber) && DoubleExtensions.IsEqualTo(equalValueOrTextValueNumber, equalElementGetNumber))
                    {
                        return true;
                    }
                }
                else
                {
                    // When the variable's value is not numeric, the comparison is an exact,
                    // case-sensitive string match, and its result is returned at once; "Yes" does
                    // not equal "yes".
                    return equalElementGetResult == equalValueOrTextValue;
                }
            }

            // The more and greater attributes are alternatives; more is used when both are
            // present. Both sides must parse as numbers and the test is strict, so 5 is not
            // greater than 5.
            XAttribute greaterOrMoreElementOrGreater = element.Attribute(XName.Get(AttributeNames.More)) ?? element.Attribute(XName.Get(AttributeNames.Greater));

            if (greaterOrMoreElementOrGreater != null)
            {
                equalElementGetResult = this.GetValue(variableName);
                string greaterOrMoreElementOrGreaterValue = greaterOrMoreElementOrGreater.Value;

                if (double.TryParse(equalElementGetResult, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double equalElementGetResultNumber) && double.TryParse(greaterOrMoreElementOrGreaterValue, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double moreOrGreaterValueNumber) && equalElementGetResultNumber > moreOrGreaterValueNumber)
                {
                    return true;
                }
            }

            XAttribute greaterOrEqualAttribute = element.Attribute(XName.Get(AttributeNames.GreaterOrEqual)) ?? element.Attribute(XName.Get(AttributeNames.GreaterThanOrEqual));

            if (greaterOrEqualAttribute != null)
            {
                equalElementGetResult = this.GetValue(variableName);
                string greaterOrEqualAttributeValue = greaterOrEqualAttribute.Value;

                if (double.TryParse(equalElementGetResult, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double equalElementGetResultNumber) && double.TryParse(greaterOrEqualAttributeValue, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double greaterOrEqualAttributeValueNumber) && equalElementGetResultNumber >= greaterOrEqualAttributeValueNumber)
                {
                    return true;
                }
            }

            XAttribute lessOrFewerElementOrLess = element.Attribute(XName.Get(AttributeNames.Fewer)) ?? element.Attribute(XName.Get(AttributeNames.Less));

            if (lessOrFewerElementOrLess != null)
            {
                equalElementGetResult = this.GetValue(variableName);
                string lessOrFewerElementOrLessValue = lessOrFewerElementOrLess.Value;

                if (double.TryParse(equalElementGetResult, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double equalElementGetResultNumber) && double.TryParse(lessOrFewerElementOrLessValue, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double lessOrFewerValueNumber) && equalElementGetResultNumber < lessOrFewerValueNumber)
                {
                    return true;
                }
            }

            XAttribute lessOrEqualAttribute = element.Attribute(XName.Get(AttributeNames.LessOrEqual)) ?? element.Attribute(XName.Get(AttributeNames.LessThanOrEqual));

            if (lessOrEqualAttribute != null)
            {
                equalElementGetResult = this.GetValue(variableName);
                string lessOrEqualAttributeValue = lessOrEqualAttribute.Value;

                if (double.TryParse(equalElementGetResult, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double equalElementGetResultNumber) && double.TryParse(lessOrEqualAttributeValue, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double lessOrEqualAttributeValueNumber) && equalElementGetResultNumber <= lessOrEqualAttributeValueNumber)
                {
                    return true;
                }
            }

            XAttribute notEqualAttribute = element.Attribute(XName.Get(AttributeNames.NotEqual));

            if (notEqualAttribute != null)
            {
                equalElementGetResult = this.GetValue(variableName);
                string notEqualAttributeValue = notEqualAttribute.Value;

                // This mirrors the equality check. A numeric variable returns true only for a
                // differing number, and otherwise falls through to the later checks. A non-numeric
                // variable returns the result of the string comparison directly.
                if (double.TryParse(equalElementGetResult, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double equalElementGetResultNumber))
                {
                    if (double.TryParse(notEqualAttributeValue, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out double notEqualAttributeValueNumber) && DoubleExtensions.IsNotEqualTo(notEqualAttributeValueNumber, equalElementGetResultNumber))
                    {
                        return true;
                    }
                }
                else
                {
                    return equalElementGetResult != notEqualAttributeValue;
                }
            }

            XAttribute valueEmpty;
            // The empty attribute must parse as a boolean, so empty="true" passes when the
            // variable is missing or has an empty value. Text that is not a boolean skips this
            // check.
            if ((valueEmpty = element.Attribute(XName.Get(AttributeNames.Empty))) != null && bool.TryParse(valueEmpty.Value, out bool empty))
            {
                this.TryGetValue(variableName, out string value);

                return string.IsNullOrEmpty(value) == empty;
            }

            XAttribute valueContains;
            if ((valueContains = element.Attribute(XName.Get(AttributeNames.Contains))) != null)
            {
                var containsValue = valueContains.Value;

                // For an unknown variable, the contains check does not decide the result and falls
                // through to the later checks.
                if (this.Contains(variableName))
                {
                    return this[variableName]
                        .Contains(containsValue);
                }
            }
            XAttribute valueDefined;
            if ((valueDefined = element.Attribute(XName.Get(AttributeNames.Defined))) != null && bool.TryParse(valueDefined.Value, out bool defined))
            {
                // Defined only tests whether the name exists; it does not look at the value.
                return this.Contains(variableName) == defined;
            }
            XAttribute valueKnows;
            if ((valueKnows = element.Attribute(XName.Get(AttributeNames.Know))) != null && bool.TryParse(valueKnows.Value, out bool knows))
            {
                // Knowing needs the variable to exist and to hold something other than
                // UndefinedValue, and the result is compared with the attribute's boolean.
                return (this.Contains(variableName) && this[variableName]
                            .Value != this.UndefinedValue) == knows;
            }

            #region Comparison with variable

            // The fallback treats a variable holding "true" or "false" as the condition itself. An
            // unknown variable uses DefaultValue here.
            if (bool.TryParse(this.GetValue(variableName), out bool getResultBool))
            {
                return getResultBool;
            }

            #endregion

            // A literal name of true or false acts as a constant condition.
            if (bool.TryParse(variableName, out bool valueBool))
            {
                return valueBool;
            }

            return false;
        }

        /// <summary>
        ///     Populates the <see cref="CommonSettings" /> from a <see cref="XDocument" />.
        /// </summary>
        /// <param name="simlDocument">A <see cref="XDocument" /> containing variable definitions.</param>
        public void Load(XDocument simlDocument)
        {
            // The settings element is looked up by this collection's Name. A document with no such
            // element leaves the collection unchanged.
            XElement rootOrChild = Utility.Xml.GetRootOrChild(simlDocument, this.Name);

            if (rootOrChild != null)
            {
                this.Load(rootOrChild);
            }
        }

        /// <summary>
        ///     Populates the <see cref="CommonSettings" /> from a <see cref="XElement" />.
        /// </summary>
        /// <param name="settingsElement">A <see cref="XElement" /> containing variable definitions.</param>
        public void Load(XElement settingsElement)
        {
            // Reading happens on a reparsed, detached copy of the element, so the caller's tree is
            // never touched by this method.
            var settingsCopy = XElement.Parse(settingsElement.ToString());

            foreach (XElement variable in settingsCopy.Elements(XName.Get(ElementNames.Variable)))
            {
                XAttribute nameAttribute;

                // Variable elements without a name attribute are skipped silently.
                if ((nameAttribute = variable.Attribute(XName.Get(AttributeNames.Name))) != null)
                {
                    var name = nameAttribute.Value;

                    var listOfValues = new List<string>();

                    // A value attribute is added first and child value elements follow in document
                    // order, so a variable can combine both forms.
                    XAttribute valueAttribute = variable.Attribute(XName.Get(AttributeNames.Value));

                    if (valueAttribute != null)
                    {
                        listOfValues.Add(valueAttribute.Value);
                    }

                    listOfValues.AddRange(variable.Elements(XName.Get(AttributeNames.Value))
                        .Select(e => e.Value));

                    // When no values were found, the variable's inner XML becomes its single
                    // Value, so markup inside the element is kept as text.
                    if (listOfValues.Count > 0)
                    {
                        var v = new Variable(name);

                        for (var i = 0; i < listOfValues.Count; i++)
                        {
                            v.Add(listOfValues[i]);
                        }

                        this.Add(v);
                    }
                    else
                    {
                        var v = new Variable(name)
                        {
                            Value = Utility.Xml.GetInnerXml(variable)
                        };

                        this.Add(v);
                    }
                }
            }
        }

        /// <summary>
        ///     Gets a document holding the non-volatile variables.
        /// </summary>
        /// <returns>A <see cref="XDocument" /> that contains defined user variables.</returns>
        public XDocument GetDocument()
        {
            var document = new XDocument(new XElement(ElementNames.Root));
            var settingsElement = new XElement(this.Name);

            foreach (KeyValuePair<string, IVariable> variable in this.Variables)
            {
                var variableName = variable.Key;
                IVariable variableValue = variable.Value;

                // Only concrete Variable instances that are not IVolatile are saved; other
                // IVariable implementations are left out of the document.
                if (variableValue is IVolatile || !(variableValue is Variable))
                {
                    continue;
                }

                var variableElement = new XElement(ElementNames.Variable);
                variableElement.Add(new XAttribute(AttributeNames.Name, variableName));

                // A single value is written as a value attribute and several values as child value
                // elements, the two shapes Load accepts.
                if (variableValue.Count == 1)
                {
                    var variableAttributeValue = new XAttribute(XName.Get(AttributeNames.Value), variableValue.Value);
                    variableElement.Add(variableAttributeValue);
                }
                else
                {
                    foreach (string value in variableValue.List)
                    {
                        var variableValueElement = new XElement(XName.Get(AttributeNames.Value), value);
                        variableElement.Add(variableValueElement);
                    }
                }
                // A variable with no values is dropped even though its element was already built.
                if (variableValue.Count <= 0)
                {
                    continue;
                }
                settingsElement.Add(variableElement);
            }

            // The settings element is added only when at least one variable was written, so an
            // empty collection produces a document with just the root element.
            if (!settingsElement.IsEmpty)
                document.Root?.Add(settingsElement);

            return document;
        }
    }
}
