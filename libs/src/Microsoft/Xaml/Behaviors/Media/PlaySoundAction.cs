// Stand-in for the WPF behaviors library (Microsoft.Xaml.Behaviors.Wpf), which NuGet does not serve here: only the
// type that the preloader makes, to load the library.
namespace Microsoft.Xaml.Behaviors.Media
{
    public class PlaySoundAction
    {
    }
}
