/*
 * Code-behind for a XAML page that forwards the tapped item's bound Program to the page view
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
    public partial class PSelectedSubjectPage : ContentPage
    {
        public PSelectedSubjectPage()
        {
            InitializeComponent();
        }
        public async void SubjectSelected(object sender, System.EventArgs e)
        {
            var viewModel = (BindingContext as PSelectedSubjectViewModel);
            // Each tapped view carries its item as its own BindingContext; a non-Program context
            // becomes null and is still passed on.
            var selectedItem = (sender as View).BindingContext as Program;

            viewModel.SelectedSubjectClicked.Execute(selectedItem);
        }
    }
}
