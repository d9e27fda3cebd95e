/*
 * Snaps this page's slider to the nearest multiple of a step size whenever its value changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalroTia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PRatePage : ContentPage
	{
		double StepValue = 1;
		public PRatePage()
		{
			InitializeComponent();
		}

        void Slider_ValueChanged(System.Object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {
            // With a step of 1, 3.6 becomes 4; Math.Round sends halves to even, so 2.5 becomes 2.
            var newStep = System.Math.Round(e.NewValue / StepValue);
            mySlider.Value = newStep * StepValue;
        }
    }
}
