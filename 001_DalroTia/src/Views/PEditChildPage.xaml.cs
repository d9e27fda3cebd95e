using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PEditChildPage : ContentPage
    {
        public PEditChildPage()
        {
            // Named elements from the markup stay null until this runs.
            InitializeComponent();
            // The item layouts of the three lists are built in code (PEditChildPage.ItemTemplates.cs).
            AvatarsList.ItemTemplate = CreateImageItemTemplate();
            CursusList.ItemTemplate = CreateCursusItemTemplate();
            SchoolYearsList.ItemTemplate = CreateSchoolYearItemTemplate();
        }
    }
}
