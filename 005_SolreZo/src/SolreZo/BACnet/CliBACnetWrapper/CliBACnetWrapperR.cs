/*
 * Converts between managed BACnet library types and the native BACnet stack's structures, reading
 * and writing those structures through raw 32-bit word offsets rather than field names.
 * GetPropertyDescription and GetPropertyDescriptions both look properties up in Module1's database
 * and turn each native entry into a managed description through CreatePropertyDescription. Native
 * buffers have paired setup and release helpers: SetBACnetUtf8String allocates what
 * FreeBACnetString frees, BuildUpPropertyContents zeroes the buffer word that
 * ClearPropertyContents later releases, and CleanupBACnetPropertyBase deletes the contents pointer
 * a managed property holds. InitializeApi sets the shared BACnetConstants once per process.
 * ParseEpicsList and StripString split and unquote EPICS text.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SolreZo.BACnet.CliBACnetWrapper
{
   #region supporting classes

   /// <summary>
   /// Wrapper class for the transport of type, encoding and dbcs_codepage data
   /// </summary>
   public class StringWithEncoding
   {
      /// <summary>
      /// Gets or sets object to be transported to the native ST_STRING structure
      /// </summary>
      public Object value = null;
      /// <summary>
      /// Gets or sets the encoding
      /// </summary>
      public Int32 encoding = 0;
      /// <summary>
      /// Gets or sets the dbcs codepage
      /// </summary>
      public Int32 dbcs_codepage = 0;
   }
   #endregion

   #region Native function pointers

   /// <summary>
   /// Define delegate types for native function pointers. Necessary for internal calls.
   /// </summary>
   [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
   unsafe delegate Byte BackupRestoreProgressCallbackDelegate(
      void* phTransaction,
      UInt32 deviceInstance,
      tagBACNET_STRING* pFileObjectName,
      tagBACNET_STRING* pFileObjectDescription,
      UInt32 fileInstance,
      UInt32 totalFileCount,
      UInt32 actualFileNumber,
      UInt32 totalFileSize,
      UInt32 actualFileSize,
      tagBACNET_STATUS status,
      tagBACNET_ERROR* pError,
      Byte bProcedureFinished);


   // Define delegate types for native function pointers. Necessary for internal calls.
   [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
   unsafe internal delegate void ClientAlarmSummCompleteDelegate(
      void* hTransaction,
      tagBACNET_ADDRESS* srcAddr,
      tagBACNET_ADDRESS* dstAddr,
      tagBACNET_STATUS status,
      tagBACNET_ALARM_INFO* infoBuff,
      tagBACNET_ERROR* err);

   /// <summary>
   /// Same shape as the alarm-summary callback, but the result buffer holds enrollment records; the
   /// Cdecl convention has to match the one the native caller uses, or the stack is left unbalanced
   /// on return.
   /// </summary>
   [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
   unsafe internal delegate void ClientEnrlSummCompleteDelegate(
      void* hTransaction,
      tagBACNET_ADDRESS* srcAddr,
      tagBACNET_ADDRESS* dstAddr,
      tagBACNET_STATUS status,
      tagBACNET_ENROLLMENT_INFO* infoBuff,
      tagBACNET_ERROR* err);
   #endregion

   #region Runtime converter functions
   /// <summary>
   /// Provides basic managed types conversion functions to be used within the C++/CLI application
   /// </summary>
   public static partial class BACnetConverter
   {
      /// <summary>
      /// Inclusive range of property identifiers that GetPropertyDescription treats as proprietary
      /// when the native database has no description for them.
      /// </summary>
      private const UInt32 ProprietaryPropertyMin = 512;
      private const UInt32 ProprietaryPropertyMax = 4194303;
      /// <summary>
      /// Data type given to such proprietary properties, cast straight to BACnetDataType.
      /// </summary>
      private const Int32 EncodingAndCharStrDataType = 513;

      /// <summary>
      /// Set by the first InitializeApi call so later calls skip Init; nothing in this class resets
      /// it.
      /// </summary>
      private static Boolean _constantsInitialized;

      #region Runtime converter functions
      /// <summary>
      /// Perform manager class initialization
      /// </summary>
      public static void InitializeApi()
      {
         if (!_constantsInitialized)
         {
            // The values are passed through unchanged, so their order has to follow Init's
            // parameter list.
            BACnetBaseLibrary.BACnetConstants.Init(8, 6, 6, 1, 4194303, 0, -1, 0, -1, 65535, 0xFF, 32, 33, 34, 0xFF, 0xFF, 0xFF, 0xFF);

            _constantsInitialized = true;
         }
      }

      /// <summary>
      /// Gets BACnetPropertyDescription from the specified object type and property
      /// </summary>
      /// <param name="objType">Object type</param>
      /// <param name="propId">Property</param>
      /// <returns>Managed representation of the BACnetPropertyDescription type</returns>
      public static unsafe BACnetBaseLibrary.BACnetPropertyDescription GetPropertyDescription(
         BACnetBaseLibrary.BACnetObjectType objType,
         BACnetBaseLibrary.BACnetPropertyId propId)
      {
         BACnetBaseLibrary.BACnetPropertyDescription res = new BACnetBaseLibrary.BACnetPropertyDescription();

         tagBACNET_PROPERTY_DESCRIPTION* descrNative = null;
         // The trailing 0 is passed to the native lookup as is; a null result becomes
         // BACnetPropertyDescription.Undefined in CreatePropertyDescription.
         descrNative = Module1.BACnetGetDatabaseObjectPropertyDescription((tagBACNET_OBJECT_TYPE)objType.Value, (tagBACNET_PROPERTY_ID)propId.Value, 0);

         res = CreatePropertyDescription(descrNative);

         // When the native database doesn't know the property, the requested id is restored so
         // callers still see which property was asked for. For example, id 600 lies in
         // 512..4194303 and gets the EncodingAndCharStrDataType type, while an unknown id of 100
         // keeps the data type of the undefined description.
         if (res.propertyId == BACnetBaseLibrary.BACnetPropertyId.Undefined)
         {
            res.propertyId = (BACnetBaseLibrary.BACnetPropertyId)propId;

            if (propId.Value >= ProprietaryPropertyMin && propId.Value <= ProprietaryPropertyMax)
               res.dataType = (BACnetBaseLibrary.BACnetDataType)EncodingAndCharStrDataType;
         }

         return res;
      }

      /// <summary>
      /// Returns every described property of an object type, or null when the native database has
      /// no entry for it; undefined entries are dropped, so the result can be shorter than the
      /// native count.
      /// </summary>
      public static unsafe ReadOnlyCollection<BACnetBaseLibrary.BACnetPropertyDescription> GetPropertyDescriptions(BACnetBaseLibrary.BACnetObjectType objType)
      {
         ReadOnlyCollection<BACnetBaseLibrary.BACnetPropertyDescription> ret = null;
         List<BACnetBaseLibrary.BACnetPropertyDescription> descrList = null;
         tagBACNET_PROPERTY_DESCRIPTION_LIST* descrNative = Module1.BACnetGetDatabaseObjectDescription((tagBACNET_OBJECT_TYPE)objType.Value);

         if (descrNative != null)
         {
            // The native list starts with a 32-bit entry count, followed by the 32-bit address of
            // the entry array.
            descrList = new List<BACnetBaseLibrary.BACnetPropertyDescription>(*((Int32*)descrNative));

            for (UInt32 i = 0; i < (*((Int32*)descrNative)); ++i)
            {
               // Entries are 40 bytes apart, so entry i sits at base + i*40; for i = 2 that is
               // base + 80.
               var p = CreatePropertyDescription((tagBACNET_PROPERTY_DESCRIPTION*)(*((Int32*)descrNative + 1) + (Int32)(i * 40)));

               if (!p.IsUndefined)
                  descrList.Add(p);
            }

            ret = new ReadOnlyCollection<BACnetBaseLibrary.BACnetPropertyDescription>(descrList);
         }

         return ret;
      }

      /// <summary>
      /// An auxiliary for splitting EPICS list items
      /// </summary>
      /// <param name="str">String epics list</param>
      /// <returns>List of items</returns>
      public static List<String> ParseEpicsList(String str)
      {
         // Protected commas are swapped for this placeholder before splitting and restored
         // afterwards. Null input gives null, empty input gives an empty list, and
         // "{a,(b,c),'d,e'}" yields a, (b,c) and 'd,e'.
         const String replaceComma = "__@REPLACE_COMMA@__";

         List<String> ret = null;
         String tempStr = null;
         String[] split = null;

         if (str != null)
         {
            ret = new List<String>();

            if (!String.IsNullOrEmpty(str))
            {
               tempStr = str;
               Char first = tempStr[0];
               Char last = tempStr[tempStr.Length - 1];

               // Trim around defined brackets
               if (first == '(' && last == ')' ||
                   first == '{' && last == '}')
               {
                  // Only one outer pair is removed, and only when the first and last characters
                  // form a () or {} pair; items keep their own inner brackets.
                  tempStr = tempStr.Remove(0, 1);
                  tempStr = tempStr.Remove(tempStr.Length - 1, 1);
               }

               // Nesting depth counted outside quotes; a comma stays a separator only at depth 0
               // or below and outside a quote.
               Int32 curlyCount = 0;
               Boolean hasCurly = false;
               Boolean inString = false;
               // A quote opened by `, ' or " closes only at the same character, so "it's" stays
               // one quoted run.
               Char chQuote = '\0';
               for (Int32 i = 0; i < tempStr.Length; ++i)
               {
                  Char ch = tempStr[i];

                  switch (ch)
                  {
                     case '(':
                     case '{':
                        if (!inString)
                           ++curlyCount;
                        break;
                     case ')':
                     case '}':
                        if (!inString)
                           --curlyCount;
                        break;
                     case '`':
                     case '\'':
                     case '"':
                        if (inString && ch == chQuote)
                           inString = false;
                        else if (!inString)
                        {
                           inString = true;
                           chQuote = ch;
                        }

                        break;
                     case ',':
                        // Depth -1 comes from an unmatched closer, as when "(a),(b)" loses its
                        // outer pair and becomes "a),(b"; the depth resets to 0 and this comma
                        // still separates, giving a) and (b.
                        if (curlyCount == -1)
                        {
                           hasCurly = true;
                           curlyCount = 0;
                        }
                        else if (curlyCount > 0 || inString)
                        {
                           // Replace ',' with the unique string
                           tempStr = tempStr.Remove(i, 1);
                           tempStr = tempStr.Insert(i, replaceComma);
                           // Skips past the inserted placeholder; the -1 offsets the loop's ++i so
                           // scanning resumes on the character right after it.
                           i += replaceComma.Length - 1;
                        }

                        break;
                  }
               }

               // Any commas still present are the top-level separators; the pieces are returned
               // without trimming surrounding spaces.
               split = tempStr.Split(',');

               for (Int32 i = 0; i < split.Length; ++i)
                  split[i] = split[i].Replace(replaceComma, ",");

               if (split != null && split.Length > 0)
                  ret.AddRange(split);
            }
         }

         return ret;
      }

      /// <summary>
      /// Strips quotas and other string definitors
      /// </summary>
      /// <param name="str">String value to be stripped</param>
      /// <returns>Stripped string</returns>
      public static String StripString(String str)
      {
         // Null and empty input come back unchanged.
         String ret = null;
         ret = str;

         if (!String.IsNullOrEmpty(str))
         {
            Char first = ret[0];

            // Only a leading quote triggers stripping, and Trim then removes every copy of that
            // character from both ends, so "''x''" becomes x and "'x" becomes x as well.
            switch (first)
            {
               case '`':
               case '\'':
               case '"':
                  {
                     ret = str.Trim(new Char[] { first });
                  }
                  break;
            }
         }

         return ret;
      }
      #endregion
      #region runtime functions


      /// <summary>
      /// Set sequence number of the specified property. Valid for trend logs only.
      /// The range start is given by sequence number pointer when we're reading logs from 
      /// the remote device where the trend log exists. Trengs logs hold the bacnet log records 
      /// in shifting ring's buffer, so we can't uniquely identify log records. Only sequence number
      /// can help us to restore logs starting from this point.
      /// </summary>
      /// <param name="objType">Object type of the property.</param>
      /// <param name="propId">Property ID.</param>
      /// <param name="pContents">Native property contents object.</param>
      /// <param name="firstSequenceNumber">Sequence number of the first log record.</param>
      internal static unsafe void SetReadRangeSequenceNumber(
         BACnetBaseLibrary.BACnetObjectType objType,
         BACnetBaseLibrary.BACnetPropertyId propId,
         tagBACNET_PROPERTY_CONTENTS* pContents,
         UInt32 firstSequenceNumber)
      {
         // The contents are read as words: word 1 is the item count and word 2 the address of the
         // data buffer. The write happens only for a Trendlog LogBuffer that has a non-null buffer
         // and at least one record, and it puts the sequence number into the first word of the
         // first log record.
         if (*((Int32*)pContents + 2) != 0 &&
            objType.EnumValue == BACnetBaseLibrary.eBACnetObjectType.Trendlog &&
            propId.EnumValue == BACnetBaseLibrary.eBACnetPropertyId.LogBuffer &&
            *((UInt32*)pContents + 1) > 0)
         {
            tagBACNET_LOG_RECORD* tempRecord = (tagBACNET_LOG_RECORD*)(*((Int32*)pContents + 2));

            //set sequence number of the first record
            *((Int32*)tempRecord) = (Int32)firstSequenceNumber;
         }
      }

      /// <summary>
      /// Initialize BACnetPropertyBase class
      /// </summary>
      /// <param name="objType">Object type</param>
      /// <param name="propId">Property ID</param>
      /// <param name="pContents">Property contents</param>
      /// <returns>Native counterpart of the managed class</returns>
      internal static unsafe BACnetBaseLibrary.BACnetPropertyBase InitializeBACnetPropertyBase(
         BACnetBaseLibrary.BACnetObjectType objType,
         BACnetBaseLibrary.BACnetPropertyId propId,
         tagBACNET_PROPERTY_CONTENTS* pContents)
      {
         // Forwards to the four-argument overload with -1 as the final argument.
         BACnetBaseLibrary.BACnetPropertyBase res = InitializeBACnetPropertyBase(objType, propId, pContents, -1);
         return res;
      }

      /// <summary>
      /// Cleanup numeric representation of the BACNET_PROPERTY_CONTENTS logs 
      /// </summary>
      /// <param name="bacnetPropertyBase">The managed class to be destructed</param> 
      internal static unsafe void CleanupBACnetPropertyBase(
         BACnetBaseLibrary.BACnetPropertyBase bacnetPropertyBase)
      {
         // Native contents address held by the managed property; zero means there is nothing to
         // release.
         void* cont = bacnetPropertyBase.PtrPropertyContent.ToPointer();
         if (cont != null)
         {
            //freeing memory so we create it at one time but we cleanup at another time

            Module1.delete(cont);

            // Clearing the pointer turns a second cleanup call into a no-op instead of deleting
            // the same block twice.
            bacnetPropertyBase.PtrPropertyContent = UIntPtr.Zero;
         }
      }

      /// <summary>
      /// Starts from BACnetPropertyDescription.Undefined, which null input returns as is. Otherwise
      /// it reads the native description as 32-bit words: 0 is the property id, 1 the struct flags,
      /// 2 the size, 3 the item number, 4 the data type and 9 the aligned size.
      /// </summary>
      internal static unsafe BACnetBaseLibrary.BACnetPropertyDescription CreatePropertyDescription(
         tagBACNET_PROPERTY_DESCRIPTION* descr)
      {
         BACnetBaseLibrary.BACnetPropertyDescription ret = BACnetBaseLibrary.BACnetPropertyDescription.Undefined;

         if (descr != null)
         {
            ret.propertyId = (BACnetBaseLibrary.BACnetPropertyId)(*((UInt32*)descr));
            ret.dataType = (BACnetBaseLibrary.BACnetDataType)(*((Int32*)descr + 4));
            ret.structFlags = (*((UInt32*)descr + 1));
            ret.size = (*((UInt32*)descr + 2));
            ret.itemNumber = (*((UInt32*)descr + 3));
            ret.alignedSize = (*((UInt32*)descr + 9));
         }

         return ret;
      }

      /// <summary>
      /// bitPos is 1-based: 0 prints the whole bit string, 1 up to the bit count in the first word
      /// prints one bit, and anything above that count returns null. Symbolic output uses T/F,
      /// otherwise 1/0.
      /// </summary>
      internal static unsafe String PrintBACnetBitString(
         tagBACNET_BIT_STRING* pBs,
         UInt32 bitPos,
         [MarshalAs(UnmanagedType.U1)]
      Boolean bSymbolNames)
      {
         String ret = null;

         if (bitPos > (*((Int32*)pBs)))
         {
            ret = null;
         }
         else
         {
            //BACnetBitswithInRange expects bit numbering starting from zero
            if (bitPos > 0)
            {
               bitPos -= 1;

               if (bSymbolNames)
               {
                  // Bit data starts at byte 4, most significant bit first; for bitPos 10, the
                  // 0-based bit 9 lies in byte 4 + 1 under mask 0x80 >> 1 = 0x40.
                  if ((*((Byte*)pBs + 4 + (bitPos / 8)) & (0x80 >> (Int32)(bitPos % 8))) != 0)
                     ret = "T";
                  else
                     ret = "F";
               }
               else
               {
                  if ((*((Byte*)pBs + 4 + (bitPos / 8)) & (0x80 >> (Int32)(bitPos % 8))) != 0)
                     ret = "1";
                  else
                     ret = "0";
               }
            }
            else
            {
               // Two characters per bit plus 10 bytes are reserved for the native printer, so 5
               // bits give 20 bytes; the buffer is zero-filled before the call.
               Int32 val = (*((Int32*)pBs)) * 2 + 10;
               sbyte* str = null;
               str = (sbyte*)Module1.OperatorNew((UInt32)val);
               Module1.memset(str, 0, (UInt32)val);

               // The native printer's return value is not used; the text is copied into a managed
               // string before the buffer is released with Module1.delete.
               Int32 res = Module1.BACnetSPrintBitString(str, val, pBs, (Byte)(bSymbolNames ? 1 : 0));
               ret = new String(str);
               Module1.delete(str);
            }
         }
         return ret;
      }

      /// <summary>
      /// Fills a native string as UTF-8: word 0 gets encoding 0, the 16-bit field at byte 4 is
      /// cleared, word 2 gets the byte length and word 3 the address of a malloc copy of the bytes,
      /// with no terminator added. Null or empty text leaves both length and address at 0. The
      /// malloc block is released by FreeBACnetString.
      /// </summary>
      internal static unsafe void SetBACnetUtf8String(
         tagBACNET_STRING* bacNetString,
         String str)
      {
         *((Int32*)bacNetString) = 0; //utf8
         *((Int16*)bacNetString + 2) = 0;

         if (!String.IsNullOrEmpty(str))
         {
            Byte[] strBuffer = null;
            strBuffer = System.Text.Encoding.UTF8.GetBytes(str);
            Int32 bufferLen = strBuffer.Length;
            // The bytes pass through a temporary HGlobal block that is freed once the malloc copy
            // holds them; for "é" both blocks hold 2 bytes.
            IntPtr resultGc = System.Runtime.InteropServices.Marshal.AllocHGlobal(bufferLen);
            System.Runtime.InteropServices.Marshal.Copy(strBuffer, 0, resultGc, bufferLen);
            Byte* resultLocal = (Byte*)resultGc.ToPointer();

            *((Int32*)bacNetString + 2) = bufferLen;
            //allocate memory because on the native side BACnetAsString'ify???() is expecting allocated memory to be there

            sbyte* copyBuffer = (sbyte*)Module1.malloc((UInt32)bufferLen);
            Module1.memset(copyBuffer, 0, (UInt32)bufferLen);
            Module1.memcpy(copyBuffer, resultLocal, (UInt32)bufferLen);

            *((Int32*)bacNetString + 3) = (Int32)copyBuffer;

            System.Runtime.InteropServices.Marshal.FreeHGlobal(resultGc);
         }
         else
         {
            *((Int32*)bacNetString + 2) = 0;
            *((Int32*)bacNetString + 3) = 0;
         }
      }

      /// <summary>
      /// Frees the buffer only when both the length and the address are non-zero, then zeroes them,
      /// so calling it twice or on an empty string does nothing.
      /// </summary>
      internal static unsafe void FreeBACnetString(tagBACNET_STRING* bacNetString)
      {
         if ((((UInt32)(*((Int32*)bacNetString + 2))) > 0) &&
            (*((Int32*)bacNetString + 3) != 0))
         {
            Module1.free(*((Int32*)bacNetString + 3));
            *((Int32*)bacNetString + 3) = 0;
            *((Int32*)bacNetString + 2) = 0;
         }
      }

      /// <summary>
      /// Picks the managed error from the kind in word 0 of the native error: 0 gives an abort with
      /// the reason in word 1, 1 a reject with the reason in word 1, and 2 an error with the class
      /// in word 1 and the code in word 2. Without a native error, a plain BACnetErrorReply
      /// carrying the status is returned, and any other kind returns null. The function name is
      /// copied from the native string, or is null.
      /// </summary>
      internal static unsafe BACnetBaseLibrary.BACnetErrorReply CreateBACnetErrorReply(
         sbyte* function,
         tagBACNET_STATUS status,
         tagBACNET_ERROR* pErr)
      {
         BACnetBaseLibrary.BACnetErrorReply ret = null;
         String func = null;

         ret = null;
         func = function != null ? new String(function) : null;

         if (pErr != null)
         {
            switch (*((Int32*)pErr))
            {
               case 0:
                  ret = new BACnetBaseLibrary.BACnetAbortError(func, (BACnetBaseLibrary.eBACnetStatus)status, (BACnetBaseLibrary.eBACnetAbortReason)(*((Int32*)pErr + 1)));
                  break;
               case 1:
                  ret = new BACnetBaseLibrary.BACnetRejectError(func, (BACnetBaseLibrary.eBACnetStatus)status, (BACnetBaseLibrary.eBACnetRejectReason)(*((Int32*)pErr + 1)));
                  break;
               case 2:
                  ret = new BACnetBaseLibrary.BACnetError(func, (BACnetBaseLibrary.eBACnetStatus)status, (BACnetBaseLibrary.eBACnetErrorCode)(*((Int32*)pErr + 2)), (BACnetBaseLibrary.eBACnetErrorClass)(*((Int32*)pErr + 1)));
                  break;
            }
         }
         else
            ret = new BACnetBaseLibrary.BACnetErrorReply(func, (BACnetBaseLibrary.eBACnetStatus)status);

         return ret;
      }

      /// <summary>
      /// Prepares empty contents for a property: word 0 takes the data type from word 4 of the
      /// native description, or -1 when the database has none, and words 1 to 5 are zeroed so
      /// ClearPropertyContents finds no buffer to free. Null contents are left untouched.
      /// </summary>
      internal static unsafe void BuildUpPropertyContents(BACnetBaseLibrary.BACnetObjectType objType, Int32 propId, tagBACNET_PROPERTY_CONTENTS* cont)
      {
         tagBACNET_PROPERTY_DESCRIPTION* pDescr = null;
         pDescr = Module1.BACnetGetDatabaseObjectPropertyDescription((tagBACNET_OBJECT_TYPE)objType.Value, (tagBACNET_PROPERTY_ID)propId, 0);

         if (pDescr != null && cont != null)
         {
            *((Int32*)cont) = *((Int32*)pDescr + 4);
            *((Int32*)cont + 1) = 0;
            *((Int32*)cont + 3) = 0;
            *((Int32*)cont + 2) = 0;
            *((Int32*)cont + 5) = 0;
            *((Int32*)cont + 4) = 0;
         }
         else if (cont != null)
         {
            *((Int32*)cont) = -1;
            *((Int32*)cont + 1) = 0;
            *((Int32*)cont + 3) = 0;
            *((Int32*)cont + 2) = 0;
            *((Int32*)cont + 5) = 0;
            *((Int32*)cont + 4) = 0;
         }
      }

      /// <summary>
      /// Releases the data buffer at word 2 through the native stack's own release call and zeroes
      /// the word, so a repeat call does nothing.
      /// </summary>
      internal static unsafe void ClearPropertyContents(tagBACNET_PROPERTY_CONTENTS* cont)
      {
         if (cont != null && *((Int32*)cont + 2) != 0)
         {
            Module1.BACnetFreeStackAllocatedMemory(*((Int32*)cont + 2));
            *((Int32*)cont + 2) = 0;
         }
      }

      /// <summary>
      /// Groups the calls by ObjectId, keeping their input order within each group; null input
      /// gives null, and duplicate calls are kept.
      /// </summary>
      internal static Dictionary<BACnetBaseLibrary.BACnetObjectId, List<BACnetBaseLibrary.ReadPropertyCall>> BuildReadPropertyCallDict(List<BACnetBaseLibrary.ReadPropertyCall> readProps)
      {
         Dictionary<BACnetBaseLibrary.BACnetObjectId, List<BACnetBaseLibrary.ReadPropertyCall>> objCallDict = null;
         objCallDict = null;

         if (readProps != null)
         {
            objCallDict = new Dictionary<BACnetBaseLibrary.BACnetObjectId, List<BACnetBaseLibrary.ReadPropertyCall>>();

            foreach (var curPc in readProps)
            {
               if (!objCallDict.ContainsKey(curPc.ObjectId))
                  objCallDict[curPc.ObjectId] = new List<BACnetBaseLibrary.ReadPropertyCall>();

               var obj = objCallDict[curPc.ObjectId];
               if (obj != null)
                  obj.Add(curPc);
            }
         }

         return objCallDict;
      }

      /// <summary>
      /// Empties each group list and then the dictionary; the lists are the ones stored by
      /// BuildReadPropertyCallDict, so any reference a caller still holds sees an empty list.
      /// </summary>
      internal static void ClearReadPropertyCallDict(Dictionary<BACnetBaseLibrary.BACnetObjectId, List<BACnetBaseLibrary.ReadPropertyCall>> objCallDict)
      {
         if (objCallDict != null)
         {
            foreach (var d in objCallDict)
            {
               d.Value.Clear();
            }

            objCallDict.Clear();
            objCallDict = null;
         }
      }

      /// <summary>
      /// Same release pattern as ClearPropertyContents, except that the buffer address sits in word
      /// 1 of the raw result list.
      /// </summary>
      internal static unsafe void ClearReadRawResultList(tagBACNET_READ_RAW_RESULT_LIST* rrrl)
      {
         if (rrrl != null && *((Int32*)rrrl + 1) != 0)
         {
            Module1.BACnetFreeStackAllocatedMemory(*((Int32*)rrrl + 1));
            *((Int32*)rrrl + 1) = 0;
         }
      }

      #endregion
   }
   #endregion

}
