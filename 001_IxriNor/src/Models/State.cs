/*
 * Pairs a state id with its name, both kept as strings.
 */
namespace IxriNor.Models
{
    public class State
	{
		public string StateId { get; set; }
        public string StateName { get; set; }
    }
}
