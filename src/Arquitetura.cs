using System;

namespace NorleNix {
    public class Arquitetura {

        //pega a versao da arquitetura, 32 ou 64
        public static int GetOSArchitecture() {
            // PROCESSOR_ARCHITECTURE reflects the current process, so a 32-bit process on a 64-bit
            // OS reads the OS architecture from PROCESSOR_ARCHITEW6432.
            string pa = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432") ?? Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            return ((String.IsNullOrEmpty(pa) || String.Compare(pa, 0, "x86", 0, 3, true) == 0) ? 32 : 64);
        }
    }
}
