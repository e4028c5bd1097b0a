/*
 * Runs the message loop with a PasswordForm as the main window.
 */
using System;
using System.Windows.Forms;

namespace TouchRC
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            Application.Run(new PasswordForm());
        }
    }
}
