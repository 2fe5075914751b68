/*
 * A carousel splash screen that removes its first child page on each page change while the device
 * is online. When the device is offline, it shows a toast asking for an internet connection
 * instead. It also shows a toast whenever location is turned off. OnAppearing only re-attaches the
 * page-change handler.
 */
using Plugin.Connectivity;
using Plugin.Geolocator;
using System;
using Xamarin.Forms;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;
using IxriNor.Views.ChildSplashScreen;

namespace IxriNor.Views
{
    public partial class PageSplashScreen : CarouselPage
    {
        long doublePressInterval_ms = 300;
        DateTime lastPressTime = DateTime.Now;

        public PageSplashScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is attached on every appearance, once: an earlier attachment is removed
        /// first.
        /// </summary>
        protected async override void OnAppearing()
        {
            this.CurrentPageChanged -= PageSplashScreen_CurrentPageChanged;
            this.CurrentPageChanged += PageSplashScreen_CurrentPageChanged;
        }

        private void PageSplashScreen_CurrentPageChanged(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                if (Children.Count > 0)
                {
                    // Each online page change removes the child at index 0, so the carousel loses
                    // one page per change. An empty carousel is left as it is.
                    Children.RemoveAt(0);
                }
            }
            else
            {
                // While offline, no child is removed, so the carousel keeps its pages until a
                // change happens with a connection.
                DependencyService.Get<ToastMessage>().ShowToastMessage("Please turn on the internet connection.");
            }

            // This check runs regardless of connectivity, so both toasts can appear on a single
            // page change.
            if (!CrossGeolocator.Current.IsGeolocationEnabled)
            {
                DependencyService.Get<ToastMessage>().ShowToastMessage("Please turn on location.");
            }
        }
    }
}
