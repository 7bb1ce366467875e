/*
 * Runs the EvdaRio form as the application's main window.
 */
using System;
using System.Windows.Forms;

namespace EvdaRio
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new EvdaRio());
        }
    }
}
