/*
 * Button that acts as a checkbox: each click flips IsChecked, and every set through IsChecked
 * stores the value in the bindable property and swaps the button image to the matching icon.
 */
using Xamarin.Forms;

namespace View
{
    public class CheckboxButton : Button
    {
        public static BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(CheckboxButton), false, BindingMode.TwoWay);

        public CheckboxButton(bool defaultState)
        {
            // Goes through the public setter so the icon is set at once, even for the false
            // default.
            IsChecked = defaultState;
            Clicked += (sender, e) =>
            {
                IsChecked = !IsChecked;
            };
        }

        public bool IsChecked
        { 
            get { return _IsChecked; }
            set { _IsChecked = value; UpdateImage(); }
        }

        private bool _IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        private void UpdateImage()
        {
            Image = _IsChecked ? (FileImageSource)"icon_checkbox_checked" : (FileImageSource)"icon_checkbox_unchecked";
        }
    }
}
