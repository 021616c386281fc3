/*
 * Static logging helper that writes CSV log entries through a native logging library, prefixing
 * each message with the type and method of the code that called LogInfo, LogWarning or LogError.
 * The static constructor derives the default source from the calling assembly's name and builds
 * the log file name and registry key from branding strings; InitializeLogging may later replace
 * the source and file name. Each entry opens a native log handle, writes the line and, for errors,
 * the caller's stack, then closes the handle, so no handle is kept between calls. Branding strings
 * are read from a separate native library into a fixed buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Reflection;

namespace NorveRio
{
    public partial class LANDETROLog
    {

        public static string Source
        {
            set
            {
                m_strSource = value;
            }
            get
            {
                return m_strSource;
            }
        }

        public static void LogInfo(string Message, params object[] Params )
        {
            // Message is a composite format string, so any literal braces in it must be doubled
            // even when no Params are passed.
            LogEntry( GFILOG_TYPE_INFORMATION, string.Format(Message, Params) );
        }

        public static void LogWarning(string Message, params object[] Params)
        {
            LogEntry(GFILOG_TYPE_WARNING, string.Format(Message, Params));
        }

        public static void LogError(string Message, params object[] Params)
        {
            LogEntry(GFILOG_TYPE_ERROR, string.Format(Message, Params));
        }

        [DllImport("landetro_log.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool gfilog_start_ex_w(ref UIntPtr hndl, string strRequest, string strSource, int nLocking, string strLogFile, string strRegistryKey, int nOutputType, int nLogFileLimit);

        [DllImport("landetro_log.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool gfilog_log_w(uint hndl, uint EntryType, int nLevel, IntPtr pData, int nDataSize, string strMessage, string strExtra);

        [DllImport("landetro_log.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void gfilog_stop(uint hndl);

        [DllImport("landetro_log.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool gfilog_AddLogEntry(uint phndl, uint EntryType, string strSource, string strMessage);

        [DllImport("apistrings.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int LoadBrandingString(int StringID, IntPtr BUFFER, int BUFFERMAX);

        // Private members
        private static string m_strSource = null;
        /// <summary>
        /// Locking, output type and size limit are passed unchanged to every log start call;
        /// 5*1024*1024 = 5,242,880.
        /// </summary>
        private static int m_nLocking = GFILOG_LOCK_PROCESS_SAFE;
        private static string m_strLogFile = null;
        private static string m_strRegistryKey = null;
        private static int m_nOutputType = GFILOG_OUTPUT_CSVFILE;
        private static int m_nLogFileLimit = 5*1024*1024;

        // Constants
        private const int GFILOG_OUTPUT_NTEVENTS = 0x0001;
        private const int GFILOG_OUTPUT_CSVFILE = 0x0002;
        private const int GFILOG_OUTPUT_USERDEFINED = 0x0004;
        private const uint GFILOG_TYPE_ERROR = 0;
        private const uint GFILOG_TYPE_WARNING = 1;
        private const uint GFILOG_TYPE_INFORMATION = 2;
        private const int GFILOG_LEVEL_0 = 0; // Basic trace/debug
        private const int GFILOG_LEVEL_1 = 1; // Users actions and related operations
        private const int GFILOG_LEVEL_2 = 2; // Background process operations for logging
        private const int GFILOG_LEVEL_3 = 3; // Extended background process operations for logging
        private const uint GFILOG_LEVEL_REFRESH = 0xFFFFFFFF; // refresh log level settings from registry and xml settings file
        private const int GFILOG_LOCK_NONE = 0;
        private const int GFILOG_LOCK_THREAD_SAFE = 1;
        private const int GFILOG_LOCK_PROCESS_SAFE = 2;
        private const int GFILOG_LOCK_NETWORK_SAFE = 3;
        /// <summary>
        /// Placeholder templates for the start request; LogEntry uses only the registry variant.
        /// </summary>
        private const string RequestWithReg = "%Source; %Locking; %CSV Log Name; %Product Registry;  %Output Type; %CSV Limit;";
        private const string RequestWithDir = "%Source; %Locking; %CSV Log Name; %Product Directory; %Output Type; %CSV Limit;";
        private const string RequestSimple = "%Source; %Locking; %CSV Log Name; %Output Type; %CSV Limit;";
        // Brand strings

        private const int PRODUCTNAME_EXTRASHORT = 6;
        private const int PRODUCTNAME_MAJORVER = 8;
        private const int PRODUCTNAME_MINORVER = 9;
        private const int PRODUCT_REGISTRY_KEY = 23;

        static LANDETROLog()
        {
            // A full assembly name has the form "Name, Version=..., Culture=...,
            // PublicKeyToken=...", so the text before the first comma is the simple name.
            string source = Assembly.GetCallingAssembly().GetName().ToString();
            source = source.Substring(0, source.IndexOf(","));
            m_strSource = source;

            string strExtraShort = LoadBrandingString(PRODUCTNAME_EXTRASHORT);

            string strMajorVer = LoadBrandingString(PRODUCTNAME_MAJORVER);
            

            // With extra short name "ab", major "9", minor "5" and source "app", the file name
            // becomes "ab_v95_app.csv"; a minor version of "0" gives "ab_v9_app.csv".
            if ( !(0 == strExtraShort.Length || 0 == strExtraShort.Length ) )
            {
                string strMinorVer = LoadBrandingString(PRODUCTNAME_MINORVER);

                if ( "0" != strMinorVer )
                {
                    strMajorVer = strMajorVer + strMinorVer;
                }
                m_strLogFile = strExtraShort+"_v"+strMajorVer+"_"+source+".csv";

                m_strLogFile = m_strLogFile.ToLower();
            }

            else m_strLogFile = "lnss_v9_"+source+".csv";

            // Branding string 23 supplies the registry path under HKLM; when it is empty, a fixed
            // default path is used instead.
            string strLine = LoadBrandingString(PRODUCT_REGISTRY_KEY);
            if ( 0 != strLine.Length )
                m_strRegistryKey = "HKLM\\"+strLine;

            else m_strRegistryKey = "HKLM\\Software\\LANDETRO\\LNSS8";

        }

        // Other members

        public static void InitializeLogging(string Source, string LogFile)
        {
            lock (m_strSource)
            {
                // Null or empty arguments leave the corresponding current value unchanged.
                if (!(null == Source || 0 == Source.Length)) m_strSource = Source;

                // The file name is rebuilt with the same branding pattern as in the static
                // constructor, but with LogFile in place of the assembly name. Unlike in the
                // constructor, the result is lowercased in both branches, so the fallback name is
                // lowercased too.
                if (!(null == LogFile || 0 == LogFile.Length))
                {

                    string strExtraShort = LoadBrandingString(PRODUCTNAME_EXTRASHORT);
                    string strMajorVer = LoadBrandingString(PRODUCTNAME_MAJORVER);
                    if (!(0 == strExtraShort.Length || 0 == strExtraShort.Length))
                    {
                        string strMinorVer = LoadBrandingString(PRODUCTNAME_MINORVER);
                        if ("0" != strMinorVer)
                        {
                            strMajorVer = strMajorVer + strMinorVer;
                        }
                        m_strLogFile = strExtraShort + "_v" + strMajorVer + "_" + LogFile + ".csv";
                    }
                    else m_strLogFile = "lnss_v9_" + LogFile + ".csv";
                    m_strLogFile = m_strLogFile.ToLower();
                }
            }
        }//End - void InitializeLogging(string Source, string LogFile)

        /// <summary>
        /// p_nLogLevel actually carries the entry type (error, warning or information). Nothing is
        /// written while either the source or the file name is null.
        /// </summary>
        private static void LogEntry(uint p_nLogLevel, string p_strMessage)
        {
            if (null != m_strSource && null != m_strLogFile)
            {
                UIntPtr hndl = UIntPtr.Zero;
                // Get source
                string strSource = m_strSource;
                // A handle is opened for each entry and closed at the end, so every call pays the
                // open and close cost; when opening fails, the entry is silently dropped.
                if ( gfilog_start_ex_w(ref hndl, RequestWithReg, strSource, m_nLocking, m_strLogFile, m_strRegistryKey, m_nOutputType, m_nLogFileLimit)) // rolled back to older log function
                {
                    // Frame 0 is LogEntry and frame 1 is LogInfo, LogWarning or LogError, so frame
                    // 2 is their caller; a call from Form1.Form1_Load with "x" is logged as
                    // "Form1.Form1_Load: x".
                    StackFrame currFrame = new StackFrame(2);

                    MethodBase methodCaller = currFrame.GetMethod();
                    string strDescription = methodCaller.ReflectedType.Name+"."+methodCaller.Name+": "+p_strMessage;

                    gfilog_AddLogEntry(hndl.ToUInt32(), p_nLogLevel, strSource, strDescription);

                    // Error entries are followed by the call stack, written as one information
                    // line per frame from the caller outward, between start and end marker lines.
                    if (GFILOG_TYPE_ERROR == p_nLogLevel) 
                    {
                        //dump the stack
                        gfilog_log_w(hndl.ToUInt32(), GFILOG_TYPE_INFORMATION, GFILOG_LEVEL_0, IntPtr.Zero, 0, "CALL STACK LISTING :", "");

                        StackTrace st = new StackTrace ( 2 );

                        foreach (StackFrame sf in st.GetFrames())
                        {
                            string strMessageToBeSent = "";
                            strMessageToBeSent = sf.GetMethod().ReflectedType.Name+"."+sf.GetMethod().Name;
                            gfilog_log_w(hndl.ToUInt32(), GFILOG_TYPE_INFORMATION, GFILOG_LEVEL_0, IntPtr.Zero, 0, strMessageToBeSent, "");
                        }

                        //and finish it
                        gfilog_log_w(hndl.ToUInt32(), GFILOG_TYPE_INFORMATION, GFILOG_LEVEL_0, IntPtr.Zero, 0, "CALL STACK LISTING END.", "");
                    }

                    gfilog_stop(hndl.ToUInt32());
                }
            }
        }//End - void LogEntry(uint p_nLogLevel, string p_strMessage)

        private static string LoadBrandingString( int StringID )
        {
            try
            {
                // The 2048 bytes allocated hold 1024 UTF-16 characters, which is the limit passed
                // to the native call; the result is read up to the first null character.
                IntPtr p = Marshal.AllocHGlobal(2048);
                LoadBrandingString(StringID, p, 1024);
                string str = Marshal.PtrToStringUni(p);
                Marshal.FreeHGlobal(p);
                return str;
            }
            catch (Exception)
            {
                // Any failure, such as the native library not loading, yields an empty string,
                // which callers treat as a missing branding value.
                return "";
            }

        }//End - LoadBrandingString(int StringID )

    }//End - class LANDETROLog
}
