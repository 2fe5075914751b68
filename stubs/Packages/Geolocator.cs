// Stand-in for the Plugin.Geolocator package, which NuGet does not serve here: the phone's
// location switch, off when the setting IXRINOR_GPS is "off".
using System;

namespace Plugin.Geolocator
{
    public class CrossGeolocator
    {
        public static CrossGeolocator Current { get; } = new CrossGeolocator();

        public bool IsGeolocationEnabled => Environment.GetEnvironmentVariable("IXRINOR_GPS") != "off";
    }
}
