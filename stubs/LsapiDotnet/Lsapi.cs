// Stand-in for the maker's string and licensing API (LsapiDotnet), which this repository doesn't
// hold: branding strings through apistrings.dll, a string table of its own for each section, and
// a licence check that always refuses the full licence.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace LsapiDotnet
{
    public static class BrandingLsapi
    {
        [DllImport("apistrings.dll", CharSet = CharSet.Unicode)]
        private static extern int LoadBrandingString(int stringId, StringBuilder buffer, int bufferMax);

        public static string LoadBrandingString(int stringId)
        {
            StringBuilder buffer = new StringBuilder(1024);
            LoadBrandingString(stringId, buffer, buffer.Capacity);
            return buffer.ToString();
        }
    }

    public class LoadStringsLsapi
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Sections = new Dictionary<string, Dictionary<string, string>>
        {
            {
                "MainApp", new Dictionary<string, string>
                {
                    { "IDS_LoadInitializing", "Initializing..." },
                    { "IDS_MsgAnotherInstanceRunning", "Another instance of %1 is already running." },
                }
            },
        };

        private Dictionary<string, string> m_strings = new Dictionary<string, string>();

        public void Initialize(string section)
        {
            if (!Sections.TryGetValue(section, out m_strings))
            {
                m_strings = new Dictionary<string, string>();
            }
        }

        // The string of that id in the section, "" for an unknown id.
        public string LoadStringFromLSAPI(string id)
        {
            string text;
            return m_strings.TryGetValue(id, out text) ? text : "";
        }

        // The string of that id with %1, %2 ... filled from args.
        public string FormatLSAPI(string id, string[] args)
        {
            string text = LoadStringFromLSAPI(id);

            // from the last, so that %1 does not take the start of %10
            for (int i = args.Length; 0 < i; i--)
            {
                text = text.Replace("%" + i, args[i - 1]);
            }

            return text;
        }
    }

    // The licence stand-in: it always refuses the full licence, so the program runs as the lite edition.
    public static class Licensing
    {
        public static bool IsLiteFlagOn(ref bool lite)
        {
            lite = true;
            return true;
        }
    }
}
