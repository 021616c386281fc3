/*
 * Splash window shown while the application starts: it displays a picture and a progress label,
 * and other processes update that label by sending WM_COPYDATA messages carrying UTF-16 text,
 * which is also written to the log. When first shown it can run an external updater and wait for
 * it, repainting every second so the window stays drawn. The first time the window is hidden, it
 * sends three one-time initialization requests through the framework reference that the program
 * assigns before running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NorveRio;
using CRMIMODULELib;
using LsapiDotnet;

namespace languard
{
    public class Form1 : Form
    {
        const int WM_COPYDATA = 0x004A;
        private System.ComponentModel.IContainer components = null;
        private bool BottomNoteBarHandled = false;

        const int DATA_TYPE_MESSAGE = 1;

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbProgress;

        /// <summary>
        /// Set by the program before the splash is shown; if it is null, the requests sent when the
        /// window is hidden are skipped.
        /// </summary>
        public LandetroAppFramework.IFramework Framework;

        public Form1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbProgress = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::languard.Properties.Resources.Interface_Dialog_LAN2_copy___Copyright_2000_2010_VER_9_5;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lbProgress
            // 
            this.lbProgress.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lbProgress, "lbProgress");
            this.lbProgress.ForeColor = System.Drawing.Color.Gray;
            this.lbProgress.Name = "lbProgress";
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lbProgress);
            this.Controls.Add(this.pictureBox1);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.VisibleChanged += new System.EventHandler(this.Form1_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            UpdatesConfig config = new UpdatesConfigClass();       

            if (0 != config.CheckForUpdatesAtStartup)
            {
                System.Diagnostics.Process proc = new Process();

                proc.StartInfo.FileName = "update.exe";
                proc.StartInfo.Arguments = "/i /n /a";    // check autocheck.
                proc.Start();

                bool exit = false;
                // WaitForExit(1000) returns false after a second while the updater is still
                // running, so the loop keeps refreshing the window instead of blocking painting
                // until the updater exits.
                while (exit == false)
                {
                    exit = proc.WaitForExit(1000);
                    this.Refresh();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_COPYDATA:
                {
                    try
                    {
                        COPYDATASTRUCT copyData = (COPYDATASTRUCT) m.GetLParam(typeof(COPYDATASTRUCT));

                        // cbData counts bytes, so a 10-byte payload decodes into 5 UTF-16
                        // characters.
                        Byte[] strBytes = new Byte[copyData.cbData];

                        Marshal.Copy(copyData.lpData, strBytes, 0, copyData.cbData);
                        string str = System.Text.Encoding.Unicode.GetString(strBytes);

                        lbProgress.Text = str;
                        lbProgress.Refresh();

				        LANDETROLog.LogInfo(lbProgress.Text);
                    }
                    catch(Exception ex)
		            {
                        // Errors while reading the payload are logged, and the message still goes
                        // on to the base handler.
                        LANDETROLog.LogError("Exception when parsing load message: " + ex.Message);
		            }
		            break;
                }
            }

            // Every message, WM_COPYDATA included, also reaches the default handling.
            base.WndProc(ref m);
        }//End - void WndProc(ref System.Windows.Forms.Message m)

        private void Form1_Load(object sender, EventArgs e)
        {
            this.ShowInTaskbar = true;
            LoadStringsLsapi mainAppStrings = new LoadStringsLsapi();
            mainAppStrings.Initialize("MainApp");
            this.lbProgress.Text = mainAppStrings.LoadStringFromLSAPI("IDS_LoadInitializing");
        }

        private void Form1_VisibleChanged(object sender, EventArgs e)
        {
            if (
                false == this.Visible
                && false == BottomNoteBarHandled
                )
            {
                // Set before the requests are sent so that later visibility changes never repeat
                // them, even if a request throws.
                BottomNoteBarHandled = true;

                try
                {
                    if (null != Framework)
                    {
                        Framework.SendRequest("framework", "idStatusStatistics", "initialize", false, true);
			            Framework.SendRequest("framework", "idScanProfiles", "initialize", false, true);
			            Framework.SendRequest("framework", "idOperationsUpdates", "ShowUpdatesBar", false, true);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
