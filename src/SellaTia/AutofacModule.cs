/*
 * Registers one shared view factory and the main page's INavigation, looked up from the current
 * application on first resolution and then cached.
 */
using Autofac;
using Factory;

namespace SellaTia
{
    public class AutofacModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<ViewFactory>().As<IViewFactory>().SingleInstance();
            builder.Register(context => Xamarin.Forms.Application.Current.MainPage.Navigation)
                .SingleInstance();
        }
    }
}
