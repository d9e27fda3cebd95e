/*
 * Code-behind for a compiled XAML content view whose button click opens a detail view through the
 * app's loading navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CGalaxyView : ContentView
    {
        public CGalaxyView()
        {
            InitializeComponent();
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            // A new detail view instance is created on every click.
            await App.NavigateToPageWithLoading(new CGalaxyDetailView());
        }
    }
}
