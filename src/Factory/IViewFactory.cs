/*
 * Contract for building pages from view model types: Register takes a view model type and a Page
 * type, and each Resolve overload returns a Page, given an optional setStateAction, an out view
 * model, or an existing view model.
 */
namespace Factory
{
    using System;

    using ViewModel;

    using Xamarin.Forms;

    public interface IViewFactory
    {
        void Register<TViewModel, TView>()
            where TViewModel : class, IViewModel
            where TView : Page;

        Page Resolve<TViewModel>(Action<TViewModel> setStateAction = null)
            where TViewModel : class, IViewModel;

        Page Resolve<TViewModel>(out TViewModel viewModel, Action<TViewModel> setStateAction = null)
            where TViewModel : class, IViewModel;

        Page Resolve<TViewModel>(TViewModel viewModel)
            where TViewModel : class, IViewModel;
    }
}
