/*
 * Page2 is a content page that loads its compiled XAML layout and offers a handler that navigates
 * to Page1.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page2 : ContentPage
    {
        public Page2()
        {
            InitializeComponent();
        }

        void functionone(System.Object sender, System.EventArgs e)
        {
            // Each call creates a new Page1 and pushes it onto this page's navigation stack.
            Navigation.PushAsync(new Page1());
        }

    }
}
