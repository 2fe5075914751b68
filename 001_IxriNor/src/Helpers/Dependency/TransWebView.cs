/*
 * Defines a WebView subclass that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace IxriNor.Helpers.Dependency
{
    class TransWebView : WebView
    {
        public TransWebView()
        {
        }
    }
}
