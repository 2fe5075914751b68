/*
 * Declares a Xamarin.Forms view that carries only a bindable Uri string, which defaults to null.
 */
using Xamarin.Forms;

namespace IxriNor.Helpers.Dependency
{
    public class GifPlayer : View
    {
        /// <summary>
        /// Registering Uri as a BindableProperty lets bindings and styles set it and raises change
        /// notifications.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(GifPlayer),
            defaultValue: default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }
}
