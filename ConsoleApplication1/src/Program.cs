/*
 * Decides at startup whether the .NET Compact Framework 2.x is installed by scanning the value
 * names under its registry key, then either launches an executable from this assembly's directory
 * or offers to open a download link. Both launches copy the target string into a zero-filled
 * native buffer and pass it through the same ShellExecuteEx setup. The buffer is freed once the
 * call returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using System.IO;
using OpenNETCF.Win32;

namespace ConsoleApplication1
{
    class Program
    {
        /// <summary>
        /// Sequential layout keeps the fields in the native structure's order, and as a class it
        /// marshals to ShellExecuteEx as a pointer. On a 32-bit device its 15 four-byte fields
        /// total the 60 bytes put in cbSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class SHELLEXECUTEEX
        {
            public uint cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public IntPtr lpVerb;
            public IntPtr lpFile;
            public IntPtr lpParameters;
            public IntPtr lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            public IntPtr lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        [DllImport("coredll")]
        private static extern int ShellExecuteEx(SHELLEXECUTEEX ex);

        [DllImport("coredll")]
        private static extern IntPtr LocalAlloc(int flags, int size);

        [DllImport("coredll")]
        private static extern void LocalFree(IntPtr ptr);

        static void Main(string[] args)
        {

            // check for .NET CF 2.0

            string keyname = @"SOFTWARE\Microsoft\.NETCompactFramework";
            RegistryKey subkey = OpenNETCF.Win32.Registry.LocalMachine.OpenSubKey(keyname);
            int i = 0;
            
            // A value name starting with "2." counts as version 2. Any such name sets ver, so
            // scanning on after a match does not change the result.
            string[] names = subkey.GetValueNames();
            int ver = 0;
            for (i=0; i <names.Length; i++)
            {
                if (names[i].StartsWith("2."))
                {
                    ver = 2;
                }
            }

            if (ver == 2)
            {   // .NET CF2 present, start app

                // CodeBase is the running assembly's own path, so its directory is where the
                // launched executable is looked up.
                String filename = System.IO.Path.GetDirectoryName(
                        System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);

                string pathname = filename + @"\RalmeviaIM.exe";
                // UTF-16 uses two bytes per character plus two for the terminator; a 10-character
                // path gives 22 bytes.
                int size = pathname.Length * 2 + 2;

                // 0x0040 asks for zero-filled memory, so copying only size - 2 bytes leaves the
                // last two as the string's null terminator.
                IntPtr file = LocalAlloc(0x0040, size);
                Marshal.Copy(Encoding.Unicode.GetBytes(pathname), 0, file, size - 2);

                SHELLEXECUTEEX ex = new SHELLEXECUTEEX();
                ex.cbSize = 60;
                ex.dwHotKey = 0;
                // With fMask 0 no process handle is asked for, so hProcess is not filled in and
                // nothing needs closing afterwards.
                ex.fMask = 0;
                ex.hIcon = IntPtr.Zero;
                ex.hInstApp = IntPtr.Zero;
                ex.hProcess = IntPtr.Zero;
                ex.lpClass = IntPtr.Zero;
                ex.lpDirectory = IntPtr.Zero;
                ex.lpIDList = IntPtr.Zero;
                ex.lpParameters = IntPtr.Zero;
                ex.lpVerb = IntPtr.Zero;
                ex.nShow = 0;
                ex.lpFile = file;

                ShellExecuteEx(ex);

                // ShellExecuteEx has returned by this point, so the path buffer is no longer
                // needed.
                LocalFree(file);

            }
            else
            {   // download .NET CF item
                
                string msg = ".net CF 2.0 missing \r\n\r\n Download CF 2.0";
                string title = "Ralmevia IM";
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;

                // Displays the MessageBox.
                result = MessageBox.Show(msg, title, buttons,
                   MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                // Choosing No skips the download, and the program then ends without starting
                // anything.
                if (result == DialogResult.Yes)
                { // download .NET CF Browser
                    string furl = "https://downloads.example/releases/NETCFv2.wm.armv4i.cab";
                    int urlsize = furl.Length * 2 + 2;
                    IntPtr urllptr = new System.IntPtr();
                    // Same zero-filled buffer scheme as the path above, so the URL ends in a null
                    // terminator.
                    urllptr = LocalAlloc(0x0040, urlsize);
                    Marshal.Copy(Encoding.Unicode.GetBytes(furl), 0, urllptr, urlsize - 2);

                    SHELLEXECUTEEX urlex = new SHELLEXECUTEEX();
                    urlex.cbSize = 60;
                    urlex.dwHotKey = 0;
                    urlex.fMask = 0;
                    urlex.hIcon = IntPtr.Zero;
                    urlex.hInstApp = IntPtr.Zero;
                    urlex.hProcess = IntPtr.Zero;
                    urlex.lpClass = IntPtr.Zero;
                    urlex.lpDirectory = IntPtr.Zero;
                    urlex.lpIDList = IntPtr.Zero;
                    urlex.lpParameters = IntPtr.Zero;
                    urlex.lpVerb = IntPtr.Zero;
                    urlex.nShow = 0;
                    urlex.lpFile = urllptr;

                    ShellExecuteEx(urlex);

                    LocalFree(urllptr);
                }
               
            }

        }
    }
}
