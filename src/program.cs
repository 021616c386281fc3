/*
 * Entry point that configures and runs the framework application. It starts logging and sets the
 * UI culture from a branding language id. When the user has administrative rights, it sets window
 * sizes, icon, splash screen, resource manager and initializer before calling Run. Known start-up
 * failures are logged, and when another instance is running, a message box is shown only if no
 * window with the product's title is found. The process exit code is always 0.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LandetroAppFramework;
using LandetroAppFramework.Exceptions;
using LsapiDotnet;
using CRMIMODULELib;
using NorveRio;

namespace languard
{
    /// <summary>
    /// The constructor subscribes to the static UserPreferenceChanged event so that color scheme
    /// changes are broadcast to the framework.
    /// </summary>
    class Program : FormApplication<ProductInformation>
    {
        //Default Constructor
        public Program()
        {
            //Initialize Event to monitor Configuration changes            
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
        }

        [System.Runtime.InteropServices.DllImport("dproxy.dll")] static extern void FreeResources();

        [System.Runtime.InteropServices.DllImport("dproxy.dll")] static extern void InitializeDproxy();

        private void OnUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            if (Microsoft.Win32.UserPreferenceCategory.Color == e.Category)
                base.Framework.BroadcastRequest("Program", "SystemColorChanged");
        }

        // dll functions.
        [DllImport("User32")]
        public static extern IntPtr FindWindow(string className, string windowName);

        [STAThread]
        static int Main(string[] args)
        {
            // Arguments are joined with spaces, so quoting that kept a single argument together is
            // not preserved.
            return Start(string.Join(" ", args));
        }

        static int Start(string strParams)
        {
            // Windows Forms and COM components need a single-threaded apartment; the thread is
            // switched only if it is not already STA.
            if (System.Threading.ApartmentState.STA != System.Threading.Thread.CurrentThread.GetApartmentState())
                System.Threading.Thread.CurrentThread.ApartmentState = System.Threading.ApartmentState.STA;
            LANDETROLog.InitializeLogging("languardframework", "framework");
            LANDETROLog.LogInfo("Application is starting...");           

            try
            {
                string strLangId = LsapiDotnet.BrandingLsapi.LoadBrandingString(26);
                int nLangId = 1033;

                // With branding string "1036" the culture becomes LCID 1036; a null string keeps
                // 1033, and a non-numeric string throws into the catch below, leaving the culture
                // unchanged.
                if (null != strLangId)
                {
                    nLangId = Convert.ToInt16(strLangId);
                }

                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(nLangId);
            }
            catch (Exception)
            {
                LANDETROLog.LogError("Application failed read or convert 'LanguageID' propery from CrmiIni file.");
            }           

            Program app = null;                       

            try
            {
                app = new Program();
                if (app.HasAdminPrivileges)
                {
                    app.MainFormSize = new System.Drawing.Size(1024, 768);
                    app.MinMainFormSize = new System.Drawing.Size(800, 600);
                    app.MainFormIcon = languard.Properties.Resources.languardexe;

                    // The splash gets the framework reference before Run so it can send its
                    // initialization requests when it is hidden.
                    Form1 splashScreen = new Form1();

                    splashScreen.Framework = app.Framework;
                    app.SplashScreen = splashScreen;

                    app.CheckForNewerBuilds = false;
                    app.ResourceManager = new System.Resources.ResourceManager("languard.Properties.Resources", typeof(Program).Assembly);

                    // initializer
                    Initializer initializer = new Initializer();
                    // The initializer needs the app to reach MainForm during RunInitialization.
                    initializer.App = app;
                    app.ApplicationInitializer = initializer;

                    // start up the application
                    app.Run();
                }
                else
                {
                    LANDETROLog.LogError("The user didn't had administrative rights.");
                }

                // Reached after Run returns or when rights are missing; exceptions skip it.
                FreeResources();
            }
            catch (FailedToInitializeException)
            {
                // app can be null here only if the Program constructor threw.
                if (null != app) app.HideSplashScreen();
                LANDETROLog.LogError("Application failed to initialize.");
            }
            catch (InstanceAlreadyRunningException)
            {
                LANDETROLog.LogError("Another instance running.");                

                // A window titled with the product name (branding string 4) means the other
                // instance is visible, so no message box is shown.
                IntPtr hwnd = FindWindow(null, LsapiDotnet.BrandingLsapi.LoadBrandingString(4)); // display a warning

                if (System.IntPtr.Zero == hwnd)
                {
                    LANDETROLog.LogInfo("Displaying warning.");
                    
                    LsapiDotnet.LoadStringsLsapi mainAppStrings = new LsapiDotnet.LoadStringsLsapi();
                    mainAppStrings.Initialize("MainApp");
                    MessageBox.Show(mainAppStrings.FormatLSAPI("IDS_MsgAnotherInstanceRunning", new string[] { LsapiDotnet.BrandingLsapi.LoadBrandingString(4) }), LsapiDotnet.BrandingLsapi.LoadBrandingString(4), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exception)
            {
                LANDETROLog.LogError(exception.Message);
            }

            LANDETROLog.LogInfo("Application closed.");

            return 0;
        }
    }
}
