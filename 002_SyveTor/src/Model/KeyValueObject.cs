namespace SyveTor.Model
{
    /// <summary>
    /// A row of a list shown in a grid or drop-down box: a number and its text.
    /// </summary>
    public class KeyValueObject
    {
        public int Key { get; set; }

        public string Value { get; set; }
    }
}
