/*
 * Template for start-up: Run builds the container, resolves the view factory for RegisterViews,
 * then passes the built container to ConfigureApplication, so both hooks see a finished container.
 */
using Autofac;
using Factory;

namespace SellaTia
{
    public abstract class AutofacBootstrapper
    {
        protected abstract void RegisterViews(IViewFactory viewFactory);

        protected abstract void ConfigureApplication(IContainer container);

        public void Run()
        {
            var builder = new ContainerBuilder();
            ConfigureContainer(builder);
            var container = builder.Build();

            // Resolve ViewFactory
            var viewFactory = container.Resolve<IViewFactory>();

            RegisterViews(viewFactory);

            ConfigureApplication(container);
        }

        protected virtual void ConfigureContainer(ContainerBuilder builder)
        {
            // This module registers IViewFactory, so an override that skips this base call makes
            // Run's resolve throw.
            builder.RegisterModule(new AutofacModule());
        }
    }
}
