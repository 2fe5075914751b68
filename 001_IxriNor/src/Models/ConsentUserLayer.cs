namespace IxriNor.Models
{
    /// <summary>
    /// Profile of a partner whose credentials were verified for a consent.
    /// </summary>
    public class ConsentUserLayer
    {
        public string FullName { get; set; }
    }
}
