/*
 * Hex colour strings in #RRGGBB form, shared as public static fields.
 */
namespace IxriNor.Helpers.Constants
{
    public class Colors
    {
        public static string White = "#FFFFFF";
        public static string DarkBlue = "#22093e";
        public static string LightPink = "#fedcff";
        public static string LightBlue = "#5c4985";
    }
}
