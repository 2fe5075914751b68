/*
 * Pairs a city id with its name, both kept as strings.
 */
namespace IxriNor.Models
{
    public class City
	{
		public string CityId { get; set; }
        public string CityName { get; set; }
    }
}
