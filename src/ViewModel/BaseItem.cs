using System;
using System.Linq;
using System.ComponentModel;

namespace QBAppLaunchPad.ViewModel
{
    /// <summary>
    /// Bas item is the Base class all custom item should derive from to get the notify property changed
    /// </summary>
    public class BaseItem : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(String propName)
        {
            // Copying the delegate first keeps a handler removed on another thread from turning
            // the null check into a null call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }
}
