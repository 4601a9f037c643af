// An example host: it does what the accounting program does to start the library, and no
// more. It fills LaunchPadViewModel.Instance from its command line, then runs the auto-detect
// check of start-up or opens LaunchPadMain as the menu does, and shows the landing page when
// LaunchPadMain asked for it. The host's native bridge is the stand-in in
// stubs/LP_FeaturesBridge, built as LP_FeaturesBridge.DLL beside this program.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using QBAppLaunchPad;
using QBAppLaunchPad.ViewModel;
using QBAppLaunchPad.Windows;

namespace HostExample
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 5 || (args[0] != "check" && args[0] != "menu"))
            {
                Console.Error.WriteLine("usage: HostExample check|menu SKU REALM COMPANY LICENSEINFO [NAME|DBID|SYNC|SETUP|BUNDLE ...]");
                return 2;
            }

            Application application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            LaunchPadViewModel viewModel = LaunchPadViewModel.Instance;
            viewModel.SetSKU(int.Parse(args[1]));
            viewModel.Realm = args[2];
            viewModel.CompanyName = args[3];
            viewModel.LicenseInfo = args[4];
            foreach (string appInfo in args.Skip(5))
            {
                viewModel.AddAppInfo(appInfo);
            }

            if (args[0] == "check")
            {
                // Continuing the alert opens LaunchPadMain without waiting for it.
                viewModel.CheckEntitlement(false);
                LaunchPadMain launchPad = application.Windows.OfType<LaunchPadMain>().FirstOrDefault();
                if (launchPad != null)
                {
                    DispatcherFrame frame = new DispatcherFrame();
                    launchPad.Closed += (sender, e) => frame.Continue = false;
                    Dispatcher.PushFrame(frame);
                }
            }
            else
            {
                new LaunchPadMain().ShowDialog();
            }

            // LaunchPadMain keeps the view model's apps only when it asked for the landing page.
            if (LaunchPadViewModel.Instance.LaunchpadApplicationItems.Count > 0)
            {
                new Window { Title = "Apps", Width = 700, Height = 450, Content = new LaunchPadAppsUserControl() }.ShowDialog();
            }
            return 0;
        }
    }
}
