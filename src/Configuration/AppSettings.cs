using Factory;
using Model;
using View.Menu;

namespace Configuration
{
    /// <summary>
    /// Objects shared by code that the container does not build.
    /// </summary>
    public static class AppSettings
    {
        public static IViewFactory viewFactory;
        public static DealDto deal;
        public static MainMenuPage mainMenuPage;
        public static MenuPage menuPage;
    }
}
