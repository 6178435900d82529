/*
 * Declares an empty factory class whose constructor does nothing.
 */
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Factory {
    class ProtocolOptionsFactory {
        public ProtocolOptionsFactory() { }
    }
}
