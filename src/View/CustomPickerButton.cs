/*
 * Button subclass that adds nothing; its constructor only runs Button's.
 */
using Xamarin.Forms;

namespace View
{
    public class CustomPickerButton : Button
    {
        public CustomPickerButton()
        {
        }
    }
}
