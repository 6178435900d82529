/*
 * Defines the contract for a BACnet object that can write its properties at a given priority level
 * and report the outcome. Callers pick one of three WriteProperty overloads by how much detail
 * they need. They read LastError after a failed write and subscribe to ReceivedWritePropertyAnswer
 * for the device's reply.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using System;

namespace SyveTor.Model
{
    public interface IBacNetWritable
    {
        BACnetObjectId ObjectId { get; }

        bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal, string epicsString);

        bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal);

        Project CurrentProject { get; set; }

        /// <summary>
        /// When omitted, encoding defaults to UTF-8 and codepage to 0.
        /// </summary>
        bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id,
            object newVal, int arrayIndex,  string epicsString, int numberOfElements, eBACnetStringType encoding = eBACnetStringType.Utf8, int codepage = 0);

        BACnetErrorReply LastError {get;}
  
        event EventHandler<BACnetWritePropertyAnswerEventArgs> ReceivedWritePropertyAnswer;
    }
}
