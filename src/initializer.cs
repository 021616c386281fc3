/*
 * Runs once at framework start-up to prepare the main application. It initializes the native
 * proxy, hooks the main form's closing, sets menu states from the lite licensing flag and,
 * depending on the value returned by the warnings dialog, asks for a license refresh and opens the
 * maintenance view. On closing, the stored password is rewritten unless the options say
 * credentials are saved.
 */
using System;
using LandetroAppFramework;
using LsapiDotnet;
using System.Runtime.InteropServices;
using NorveRio;
using CRMIMODULELib;

namespace languard
{
    class Initializer : IAppInitializer
    {
        private const string GUID_KEY = "7C5B7940-3BC4-4888-A8E4-F948A163BD20";

		/// <summary>
		/// Must be assigned before RunInitialization, which reads App.MainForm.
		/// </summary>
		public Program App;

        [DllImport("warndlg.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr ShowWarnings();

        [DllImport("dproxy.dll")] static extern void InitializeDproxy();

        #region IAppInitializer Members

        public bool RunInitialization(IFramework framework)
        {
            InitializeDproxy();
            if (null != App.MainForm)
            {
                App.MainForm.FormClosing += new System.Windows.Forms.FormClosingEventHandler(MainForm_FormClosing);
            }
            
            framework.SetMenuItemState("menuSaveScan", false, true);

            // The returned pointer is used only as a number: any non-zero value triggers the
            // license refresh below, and exactly 1 also opens the maintenance view.
            IntPtr isLaunchedAsHelpOrBootup = ShowWarnings();

            framework.RefreshMainFormTitle();

	        // initial menu actions
            bool lite = false;
            // The five menu items below get !lite for both state arguments; the licensing call's
            // return value is ignored, so lite keeps its false default if the call leaves it
            // unchanged.
            Licensing.IsLiteFlagOn(ref lite);

            framework.SetMenuItemState("menuPatchManagement", !lite, !lite);
            framework.SetMenuItemState("menuApplicationManagement", !lite, !lite);
            framework.SetMenuItemState("menuRemoteDesktopConnections", !lite, !lite);
            framework.SetMenuItemState("menuAutouninstallValidation", !lite, !lite);
            framework.SetMenuItemState("menuAutoremediationPatches", !lite, !lite);

            string content = "";

            if (IntPtr.Zero != isLaunchedAsHelpOrBootup)
            {
                content = "<module><call module=\"LNSSLicense\" method=\"Refresh\"/></module>";
                framework.SendRequest("framework", "LNSSLicense", "from initializer", false, false, content);
            }

            if (1 == isLaunchedAsHelpOrBootup.ToInt32())
            {
                content = "<module><call module=\"MaintenanceUI\"/><action id=\"2\"/></module>";
                framework.SendRequest("framework", "MaintenanceUI", "from initializer", true, true, content);
            }

            // no forms are being displayed right now, just perform the initialization and exit.
            return true;
        }//End - bool RunInitialization(IFramework framework)

        private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            LANDETROLog.LogInfo(">>");

            string save = null;
            string password = null;

            // Both options are read from a snapshot connection that is closed at the end; a
            // SaveCredentials value other than "1", including null, leads to rewriting the
            // password storage entry.
            OptionConfig options = new OptionConfigClass();
            options.ConnectToSnapshot("");
            options.GetString("Password", out password);
            options.GetString("SaveCredentials", out save);

            if ("1" != save)
            {
                PasswordStorageConfig psc = new PasswordStorageConfigClass();
                // The same constant key is used to connect and to save, so the modified entry is
                // written back to where it was read.
                psc.Connect(GUID_KEY);
                psc.LogonType = 0;
                psc.Modify(password, "");
                psc.SaveUpdates(GUID_KEY);
            }

            options.DisconnectSnapshot();

            LANDETROLog.LogInfo("<<");
        }//End - void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)

        private bool NeedShowAttendantNotRunningBar()
        {
            string service = "";
            service = BrandingLsapi.LoadBrandingString(20);

            System.ServiceProcess.ServiceController nse = new System.ServiceProcess.ServiceController( service );
            // Returns true only when the service named by branding string 20 is stopped or paused;
            // any other status, including pending states, returns false.
            if
            (
                    (nse.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
                &&  (nse.Status != System.ServiceProcess.ServiceControllerStatus.Paused)
            )
            return false;

            return true;
        }//End - bool NeedShowAttendantNotRunningBar()

        #endregion

    }//End - class Initializer : IAppInitializer
}
