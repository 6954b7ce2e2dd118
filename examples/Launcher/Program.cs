// The host's part: points the app at the news API on this machine, then starts the Device
// (stubs/Android) with the app's assembly, which opens the app's MainLauncher activity.
using System;

namespace Launcher
{
    public static class Program
    {
        public static int Main()
        {
            Quadevel.PR_Config.bLocalHost = true;
            return Android.Host.Device.RunConsole(typeof(Quadevel.PR_Config).Assembly, Console.In, Console.Out);
        }
    }
}
