namespace SyveTor.Tools
{
    /// <summary>
    /// Data class holding the informations of one BACnet object
    /// </summary>
    public class BACnetObjectInformation
    {
        /// <summary>
        /// Record id of the BACnet object
        /// </summary>
        public int BacNetObjectRecId;

        /// <summary>
        /// Container id
        /// </summary>
        public int ContId { get; set; }

        /// <summary>
        /// Address
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Parent container id
        /// </summary>
        public int ParentContId { get; set; }

        /// <summary>
        /// Parameter text
        /// </summary>
        public string ParamText { get; set; }

        /// <summary>
        /// Default text
        /// </summary>
        public string DefaultText { get; set; }

        /// <summary>
        /// Parameter unit
        /// </summary>
        public string ParUnit { get; set; }

        /// <summary>
        /// Parameter maximum
        /// </summary>
        public string ParMax { get; set; }

        /// <summary>
        /// Parameter minimum
        /// </summary>
        public string ParMin { get; set; }

        /// <summary>
        /// Parameter value
        /// </summary>
        public string ParValue { get; set; }

        /// <summary>
        /// Parameter state reference number
        /// </summary>
        public string ParStaterefnr { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Commandable
        /// </summary>
        public string Commandable { get; set; }

        /// <summary>
        /// Use the parent parameter as BACnet object
        /// </summary>
        public int UseParentParameterAsBacnetObject { get; set; }

        /// <summary>
        /// BACnet type id
        /// </summary>
        public int BacNetTypeId { get; set; }

        /// <summary>
        /// BACnet object name
        /// </summary>
        public string BacNetObjectName { get; set; }

        /// <summary>
        /// BACnet object id
        /// </summary>
        public string BacNetObjectId { get; set; }

        /// <summary>
        /// Minimum present value
        /// </summary>
        public string MinPresentValue { get; set; }

        /// <summary>
        /// Maximum present value
        /// </summary>
        public string MaxPresentValue { get; set; }

        /// <summary>
        /// Empty ctor
        /// </summary>
        public BACnetObjectInformation()
        {
        }
    }
}
