/*
 * Sets up the app's container and first screen: it adds the app module after the base one, maps
 * three view models to their pages, then builds the home and menu pages and installs them as the
 * application's main page.
 */
using Autofac;
using Configuration;
using Factory;
using View;
using View.Menu;
using ViewModel;
using Xamarin.Forms;

namespace SellaTia
{
    public class FenbevanBootstrapper : AutofacBootstrapper
    {
        /// <summary>
        /// The application whose MainPage is assigned at the end of start-up.
        /// </summary>
        readonly App _application;

        public FenbevanBootstrapper(App application)
        {
            _application = application;
        }

        protected override void ConfigureContainer(ContainerBuilder builder)
        {
            base.ConfigureContainer(builder);

            builder.RegisterModule(new FenbevanModule());
        }

        protected override void RegisterViews(IViewFactory viewFactory)
        {
            viewFactory.Register<DealRiverViewModel, DealRiverPage>();

            viewFactory.Register<SearchPageViewModel, SearchPage>();

            viewFactory.Register<MenuPageViewModel, MenuPage>();
        }

        protected override void ConfigureApplication(IContainer container)
        {
            var viewFactory = container.Resolve<IViewFactory>();

            // Resolved before MainPage is set, so nothing created here may ask for INavigation
            // yet, or the Navigation registration in AutofacModule gets no page.
            var initialPage = viewFactory.Resolve<DealRiverViewModel>();

            var menuPage = viewFactory.Resolve<MenuPageViewModel>();
            initialPage.Title = "Home";

            // Exposes the factory through a static field to code that reads it from AppSettings.
            AppSettings.viewFactory = viewFactory;

            var mainPage = new MainMenuPage(initialPage, menuPage);

            // Only after this assignment can the INavigation registration resolve.
            _application.MainPage = mainPage;
        }
    }
}
