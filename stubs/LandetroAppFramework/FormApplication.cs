// Stand-in for the maker's application framework (LandetroAppFramework): a plain host for the
// main window, the splash screen and the main menu. The modules that requests address are not
// in this repository: each request is written as one line to standard output.
using System;
using System.Drawing;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using LandetroAppFramework.Exceptions;

namespace LandetroAppFramework
{
    public class FormApplication<T> : IFramework where T : IProductInformation, new()
    {
        public Form MainForm { get; private set; }
        public Size MainFormSize { get; set; }
        public Size MinMainFormSize { get; set; }
        public Icon MainFormIcon { get; set; }
        public Form SplashScreen { get; set; }
        public bool CheckForNewerBuilds { get; set; }
        public System.Resources.ResourceManager ResourceManager { get; set; }
        public IAppInitializer ApplicationInitializer { get; set; }

        public IFramework Framework
        {
            get
            {
                return this;
            }
        }

        public bool HasAdminPrivileges
        {
            get
            {
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public void Run()
        {
            // A lock on a file in the temp folder marks the running instance: Mono's named mutexes don't reach other processes.
            string lockPath = Path.Combine(Path.GetTempPath(), typeof(T).Assembly.GetName().Name + ".lock");

            using (FileStream instanceLock = new FileStream(lockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    instanceLock.Lock(0, 1);
                }
                catch (IOException)
                {
                    throw new InstanceAlreadyRunningException();
                }

                if (null != SplashScreen)
                {
                    SplashScreen.Show();
                    Application.DoEvents();
                }

                MainForm = new Form();
                MainForm.Size = MainFormSize;
                MainForm.MinimumSize = MinMainFormSize;
                MainForm.Icon = MainFormIcon;
                MainForm.MainMenuStrip = new MenuStrip();
                MainForm.Controls.Add(MainForm.MainMenuStrip);
                RefreshMainFormTitle();

                bool initialized;
                try
                {
                    initialized = ApplicationInitializer.RunInitialization(this);
                }
                catch (Exception exception)
                {
                    throw new FailedToInitializeException(exception);
                }

                if (!initialized)
                {
                    throw new FailedToInitializeException(null);
                }

                HideSplashScreen();
                Application.Run(MainForm);
            }
        }//End - void Run()

        public void HideSplashScreen()
        {
            if (null != SplashScreen)
            {
                SplashScreen.Hide();
            }
        }

        public void RefreshMainFormTitle()
        {
            MainForm.Text = new T().ShortName;
        }

        public void SetMenuItemState(string name, bool enabled, bool visible)
        {
            ToolStripItem item = MainForm.MainMenuStrip.Items[name];

            if (null == item)
            {
                item = MainForm.MainMenuStrip.Items.Add(name);
                item.Name = name;
            }

            item.Enabled = enabled;
            item.Visible = visible;
        }

        public void BroadcastRequest(string from, string request)
        {
            Console.WriteLine("BroadcastRequest from={0} request={1}", from, request);
        }

        public void SendRequest(string from, string to, string description, bool synchronous, bool activate)
        {
            Console.WriteLine("SendRequest from={0} to={1} description={2} synchronous={3} activate={4}", from, to, description, synchronous, activate);
        }

        public void SendRequest(string from, string to, string description, bool synchronous, bool activate, string content)
        {
            Console.WriteLine("SendRequest from={0} to={1} description={2} synchronous={3} activate={4} content={5}", from, to, description, synchronous, activate, content);
        }
    }//End - class FormApplication<T>
}
