/*
 * Holds one record as a flat set of sixteen string fields, with no logic of its own. Every field
 * starts as an empty string, so a fresh instance yields empty text rather than null.
 */
namespace SyveTor.Tools
{
    internal class EintragEDE
    {
        #region properties

        public string Keyname { get; set; }
        public string DevObjInst { get; set; }
        public string ObjName { get; set; }
        public string ObjType { get; set; }
        public string ObjInstance { get; set; }
        public string Descr { get; set; }
        public string PresValue { get; set; }
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        public string Commandable { get; set; }
        public string SuppCOV { get; set; }
        public string HiLimit { get; set; }
        public string LowLimit { get; set; }
        public string StateTextRef { get; set; }
        public string UnitCode { get; set; }
        public string VendSpecAdd { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// Setting each field to an empty string lets code that concatenates or compares these
        /// values skip null checks, unless a caller later assigns null explicitly.
        /// </summary>
        public EintragEDE()
        {
            Keyname = "";
            DevObjInst = "";
            ObjName = "";
            ObjType = "";
            ObjInstance = "";
            Descr = "";
            PresValue = "";
            MinValue = "";
            MaxValue = "";
            Commandable = "";
            SuppCOV = "";
            HiLimit = "";
            LowLimit = "";
            StateTextRef = "";
            UnitCode = "";
            VendSpecAdd = "";
        }
        #endregion
    }
}
