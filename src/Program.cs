/*
 * Waits for a particular INF file to appear in the Windows INF folder and then asks SetupAPI to
 * register it as an OEM INF. The process exit code reports whether that call succeeded. It quits
 * early on older OS versions, and it still makes the call if the file never showed up.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace installInfFile
{
    class Program
    {
        internal enum OemSourceMediaType
        {
            SPOST_NONE = 0,
            SPOST_PATH = 1,
            SPOST_URL = 2,
            SPOST_MAX = 3
        }


        internal enum OemCopyStyle
        {
            SP_COPY_NEWER = 0x4,
            SP_COPY_NEWER_ONLY = 0x10000,
            SP_COPY_OEMINF_CATALOG_ONLY = 0x40000
        }

        [DllImport("setupapi.dll", EntryPoint = "SetupCopyOEMInf")]
        public static extern bool SetupCopyOEMInf(
          string SourceInfFileName,
          string OEMSourceMediaLocation,
          OemSourceMediaType OEMSourceMediaType,
          OemCopyStyle CopyStyle,
          string DestinationInfFileName,
          int DestinationInfFileNameSize,
          ref int RequiredSize,
          string DestinationInfFileNameComponent);

        static void Main(string[] args)
        {
            int checks = 0;
            Version version = Environment.OSVersion.Version;

            // Version 6.1 returns here, while 6.2 and 10.0 go on, because 10 fails the first test.
            if (version.Major <= 6 && version.Minor < 2)
            {
                return;
            }

            // It sleeps before each check, so the loop waits at most twenty seconds.
            do
            {
                Thread.Sleep(1000);
                ++checks;
                if (System.IO.File.Exists("C:\\Windows\\INF\\ehxusbport.inf"))
                {
                    break;
                }
            } while (checks != 20);

            int requiredSize = 0;
            // The null buffer with size zero requests no destination name back.
            bool result = SetupCopyOEMInf(@"C:\Windows\INF\ehxusbport.inf", "", OemSourceMediaType.SPOST_NONE, OemCopyStyle.SP_COPY_NEWER, null, 0, ref requiredSize, null);
            Environment.ExitCode = result ? 0 : 1;
        }
    }
}
