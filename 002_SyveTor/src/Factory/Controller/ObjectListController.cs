/*
 * Raises property-change notifications by passing the name and the current PropertyChanged
 * handlers to UIHelper.DispatchPropertyChangedEvent.
 */
using System;
using System.ComponentModel;
using System.Windows;

using SyveTor.Tools;
using SyveTor.Factory.Controller;

namespace SyveTor.Factory.Controller
{
    public class ObjectListController : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String name)
        {
            // The delegate is read at call time, so only handlers subscribed at that moment are
            // passed.
            UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, true);
        }
    } 
}
