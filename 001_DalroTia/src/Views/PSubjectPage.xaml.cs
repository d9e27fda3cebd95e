/*
 * Code-behind for a subject page that hands the Program behind a tapped view to the page view
 * model's SelectedSubjectClicked command.
 */
using DalroTia.Models;
using DalroTia.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSubjectPage : ContentPage
    {
        public PSubjectPage()
        {
            InitializeComponent();
        }

        public async void SubjectSelected(object sender, EventArgs e)
        {
            PSubjectViewModel ViewModel = this.BindingContext as PSubjectViewModel;
            // The tapped view's own BindingContext holds its list item, which is passed on as the
            // command parameter.
            Program SelectedItem = (sender as View).BindingContext as Program;
            ViewModel.SelectedSubjectClicked.Execute(SelectedItem);
        }
    }
}
