/*
 * Marshaling helpers that own unmanaged memory and release it on Dispose. marshal_context keeps a
 * list of objects and disposes each IDisposable among them when it is itself disposed.
 * NativeMemoryHandle releases a char buffer through OperatorDeleteArray. UnicodeStringMarshaler
 * copies a managed string into HGlobal memory and hands its address to the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
   internal class context_node_base
   {
      public static Boolean _Needs_Context = true;
   }

   internal class marshal_context : IDisposable
   {
      /// <summary>
      /// Entries are disposed in list order; entries that are not IDisposable are skipped.
      /// </summary>
      internal readonly LinkedList<Object> _clean_up_list = new LinkedList<Object>();

      public marshal_context()
      {
      }

      private void InternalDispose()
      {
         foreach (Object o in _clean_up_list)
         {
            IDisposable dispobj = o as IDisposable;
            if (dispobj != null)
            {
               dispobj.Dispose();
            }
         }
      }

      protected virtual void Dispose(Boolean disposing)
      {
         if (disposing)
         {
            InternalDispose();
         }
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
   }

   internal unsafe class NativeMemoryHandle : context_node_base, IDisposable
   {
      private sbyte* _ptr;

      private void InternalDispose()
      {
         InternalFinalize();
      }

      private void InternalFinalize()
      {
         Module1.OperatorDeleteArray((void*)_ptr);
      }

      protected virtual void Dispose(Boolean disposing)
      {
         if (disposing)
         {
            InternalDispose();
         }
         else
         {
            InternalFinalize();
         }
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
   }

   internal class UnicodeStringMarshaler : context_node_base, IDisposable
   {
      private IntPtr _ip;

      /// <summary>
      /// Writes the address of a zero-terminated UTF-16 copy of the string into *_to_object; that
      /// pointer stays usable only until this object is disposed.
      /// </summary>
      public unsafe UnicodeStringMarshaler(Char** _to_object, String _from_object)
      {
         _ip = Marshal.StringToHGlobalUni(_from_object);
         *_to_object = (Char*)_ip.ToPointer();
      }

      private void InternalDispose()
      {
         InternalFinalize();
      }

      private void InternalFinalize()
      {
         // A zero handle, which StringToHGlobalUni returns for a null string, is not freed.
         if (_ip != IntPtr.Zero)
         {
            Marshal.FreeHGlobal(_ip);
         }
      }

      protected virtual void Dispose(Boolean disposing)
      {
         if (disposing)
         {
            InternalDispose();
         }
         else
         {
            InternalFinalize();
         }
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
   }
}
