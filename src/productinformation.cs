using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using LsapiDotnet;
using NorveRio;
using CRMIMODULELib;

namespace languard
{
    class ProductInformation : LandetroAppFramework.IProductInformation
    {
        [DllImport("dproxy.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr GetMainFormTitle();

        string LandetroAppFramework.IProductInformation.DataPath
        {
            get
            {
                string dataPath = "";

                dataPath = Process.GetCurrentProcess().MainModule.FileName;
                // Replace removes every occurrence of the module name and keeps the trailing
                // backslash: "C:\App\languard.exe" becomes "C:\App\", then "C:\App\Data\General".
                dataPath = dataPath.Replace(Process.GetCurrentProcess().MainModule.ModuleName, "");
                dataPath = dataPath + "Data\\General";

                return dataPath;
            }
        }

        string LandetroAppFramework.IProductInformation.ShortName
        {
            get
            {
                string shortName = "";
                bool lite = false;

                shortName = BrandingLsapi.LoadBrandingString(4);

                // If the flag cannot be read, the plain name is kept; otherwise a suffix chosen by
                // the lite flag is appended after " - ".
                if (Licensing.IsLiteFlagOn(ref lite))
                {
                    if (lite)
                    {
                        shortName = BrandingLsapi.LoadBrandingString(4) + " - " + BrandingLsapi.LoadBrandingString(29);
                    }
                    else
                    {
                        shortName = BrandingLsapi.LoadBrandingString(4) + " - " + BrandingLsapi.LoadBrandingString(30);
                    }
                }

                return shortName;
            }
        }

        public string AutocheckId // ID used in Autocheck (license registered externally) and also as database ID. Needed to identify the application.
        {
            get
            {
                return "lnss8.0";
            }
        }

        /// <summary>
        /// A single int in yyyymmdd order, so later builds compare greater.
        /// </summary>
        public int BuildNumber // Build Id in format yyyymmdd YEAR MONTH DAY {NO more parts are allowed}
        {
            get
            {
                return 20070801;
            }
        }

        public string DownloadLocation // Download Location. Not a html document but a list of files.
        {
            get
            {
                return "www.landetro.example";
            }
        }

        public string HomePath // Path to exe file main folder.
        {
            get
            {
                string installationPath = "";

                installationPath = Process.GetCurrentProcess().MainModule.FileName;
                // The backslash is removed too, so there is no trailing separator:
                // "C:\App\languard.exe" gives "C:\App".
                installationPath = installationPath.Replace("\\" + Process.GetCurrentProcess().MainModule.ModuleName, "");

                return installationPath;
            }
        }

        public string LanguageId // Language ID notation in format xx.
        {
            get
            {
                return "en"; // E.g: EN - English, FR - Franch
            }
        }

        public bool IsEvaluation // Set this to true IF your product is for evaluation (trial) purpouses only. This will only change the default image, logos and panels.
        {
            get
            {
                return false;
            }
        }
    }
}
