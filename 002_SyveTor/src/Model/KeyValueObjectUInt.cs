namespace SyveTor.Model
{
    /// <summary>
    /// A row of a list shown in a grid or drop-down box: an unsigned number with its text and an
    /// optional second text.
    /// </summary>
    public class KeyValueObjectUInt
    {
        public uint Key { get; set; }

        public string Value { get; set; }

        public string Value2 { get; set; }
    }
}
