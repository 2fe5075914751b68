// Stand-in for the Rg.Plugins.Popup package, which NuGet does not serve here: a popup page is
// pushed and popped as a modal page of the application's main page.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, Pages.PopupPage page)
        {
            return navigation.PushModalAsync(page);
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static Task PopAsync(bool animate)
        {
            return Application.Current.MainPage.Navigation.PopModalAsync(animate);
        }
    }
}
