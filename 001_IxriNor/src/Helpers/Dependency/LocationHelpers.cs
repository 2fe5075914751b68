/*
 * Platform contract for requesting the location, with an event that reports latitude and longitude
 * through ILocationEventArgs.
 */
using System;

namespace IxriNor.Helpers.Dependency
{
    public interface LocationHelpers
    {
        void GetLocation();

        event EventHandler<ILocationEventArgs> locationObtained;
    }

    public interface ILocationEventArgs
    {
        double Latitude { get; set; }

        double Longitude { get; set; }
    }

}
