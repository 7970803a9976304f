/*
 * Runs the NorleNix form in a single-threaded apartment until it closes.
 */
using System;
using System.Windows.Forms;

namespace NorleNix
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new NorleNix());
        }
    }
}
