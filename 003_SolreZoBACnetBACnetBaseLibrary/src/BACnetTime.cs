using System.Globalization;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// BACnet time. 255 in a field means unspecified (ASHRAE 135-2012, 20.2.13), and so does a
    /// negative value, which BACnetTimeStamp uses for fields it was not given.
    /// </summary>
    public class BACnetTime
    {
        public int Hour { get; set; }
        public int Minute { get; set; }
        public int Second { get; set; }
        public int Hundredths { get; set; }

        /// <summary>
        /// A new time with every field unspecified on each read, so callers may change it.
        /// </summary>
        public static BACnetTime UnspezifiedTime
        {
            get { return new BACnetTime { Hour = 255, Minute = 255, Second = 255, Hundredths = 255 }; }
        }

        public static bool IsTimeValueUnspecified(int value)
        {
            return value < 0 || value == 255;
        }

        /// <summary>
        /// "hh:mm:ss.hh" with two digits a field, e.g. "08:05:00.00"; an unspecified field gives "*".
        /// </summary>
        public string TimeToString()
        {
            return string.Format("{0}:{1}:{2}.{3}", Field(Hour), Field(Minute), Field(Second), Field(Hundredths));
        }

        private static string Field(int value)
        {
            return IsTimeValueUnspecified(value) ? "*" : value.ToString("D2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Equal when all four fields are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            BACnetTime b = obj as BACnetTime;
            return b != null && Hour == b.Hour && Minute == b.Minute && Second == b.Second && Hundredths == b.Hundredths;
        }

        public override int GetHashCode()
        {
            return ((Hour * 60 + Minute) * 60 + Second) * 100 + Hundredths;
        }
    }
}
