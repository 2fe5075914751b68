/*
 * Shows either the change-password or the reset-password child view, depending on the global login
 * flag. It also lets child views switch the loading indicator through a static hook. The
 * constructor stores the instance in a static field, and SetLoadingVisibility reads that field.
 * The hardware back button replaces the root page with the login page.
 */
using Plugin.Geolocator;
using System;
using Xamarin.Forms;
using IxriNor.Helpers.Constants;
using IxriNor.Views.ChildPassword;

namespace IxriNor.Views
{
    public partial class PagePassword : ContentPage
    {
        /// <summary>
        /// Holds the most recently constructed page. SetLoadingVisibility reaches the page only
        /// through this field, so it needs a page to have been built first.
        /// </summary>
        public static PagePassword PagePasswordCS;
        public PagePassword()
        {
            InitializeComponent();

            PagePasswordCS = this;
        }

        protected override void OnAppearing()
        {
            // OnAppearing runs on every appearance; the child view is added on the first one only.
            if (StackPasswordChild.Children.Count > 0)
                return;
            if (Globals.IsUserLoggedIn)
            {
                StackPasswordChild.Children.Add(new ViewChangePassord());
            }
            else
            {
                StackPasswordChild.Children.Add(new ViewResetPassword());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.MainPage = new PageLogin();

            // Returning true marks the back press as handled, so the platform's default back
            // behaviour does not also run after the root page has been swapped.
            return true;
        }

        public static void SetLoadingVisibility(Boolean IsVisible)
        {
            PagePasswordCS.StackLoading.IsVisible = IsVisible;
        }
    }
}
