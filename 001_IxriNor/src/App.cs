/*
 * Starts the app and launches its first data and location requests. The constructor starts
 * analytics and crash reporting, sets the splash flag in Globals and shows the splash page.
 * OnStart then starts loading user, country and state data, and asks the location helper for a
 * position. Each position it reports is stored in Globals.location, so other code reads the latest
 * fix from there.
 */
using Xamarin.Forms;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Microsoft.Azure.Mobile.Crashes;
using IxriNor.Views;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Database;
using IxriNor.Helpers.Dependency;
using IxriNor.Models;
using IxriNor.Helpers.System;

namespace IxriNor
{
	public class App : Application
	{
		public static double ScreenWidth;
		public static double ScreenHeight;

		public App()
		{
            // The root page of your application


            #region Microsoft Azure
            MobileCenter.Start(typeof(Analytics), typeof(Crashes));
            #endregion

            Globals.IsSplashVisible = true;
			MainPage = new PageSplashScreen();
      
        }

		protected override void OnStart()
		{
           // None of these results are awaited here, so OnStart goes on to the location request
           // while they may still be running.
           AccountHelpers.GetUserData();
            RegisterHelpers.GetCountryAsync();
            RegisterHelpers.GetStateAsync("1");
            // Handle when your app starts

            LocationHelpers objLocationHelpers = DependencyService.Get<LocationHelpers>(DependencyFetchTarget.GlobalInstance);
         
            // The handler is attached before GetLocation is called, so a position reported during
            // that call is still caught. Each report replaces Globals.location with a new
            // LocationLayer rather than changing the old one.
            objLocationHelpers.locationObtained += (senders, el) =>
            {
              

                Globals.location = new LocationLayer()
                {
                    Latitude = el.Latitude,
                    Longitude = el.Longitude

                };
               


            };

            objLocationHelpers.GetLocation();
        }

        protected override void OnSleep()
		{
            // Handle when your app sleeps
        }

		protected override void OnResume()
		{
            // Handle when your app resumes
           
        }
	}
}
