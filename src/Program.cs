using System;
using System.Windows.Forms;

namespace _winmob__ToxicBubbles
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs the main form's message loop until it closes.
            Application.Run(new MainForm());
        }
    }
}
