using System;
using System.IO;
using System.Threading;
using Android.Host;
using Quadevel;
using QuadevelServer;
using RestSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quadevel.Tests
{
    /// <summary>
    /// Starts the news API replacement once on 8080, points HOME at a fresh folder and the app at
    /// this machine; every test gets the seed anew and a first-run profile.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        static NewsServer server;
        static readonly object gate = new object();
        protected Device device;

        protected AppTest()
        {
            lock (gate)
            {
                if (server == null)
                {
                    var home = Path.Combine(Path.GetTempPath(), "quadevel-tests-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(home);
                    Environment.SetEnvironmentVariable("HOME", home);
                    PR_Config.bLocalHost = true;
                    server = NewsServer.Start();
                }
            }
            server.Reload();
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            Utilities.InitialiseTelephonyService(new Android.App.Activity());
            Advexp.Settings<PR_Profile>.LoadSettings();
            PR_Profile.Reset();
            GlobalVariables.User = PR_User.User;
        }

        public void Dispose()
        {
            device?.Stop();
        }

        /// <summary>Starts the app on a new Device, as the launcher does.</summary>
        protected string Launch()
        {
            device = Device.Start(typeof(PR_Config).Assembly);
            return device.Do("show");
        }

        /// <summary>Signs in on the Device with the first seed account and waits for Home.</summary>
        protected string SignIn()
        {
            Launch();
            device.Do("type txtEmail aung@example.com");
            device.Do("type txtPassword password1");
            device.Do("tap btnSignIn");
            return device.WaitFor(s => s.Contains("Activity_Main") && s.Contains("row 0"));
        }

        /// <summary>Runs one data-layer call and waits for the response its callback gets.</summary>
        protected static IRestResponse Call(Action<Func<IRestResponse, int>> start)
        {
            IRestResponse result = null;
            var done = new ManualResetEventSlim();
            start(r => { result = r; done.Set(); return 0; });
            Assert.True(done.Wait(15000), "no answer");
            return result;
        }

        /// <summary>Signs the first seed account in through the data layer.</summary>
        protected static void Authenticate(string email = "aung@example.com", string password = "password1")
        {
            var r = Call(cb => PR_User.Authenticate(email, password, cb));
            Assert.Equal(200, (int)r.StatusCode);
        }
    }
}
