/*
 * Registers the app's services, view models and pages with Autofac. Each service interface maps to
 * one shared implementation, and the registered view models are single instances, so any state
 * held in them survives navigation.
 */
using Autofac;
using Model;
using Service;
using View;
using View.Menu;
using ViewModel;

namespace SellaTia
{
    public class FenbevanModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Registered only by interface, so consumers must request IDealService and the like;
            // the concrete class itself is not resolvable.
            builder.RegisterType<DealService>().As<IDealService>().SingleInstance();
            builder.RegisterType<MenuService>().As<IMenuService>().SingleInstance();
            builder.RegisterType<StoreService>().As<IStoreService>().SingleInstance();
            builder.RegisterType<CategoryService>().As<ICategoryService>().SingleInstance();
            builder.RegisterType<SpecialEventService>().As<ISpecialEventService>().SingleInstance();
            builder.RegisterType<TagService>().As<ITagService>().SingleInstance();
            builder.RegisterType<CoreService>().As<ICoreService>().SingleInstance();
            builder.RegisterType<SearchService>().As<ISearchService>().SingleInstance();
            builder.RegisterType<SponsorDealService>().As<ISponsorDealService>().SingleInstance();
            builder.RegisterType<NewsletterService>().As<INewsletterService>().SingleInstance();

            // Default lifetime: each resolution yields a new DealModel.
            builder.RegisterType<DealModel>();

            // One object of each view model is handed to every page or service that requests it.
            builder.RegisterType<DealViewModel>().SingleInstance();
            builder.RegisterType<DealRiverViewModel>().SingleInstance();
            builder.RegisterType<SearchPageViewModel>().SingleInstance();
            builder.RegisterType<MenuPageViewModel>().SingleInstance();

            // Unlike the other pages, each resolve builds a new DealRiverPage, although its view
            // model stays shared.
            builder.RegisterType<DealRiverPage>();
            builder.RegisterType<SearchPage>().SingleInstance();
            builder.RegisterType<MenuPage>().SingleInstance();
            builder.RegisterType<DealDetailPage>().SingleInstance();
        }
    }
}
