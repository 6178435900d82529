// Stand-in for AvalonEdit's HighlightingManager (the editor is not served here): the registry of
// syntax definitions by name that the EPICS editor registers its definition in.
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>
    /// Registered syntax highlighting definitions.
    /// </summary>
    public class HighlightingManager
    {
        private static readonly HighlightingManager _instance = new HighlightingManager();
        private readonly Dictionary<string, IHighlightingDefinition> _definitions = new Dictionary<string, IHighlightingDefinition>();

        /// <summary>
        /// Gets the manager of the application.
        /// </summary>
        public static HighlightingManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Registers definition under name, replacing one of the same name. The file extensions
        /// are not kept: nothing looks definitions up by extension.
        /// </summary>
        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition definition)
        {
            lock (_definitions)
                _definitions[name] = definition;
        }

        /// <summary>
        /// Returns the definition registered under name, or null.
        /// </summary>
        public IHighlightingDefinition GetDefinition(string name)
        {
            IHighlightingDefinition definition;
            lock (_definitions)
                return _definitions.TryGetValue(name, out definition) ? definition : null;
        }
    }
}
