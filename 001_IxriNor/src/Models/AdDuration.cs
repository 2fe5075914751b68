/*
 * Holds a single duration value as a string, with no parsing.
 */
namespace IxriNor.Models
{
    public class AdDuration
    {
        public string Duration { get; set; }
    }
}
