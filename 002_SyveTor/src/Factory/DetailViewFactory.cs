/*
 * Keeps a static, process-wide dictionary of log buffer window objects keyed by string, and
 * defines the event arguments that carry one such key to handlers.
 */
using System;
using System.Collections.Generic;

using SyveTor.Model.BACnet;
using SyveTor.Controls;
using SyveTor.Model;
using System.Windows;

using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;
namespace SyveTor.Factory
{
    public class DetailViewFactory
    {
                public static Dictionary<String, Object> LogBufferWnds = new Dictionary<string, object>();

    }

    #region Event Parameters
    public class LogBufferEventArgs : EventArgs
    {
        public String DictKey;

        public LogBufferEventArgs(String dictKey)
        {
            DictKey = dictKey;
        }

    }


    #endregion Event Parameters

}
