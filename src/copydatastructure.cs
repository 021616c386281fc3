/*
 * Mirrors the Win32 COPYDATASTRUCT that a WM_COPYDATA lParam points to.
 */
namespace languard
{
    struct COPYDATASTRUCT
    {
        public System.IntPtr dwData;
        public int cbData;
        public System.IntPtr lpData;
    }
}
