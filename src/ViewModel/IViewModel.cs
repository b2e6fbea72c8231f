/*
 * A view model contract whose SetState runs an action typed as a view model.
 */
using System;

namespace ViewModel
{
    public interface IViewModel
    {
        void SetState<T>(Action<T> action) where T : class, IViewModel;
    }
}
