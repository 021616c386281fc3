namespace languard.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("languard.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ApplicationCaption
        {
            get
            {
                return ResourceManager.GetString("ApplicationCaption", resourceCulture);
            }
        }

        internal static System.Drawing.Icon icoAnalyzeTab
        {
            get
            {
                object obj = ResourceManager.GetObject("icoAnalyzeTab", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon icoRemediateTab
        {
            get
            {
                object obj = ResourceManager.GetObject("icoRemediateTab", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon icoScanTab
        {
            get
            {
                object obj = ResourceManager.GetObject("icoScanTab", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon icoScheduledOperations
        {
            get
            {
                object obj = ResourceManager.GetObject("icoScheduledOperations", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon icoScheduledOperations2
        {
            get
            {
                object obj = ResourceManager.GetObject("icoScheduledOperations2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon icoSecurityStatus
        {
            get
            {
                object obj = ResourceManager.GetObject("icoSecurityStatus", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap Interface_Dialog_LAN2_copy___Copyright_2000_2010_VER_9_5
        {
            get
            {
                object obj = ResourceManager.GetObject("Interface_Dialog_LAN2 copy - Copyright 2000_2010_VER 9.5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon languardexe
        {
            get
            {
                object obj = ResourceManager.GetObject("languardexe", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon main_16x16_1mil
        {
            get
            {
                object obj = ResourceManager.GetObject("main_16x16_1mil", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string MsgAdministrativeRightsNeeded
        {
            get
            {
                return ResourceManager.GetString("MsgAdministrativeRightsNeeded", resourceCulture);
            }
        }

        internal static string MsgAnotherInstanceRunning
        {
            get
            {
                return ResourceManager.GetString("MsgAnotherInstanceRunning", resourceCulture);
            }
        }

        internal static string MsgFailedToInitialize
        {
            get
            {
                return ResourceManager.GetString("MsgFailedToInitialize", resourceCulture);
            }
        }
    }
}
