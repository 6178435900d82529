/*
 * Gives a class that raises PropertyChanged for a named property, so bindings that observe an
 * instance pick up changes; the class holds no other state.
 */
using System;
using System.ComponentModel;

namespace SyveTor.Factory.Controller
{
   
    /// <summary>
    /// ProtocolSettingsAndOptionsController
    /// </summary>
    public class ProtocolSettingsAndOptionsController : INotifyPropertyChanged
    {


        #region INotifyPropertyChanged implemantation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Implement for INotifyPropertyChanged members!!!
        /// </summary>
        /// <param name="name"></param>
        protected void NotifyPropertyChanged(String name)
        {
            // The event is null while nothing is subscribed, so in that case nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion INotifyPropertyChanged implemantation
    }
}
