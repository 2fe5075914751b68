namespace IxriNor.Models
{
    /// <summary>
    /// One advertisement: the absolute image URL and the link it opens.
    /// </summary>
    public class Advertisement
    {
        public string ImageUrl { get; set; }
        public string Link { get; set; }
    }
}
