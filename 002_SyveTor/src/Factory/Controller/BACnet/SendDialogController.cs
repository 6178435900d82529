using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using static SyveTor.Tools.Enums;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Writes the staged edits of a detail view controller, one property after the other, for the
    /// send dialog. Written edits leave the change list when the dialog is done with the
    /// controller (CleanupSendPreparations or Dispose); failed ones stay staged.
    /// </summary>
    public class SendDialogController : IDisposable
    {
        private readonly DetailViewController _controller;

        private readonly List<BACnetPropertyObject> _sentProperties = new List<BACnetPropertyObject>();

        public SendDialogController(DetailViewController controller)
        {
            _controller = controller;
            PendingProperties = new Dictionary<BACnetPropertyObject, string>();
            SendErrors = new DictionaryMt<BACnetPropertyObject, object>();
            foreach (var changedValue in controller.ChangedValues)
            {
                PendingProperties.Add(changedValue.Key, changedValue.Key.GetTextForValue(changedValue.Value.NewValue));
            }
        }

        #region Properties

        /// <summary>
        /// The staged properties with the text of their new value.
        /// </summary>
        public Dictionary<BACnetPropertyObject, string> PendingProperties { get; private set; }

        /// <summary>
        /// The properties whose write failed, with the error reply or exception message.
        /// </summary>
        public DictionaryMt<BACnetPropertyObject, object> SendErrors { get; private set; }

        public bool ErrorsOccured
        {
            get { return SendErrors.Count > 0; }
        }

        /// <summary>
        /// The error that stopped the sending: the device cannot be reached or did not answer.
        /// </summary>
        public BACnetErrorReply AbortError { get; private set; }

        /// <summary>
        /// The user's choice how the dialog sends (setting SendDialogMode).
        /// </summary>
        public SendDialogMode SendDialogMode
        {
            get { return (SendDialogMode)Properties.Settings.Default.SendDialogMode; }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Raised with the property object as sender after each write.
        /// </summary>
        public event EventHandler<BacEyeResponseFromNetworkEventArgs> ResponseFromNetwork;

        /// <summary>
        /// Raised once the last write has returned or the sending stopped.
        /// </summary>
        public event EventHandler LastSentRequestHasReturned;

        #endregion Events

        #region Methods

        /// <summary>
        /// Writes every pending property still marked SendToNetwork with its own priority. EPICS
        /// text properties are written as text; a staged null writes NULL. Stops on a cancel of the
        /// worker or on an error that makes further writes pointless (AbortError).
        /// </summary>
        public void SendToNetwork(BackgroundWorker worker)
        {
            var writable = _controller.WritableObject;
            _controller.IsSending = true;
            try
            {
                foreach (var prop in PendingProperties.Keys.Where(p => p.SendToNetwork).ToList())
                {
                    if (worker != null && worker.CancellationPending)
                    {
                        break;
                    }
                    ChangedValue changedValue;
                    if (!_controller.ChangedValues.TryGetValue(prop, out changedValue))
                    {
                        continue;
                    }

                    var priority = (eBACnetPriorityLevel)prop.Priority;
                    var id = (BACnetPropertyId)prop.PropertyId.GetValueOrDefault();
                    bool succeeded;
                    try
                    {
                        succeeded = prop.WriteEpicsString
                            ? writable.WriteProperty(priority, id, null, changedValue.NewValue as string)
                            : writable.WriteProperty(priority, id, changedValue.NewValue);
                    }
                    catch (Exception ex)
                    {
                        // The libraries throw for values they cannot encode; that fails this
                        // property only.
                        SendErrors.Add(prop, ex.Message);
                        succeeded = false;
                    }

                    if (succeeded)
                    {
                        _sentProperties.Add(prop);
                    }
                    else if (!SendErrors.ContainsKey(prop))
                    {
                        var error = writable.LastError;
                        SendErrors.Add(prop, error);
                        if (IsAbortError(error))
                        {
                            AbortError = error;
                        }
                    }

                    if (ResponseFromNetwork != null)
                    {
                        ResponseFromNetwork(prop, new BacEyeResponseFromNetworkEventArgs(prop, succeeded));
                    }
                    if (AbortError != null)
                    {
                        break;
                    }
                }
            }
            finally
            {
                _controller.IsSending = false;
                if (LastSentRequestHasReturned != null)
                {
                    LastSentRequestHasReturned(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// True for an error after which the next writes would fail alike: the stack cannot reach
        /// the network, or the device does not answer (timeout, abort).
        /// </summary>
        private static bool IsAbortError(BACnetErrorReply error)
        {
            var bacnetError = error as BACnetError;
            return error != null
                   && (error.IsFatalError
                       || error is BACnetAbortError
                       || error.Status == eBACnetStatus.Timeout
                       || (bacnetError != null && bacnetError.ErrorCode == eBACnetErrorCode.AbortTsmTimeout));
        }

        /// <summary>
        /// Drops the written edits from the controller's change list and forgets them.
        /// </summary>
        public void CleanupSendPreparations()
        {
            foreach (var prop in _sentProperties)
            {
                _controller.RemoveChangedValue(prop);
                PendingProperties.Remove(prop);
            }
            _sentProperties.Clear();
        }

        public void Dispose()
        {
            CleanupSendPreparations();
        }

        #endregion Methods
    }
}
