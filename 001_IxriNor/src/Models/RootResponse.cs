/*
 * Wraps an integer status and a message around an untyped data payload.
 */
namespace IxriNor.Models
{
    public class RootResponse
	{
		public int Status { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
