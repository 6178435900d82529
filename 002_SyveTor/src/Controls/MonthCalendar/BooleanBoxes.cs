/*
 * Maps a bool to one of two shared boxed objects, so converting true or false to object reuses the
 * same instance instead of boxing anew.
 */
namespace SyveTor.Controls.MonthCalendar {
    /// <summary>
    /// Caches boxed Boolean values.
    /// </summary>
    internal static class BooleanBoxes {
        /// <summary>
        /// The returned object is a cached instance, so callers must not rely on getting a fresh
        /// box.
        /// </summary>
        internal static object Box(bool value) {
            if (value) {
                return TrueBox;
            }
            return FalseBox;
        }

        internal static object TrueBox = true;
        internal static object FalseBox = false;
    }

    public delegate void DateSelectionChangedEventHandler(object sender, DateSelectionChangedEventArgs e);
}
