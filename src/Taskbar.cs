using System.Runtime.InteropServices;

namespace NorleNix {
    /// <summary>
    /// Hides and shows the Windows taskbar while a transaction holds the screen.
    /// </summary>
    public class Taskbar {

        [DllImport("user32.dll")]
        private static extern int FindWindow(string className, string windowText);

        [DllImport("user32.dll")]
        private static extern int ShowWindow(int hwnd, int command);

        private const int SW_HIDE = 0;
        private const int SW_SHOW = 1;

        public static void Show() {
            ShowWindow(FindWindow("Shell_TrayWnd", ""), SW_SHOW);
        }

        public static void Hide() {
            ShowWindow(FindWindow("Shell_TrayWnd", ""), SW_HIDE);
        }
    }
}
