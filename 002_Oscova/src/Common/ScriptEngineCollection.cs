/*
 * Registers script engines and resolves a script type name or synonym to an engine, so script text
 * or a script XML element can be run. Engines sit in one table keyed by Type, and synonyms sit in
 * a second table that points to a Type; both tables ignore letter case. An unknown type yields
 * null rather than an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Melrono.Utilities.Extensions;

namespace Melrono.Bot.Common
{
    public class ScriptEngineCollection : ICollection<IScriptEngine>
    {
        private readonly Dictionary<string, IScriptEngine> _scriptEngineTable;
        private readonly Dictionary<string, string> _scriptTypeMappingTable;

        internal ScriptEngineCollection()
        {
            _scriptEngineTable = new Dictionary<string, IScriptEngine>(StringComparer.OrdinalIgnoreCase);
            _scriptTypeMappingTable = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            SupportedScriptTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            SupportedScriptTypes.Add(Tag.Const.ScriptTypes.JavaScript);
        }

        internal HashSet<string> SupportedScriptTypes { get; set; }

        /// <summary>
        /// Direct type names win over synonyms. For an engine with Type T and synonym js, a lookup
        /// of JS misses the engine table, finds js in the mapping table, follows it to T and
        /// returns that engine. A synonym whose target engine has been removed resolves to null.
        /// </summary>
        private IScriptEngine GetScriptEngine(string scriptType)
        {
            if (_scriptEngineTable.ContainsKey(scriptType))
                return _scriptEngineTable[scriptType];
            if (_scriptTypeMappingTable.ContainsKey(scriptType) && _scriptEngineTable.ContainsKey(_scriptTypeMappingTable[scriptType]))
                return _scriptEngineTable[_scriptTypeMappingTable[scriptType]];
            return null;
        }

        public IScriptEngine this[string scriptType] => GetScriptEngine(scriptType);

        public object ExecuteScript(XElement scriptElement)
        {
            var attr = scriptElement.Attribute(Tag.Attribute.StringTypes.Type);
            // A script element with no type attribute is given one set to JavaScript, so the
            // element itself is changed and keeps that default afterwards.
            if (attr == null)
                scriptElement.Add(attr = new XAttribute(Tag.Attribute.StringTypes.Type,
                    Tag.Const.ScriptTypes.JavaScript));
            var type = attr.Value.ToLower();
            return ExecuteScript(type, scriptElement.Value);
        }

        public object ExecuteScript(string scriptType, string script)
        {
            var scriptEngine = GetScriptEngine(scriptType);
            return scriptEngine?.Execute(script);
        }

        #region IEnumerable Methods

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IScriptEngine> GetEnumerator()
        {
            return _scriptEngineTable.Values.GetEnumerator();
        }

        #endregion

        #region ICollection Methods

        public void Add(IScriptEngine item)
        {
            // Dictionary.Add throws if an engine with the same Type, in any letter case, is
            // already registered, and in that case no synonyms are recorded.
            _scriptEngineTable.Add(item.Type, item);
            var synonyms = item.TypeSynonyms;
            if (synonyms != null)
            {
                foreach (string synonym in item.TypeSynonyms)
                    _scriptTypeMappingTable.Put(synonym, item.Type);
            }
        }

        public void Clear()
        {
            _scriptEngineTable.Clear();
            _scriptTypeMappingTable.Clear();
        }

        public bool Contains(IScriptEngine item)
        {
            return Contains(item.Type);
        }

        public bool Contains(string scriptType)
        {
            return GetScriptEngine(scriptType) != null;
        }

        public void CopyTo(IScriptEngine[] array, int arrayIndex)
        {
            _scriptEngineTable.Values.CopyTo(array, arrayIndex);
        }

        public bool Remove(IScriptEngine item)
        {
            // Only the engine entry is removed. Its synonyms stay in the mapping table and resolve
            // to null until an engine with that Type is added again.
            return _scriptEngineTable.Remove(item.Type);
        }

        public int Count => _scriptEngineTable.Count;

        public bool IsReadOnly => false;

        #endregion
    }
}
