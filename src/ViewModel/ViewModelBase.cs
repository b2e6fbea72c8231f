/*
 * Base for view models. SetProperty stores a value only when it differs and then raises
 * PropertyChanged under the caller's property name. SetState hands this view model to an action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ViewModel
{
    public class ViewModelBase : IViewModel, INotifyPropertyChanged
    {
        private string _title;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Runs the action on this view model.
        /// </summary>
        public void SetState<T>(Action<T> action) where T : class, IViewModel
        {
            // When this view model is not a T, this as T gives null, and the action receives null.
            action(this as T);
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value returns false without raising PropertyChanged, so setting Title to
            // its current value notifies no one.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// From a property setter, CallerMemberName supplies that property's name, as when
        /// SetProperty is called from Title's setter.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
