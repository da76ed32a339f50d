using System;

namespace Melrono.Bot.Oscova.Attributes
{
    /// <summary>
    /// Specifies metadata properties of a Dialog
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DialogAttribute : Attribute
    {
        /// <summary>
        /// Both values stay null unless set in the attribute usage. A class takes only one, since
        /// AllowMultiple defaults to false.
        /// </summary>
        private string _name;
        private string _intentAlias;

        /// <summary>
        /// Gets or sets the name of the dialog
        /// </summary>
        public string Name
        {
            get => _name; 
            set => _name = value;
        }

        /// <summary>
        /// Gets or sets the intent alias of the dialog. 
        /// Dialogs with the same intent alias cannot co-exist in the same instance of OscovaBot. That is, only one of them will be available for execution.
        /// </summary>
        public string IntentAlias
        {
            get => _intentAlias; 
            set => _intentAlias = value;
        }
    }
}
