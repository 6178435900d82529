using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// Класс-заглушка для контроллера (объекта типа Device). Предназначен для несформированных устройств, или же для устройств с пользовательскими объектами.
    /// </summary>
    public class BACnetDevice : BACnetObject
    {
        /// <summary>
        /// Внутренний конструктор контроллера.
        /// </summary>
        internal BACnetDevice(BACnetObjectBase obj) : base(obj) { }

        /// <summary>
        /// Внутренний конструктор контроллера.
        /// </summary>
        internal BACnetDevice(BACnetObjectId id, string name) : base(id, name) { }

        /// <summary>
        /// Внутренний конструктор контроллера.
        /// </summary>
        internal BACnetDevice(uint inst, string name) : base(inst, name) { }

        /// <summary>
        /// Устанавливает тип экземпляра объекта (в данном случае BACnet объект - контроллер (устройство BACnet, с которым ведётся связь)).
        /// </summary>
        protected override void SetObjectType()
        {
            // Every instance of this class reports the Device type, whichever constructor created
            // it.
            base.ObjectType = eBACnetObjectType.Device;
        }
    }
}
