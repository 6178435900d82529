namespace SyveTor.Model
{
    /// <summary>
    /// A row of a priority list shown in a grid: the priority, its label and its position in the
    /// list.
    /// </summary>
    public class KeyValueObjectUIntPriority
    {
        public uint Key { get; set; }

        public string Value { get; set; }

        public int Index { get; set; }
    }
}
