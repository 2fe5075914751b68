/*
 * Pairs a country id with its name, both kept as strings.
 */
namespace IxriNor.Models
{
    public class Country
	{
		public string CountryId { get; set; }
        public string CountryName { get; set; }
    }
}
