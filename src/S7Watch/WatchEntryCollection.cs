using System.Collections.ObjectModel;

namespace S7Watch {
    /// <summary>
    /// Represents a collection of <see cref="WatchEntry"/> objects.
    /// </summary>
    public class WatchEntryCollection : Collection<WatchEntry> {
        /// <undoc />
        public WatchEntryCollection() {
        }
    }
}
