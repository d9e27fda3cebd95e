/*
 * Code-behind for a content view whose XAML is compiled at build time and which only loads its
 * markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views {
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Installation2View : ContentView {
        
        public Installation2View() {
            this.InitializeComponent();
        }
    }
}
