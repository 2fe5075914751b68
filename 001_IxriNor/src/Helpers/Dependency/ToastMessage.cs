/*
 * Platform contract for showing a short text message; the helpers resolve it through
 * DependencyService.
 */
namespace IxriNor.Helpers.Dependency
{
    public interface ToastMessage
    {
        void ShowToastMessage(string message);
    }
}
