/*
 * Code-behind for a Xamarin.Forms page: its button handler opens PMainChallengePage, and its
 * collection view handler clears each selection as soon as it is made.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PProgramPage : ContentPage
    {

        public PProgramPage()
        {
            InitializeComponent();
        }


        public async void BProgram(object sender, EventArgs e)
        {
            await App.NavigateToPageWithLoading(new PMainChallengePage());
        }

        private async void collectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var collectionView = sender as CollectionView;

            // Clearing the selection fires SelectionChanged again; this null check makes that
            // second call do nothing.
            if (collectionView.SelectedItem != null)
                collectionView.SelectedItem = null;
        }
    }
}
