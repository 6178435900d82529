using SolreZo.BACnet.BACnetBaseLibrary;
using System;
using System.Collections.Generic;
using System.Threading;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// Internal class for storing a BACnet invoke and a confirmed service reply or error reply.
    /// </summary>
    internal class BACnetInvoke
    {
        /// <summary>
        /// One table shared by every instance, keyed by invoke id; each method that touches it
        /// locks on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<IntPtr, BACnetInvoke> Invokes = new Dictionary<IntPtr, BACnetInvoke>();

        /// <summary>
        /// Неуправляемый указатель сИД для соответствующих запросов и ответов (confirmed services).
        /// </summary>
        public IntPtr InvokeId { get; set; }

        /// <summary>
        /// Возвращает признак того, что ожидать ответа МОЖНО ДЛЯ ОБРАБОТКИ ЗАПРОСА ПРОЦЕДУРЫ ДО ЕГО ПОЛУЧЕНИЯ.
        /// </summary>
        public bool IsInfinite { get { return WaitTurns == -1; } }

        /// <summary>
        /// Возвращает признак того, что на сервер был отправлен синхронный запрос.
        /// </summary>
        public bool IsSync { get { return WaitTurns != 0; } }

        /// <summary>
        /// Счетчик ожиданий ответа.
        /// </summary>
        public int WaitTurns { get; set; }

        /// <summary>
        /// Точное время, когда был сформирован сИД для запроса процедуры.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Номер устройства (уникальный для сети номер/идентификатор объекта типа Device).
        /// </summary>
        public uint? DeviceInstNumber { get; set; }

        /// <summary>
        /// Возможное сообщение об ошибке при обработке запроса процедуры или null при успешном ответе.
        /// </summary>
        public BACnetErrorReply Error { get; set; }

        /// <summary>
        /// Признак принудительного завершения ожидания.
        /// </summary>
        public bool IsCanceled { get; set; }

        private bool _signalReply = false;

        /// <summary>
        /// Called by transport layer to signal event of receiving a reply.
        /// </summary>
        public void SignalReply(BACnetErrorReply err)
        {
            // The error is stored before the sync check, so an asynchronous request still records
            // its error reply.
            this.Error = err;
            if (!IsSync)
                return;
            // The flag is set before pulsing because Wait wakes every 100 ms and rechecks it, so a
            // reply arriving between waits is still seen.
            _signalReply = true;
            Monitor.Pulse(this);
        }

        internal static int CountOfCurrentInvokes { get { return Invokes.Count; } }

        internal static bool AddInvoke(IntPtr invokeId, BACnetInvoke invoke)
        {
            bool canAdd;
            lock (Invokes)
            {
                // A duplicate id is refused and the existing entry is kept.
                if (canAdd = !Invokes.ContainsKey(invokeId))
                {
                    Invokes.Add(invokeId, invoke);
                }
            }
            return canAdd;
        }

        internal static bool RemoveInvoke(BACnetInvoke invoke)
        {
            bool isRemoved = false;
            BACnetInvoke currentInvoke;
            
            lock (Invokes)
            {
                // Removes only if the stored entry is this very object, so a newer invoke that
                // reuses the id stays registered.
                if (Invokes.TryGetValue(invoke.InvokeId, out currentInvoke) && currentInvoke == invoke)
                {
                    isRemoved = Invokes.Remove(invoke.InvokeId);
                }
            }
            return isRemoved;
        }

        /// <summary>
        /// Lookup and removal happen under one lock, so only one caller can take a given invoke.
        /// </summary>
        internal static bool TryGetAndRemoveInvoke(IntPtr invokeId, out BACnetInvoke invoke)
        {
            bool isFound;
            lock (Invokes)
            {
                if (isFound = Invokes.TryGetValue(invokeId, out invoke))
                {
                    Invokes.Remove(invokeId);
                }
            }
            return isFound;
            }

        internal static bool TryGetInvoke(IntPtr invokeId, out BACnetInvoke invoke)
        {
            bool isFound;
            lock (Invokes)
            {
                isFound = Invokes.TryGetValue(invokeId, out invoke);
            }
            return isFound;
        }

        /// <summary>
        /// Попытка принудительно прекратить ожидание, так как наступило исключительное событие (например, подключение к серверу пропало).
        /// </summary>
        /// <returns>Истина, если успешно удалось удалить запись об ожидаемом запросе процедуры.</returns>
        public bool Cancel()
        {
            // Succeeds only while still registered; once a reply has been taken, Cancel returns
            // false and IsCanceled stays false.
            bool isCanceled = RemoveInvoke(this);
            if (isCanceled)
            {
                IsCanceled = true;
                if (IsSync)
                {
                    Monitor.Pulse(this);
                }
            }
            return isCanceled;
        }

        /// <summary>
        /// Вызов для ожидания ответа.
        /// </summary>
        /// <returns>Истина, если ожидание закончилось по получении ответа (или запрос не синхронный), иначе ложь - по истечении времени (данного счётчика) ожидания.</returns>
        public bool Wait()
        {
            if (IsSync)
            {
                int sCount = 0;
                // WaitTurns counts 100 ms slots, e.g. WaitTurns 50 gives about 5 s; -1 waits until
                // reply, cancel or disconnect.
                while (!this._signalReply && !this.IsCanceled && (IsInfinite || sCount++ < this.WaitTurns))
                {
                    Monitor.Wait(this, 100);
                    // A lost connection ends the wait early and returns false unless a reply was
                    // already flagged.
                    if (!BACnetObjectFactory.IsConnected)
                        break;
                }
                bool ret = this._signalReply;
                // The flag is cleared so a later Wait on this object needs a new reply.
                this._signalReply = false;
                return ret;
            }
            return true;
        }
    }
}
