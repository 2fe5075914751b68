/*
 * Pairs a university id with its name, both kept as strings.
 */
namespace IxriNor.Models
{
    public class University
	{
		public string UniversityId { get; set; }
        public string UniversityName { get; set; }
    }
}
