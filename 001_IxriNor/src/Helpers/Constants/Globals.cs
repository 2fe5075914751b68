/*
 * App-wide mutable state: session flags, a shared cancellation token source, the API base address,
 * and the device location that EnforcementHelpers.SendEmergency reads when it posts coordinates.
 */
using IxriNor.Models;
using System.Threading;

namespace IxriNor.Helpers.Constants
{
    public class Globals
    {
        public static bool IsSplashVisible { get; set; }
        public static bool IsUserLoggedIn { get; set; }
        public static bool IsRegisterNext { get; set; }
        public static bool IsFirstLogin { get; set; }

        public static CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        public static string ApiBaseUrl = "https://consent-api.example/api/";
        public static LocationLayer location = new LocationLayer();
    }
}
