// Stand-in for Xamarin.Forms.Skeleton: the attached properties that mark views as loading placeholders while the page is busy.
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.Skeleton
{
    public enum AnimationTypes
    {
        None,
        Fade,
    }

    public static class Skeleton
    {
        public static readonly BindableProperty IsParentProperty =
            BindableProperty.CreateAttached("IsParent", typeof(bool), typeof(Skeleton), false);

        /// <summary>
        /// No change handler, so IsBusy never fades or hides a view here, unlike
        /// Xamarin.Forms.Skeleton.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.CreateAttached("IsBusy", typeof(bool), typeof(Skeleton), false);

        public static readonly BindableProperty HideProperty =
            BindableProperty.CreateAttached("Hide", typeof(bool), typeof(Skeleton), false);

        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(Skeleton), Color.Default);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.CreateAttached("Animation", typeof(AnimationTypes), typeof(Skeleton), AnimationTypes.None);

        public static bool GetIsParent(BindableObject b) => (bool)b.GetValue(IsParentProperty);

        public static bool GetIsBusy(BindableObject b) => (bool)b.GetValue(IsBusyProperty);

        public static bool GetHide(BindableObject b) => (bool)b.GetValue(HideProperty);

        public static Color GetBackgroundColor(BindableObject b) => (Color)b.GetValue(BackgroundColorProperty);

        public static AnimationTypes GetAnimation(BindableObject b) => (AnimationTypes)b.GetValue(AnimationProperty);
    }

    // {sk:DefaultAnimation Fade} or {sk:DefaultAnimation Source=Fade}.
    [ContentProperty(nameof(Source))]
    public class DefaultAnimationExtension : IMarkupExtension<AnimationTypes>
    {
        public AnimationTypes Source { get; set; }

        public AnimationTypes ProvideValue(System.IServiceProvider serviceProvider) => Source;

        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
