/*
 * Holds a point as double longitude and latitude, with no range checks.
 */
namespace IxriNor.Models
{
    public class LocationLayer
    {
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }
}
