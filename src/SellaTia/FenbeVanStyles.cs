/*
 * Fills the given resource dictionary with keyed styles for deal labels and the deal list. The
 * label styles differ only in font size and text colour, and the list style hides row separators.
 */
using Xamarin.Forms;

namespace SellaTia
{
    public static class FenbeVanStyles
    {
        /// <summary>
        /// Adding a key that is already present throws, so this must run once per dictionary; App
        /// calls it on a freshly created one.
        /// </summary>
        public static void SetStyles(ResourceDictionary Resources)
        {
            Color OldPriceColor = Color.FromHex("#CCCCCC");
            Color SecondaryTextColor = Color.FromHex("#999999");
            Color PostDateColor = Color.FromHex("#666666");
            Color FinalPriceColor = Color.FromHex("#2eba37");

            // DEAL TITLE
            Style dealTitleStyle = new Style(typeof(Label)) {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty, Value = 16}
                }
            };
            // Keyed styles are explicit, so each one applies only where this key is referenced.
            Resources.Add("dealTitle", dealTitleStyle);

            // DEAL LISTPRICE
            Style dealListPriceStyle = new Style(typeof(Label)) {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty, Value = 12},
                    new Setter { Property = Label.TextColorProperty, Value = SecondaryTextColor}
                }
            };
            // Smaller size and secondary grey make the list price less prominent than the final
            // price.
            Resources.Add("dealListPrice", dealListPriceStyle);

            // DEAL FINALPRICE
            Style dealFinalPriceStyle = new Style(typeof(Label)) {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty, Value = 16},
                    new Setter { Property = Label.TextColorProperty, Value = FinalPriceColor}
                }
            };
            // Same size as the title, but in its own colour.
            Resources.Add("dealFinalPrice", dealFinalPriceStyle);

            // DEAL POSTDATE
            Style dealPostDateStyle = new Style(typeof(Label)) {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty, Value = 12},
                    new Setter { Property = Label.TextColorProperty, Value = PostDateColor}
                }
            };
            Resources.Add("dealPostDate", dealPostDateStyle);

            // DEAL LIST
            Style dealListStyle = new Style(typeof(ListView)) {
                Setters = {
                    new Setter { Property = ListView.SeparatorColorProperty, Value = Color.Transparent},
                }
            };
            // Targets ListView, so it only fits list views; the transparent colour hides the lines
            // between rows.
            Resources.Add("dealListStyle", dealListStyle);
        }
    }
}
