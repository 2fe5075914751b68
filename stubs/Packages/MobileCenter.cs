// Stand-in for the Microsoft.Azure.Mobile packages (with .Analytics and .Crashes), which NuGet
// does not serve here. The analytics service is not rebuilt: Start notes the services it was
// asked to start and sends nothing.
using System;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.Azure.Mobile
{
    public static class MobileCenter
    {
        public static void Start(params Type[] services)
        {
            Trace.WriteLine("MobileCenter started: " + string.Join(", ", services.Select(s => s.Name)));
        }
    }
}

namespace Microsoft.Azure.Mobile.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.Azure.Mobile.Crashes
{
    public class Crashes
    {
    }
}
