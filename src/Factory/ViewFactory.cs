/*
 * Maps each view-model type to a page type and builds pages from an Autofac container. Register
 * must run for a view-model type before any Resolve for it. Resolve then gets the page from the
 * container, along with the view model unless one is passed in, optionally applies a state action,
 * and sets the view model as the page's BindingContext.
 */
namespace Factory
{
    using System;
    using System.Collections.Generic;

    using Autofac;

    using ViewModel;

    using Xamarin.Forms;

    public class ViewFactory : IViewFactory
    {
        private readonly IComponentContext _componentContext;

        /// <summary>
        /// Keyed by view-model type. Registering the same view model again replaces its page type,
        /// and resolving one that was never registered throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Type, Type> _map = new Dictionary<Type, Type>();

        public ViewFactory(IComponentContext componentContext)
        {
            this._componentContext = componentContext;
        }

        public void Register<TViewModel, TView>()
            where TViewModel : class, IViewModel
            where TView : Page
        {
            this._map[typeof(TViewModel)] = typeof(TView);
        }

        public Page Resolve<TViewModel>(Action<TViewModel> setStateAction = null)
            where TViewModel : class, IViewModel
        {
            TViewModel viewModel;
            return this.Resolve(out viewModel, setStateAction);
        }

        public Page Resolve<TViewModel>(out TViewModel viewModel, Action<TViewModel> setStateAction = null)
            where TViewModel : class, IViewModel
        {
            viewModel = this._componentContext.Resolve<TViewModel>();
            var page = this._componentContext.Resolve(this._map[typeof(TViewModel)]) as Page;
            // The state action runs before the view model becomes the page's BindingContext.
            if (setStateAction != null)
            {
                viewModel.SetState(setStateAction);
            }

            page.BindingContext = viewModel;
            return page;
        }

        public Page Resolve<TViewModel>(TViewModel viewModel)
            where TViewModel : class, IViewModel
        {
            var page = this._componentContext.Resolve(this._map[typeof(TViewModel)]) as Page;
            page.BindingContext = viewModel;
            return page;
        }
    }
}
