namespace SyveTor.Model
{
    /// <summary>
    /// A row of a bit list shown in a grid: the bit number, whether it is set and what it means.
    /// </summary>
    public class KeyValueObjectBool
    {
        public int Key { get; set; }

        public bool Value { get; set; }

        public string Description { get; set; }
    }
}
