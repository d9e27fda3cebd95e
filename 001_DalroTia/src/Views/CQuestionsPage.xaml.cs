using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CQuestionsPage : ContentPage
    {
        public CQuestionsPage()
        {
            // CQuestionViewModel reads StaticList.QuestionsSession when this page binds it, so the
            // session must be set before the page is created.
            InitializeComponent();
        }
    }
}
