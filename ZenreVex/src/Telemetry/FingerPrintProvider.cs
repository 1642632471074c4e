using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace ZenreVex.Telemetry
{
    /// <summary>
    /// Identifies this machine to telemetry without sending anything that names it: the
    /// fingerprint is a hash of the machine's id, the same on every run.
    /// </summary>
    public class FingerPrintProvider
    {
        /// <summary>
        /// 32 hex digits from the SHA-256 of the Windows machine id (MachineGuid); where there is
        /// none, of /etc/machine-id, and failing both, of the machine name.
        /// </summary>
        public string GetFingerPrint()
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(GetMachineId()));
                var text = new StringBuilder();
                for (var i = 0; i < 16; i++)
                    text.Append(hash[i].ToString("X2"));
                return text.ToString();
            }
        }

        private static string GetMachineId()
        {
            var machineGuid = ReadMachineGuid();
            if (!string.IsNullOrEmpty(machineGuid))
                return machineGuid;

            const string machineIdFile = "/etc/machine-id";
            if (File.Exists(machineIdFile))
            {
                var machineId = File.ReadAllText(machineIdFile).Trim();
                if (machineId.Length > 0)
                    return machineId;
            }

            return Environment.MachineName;
        }

        private static string ReadMachineGuid()
        {
            try
            {
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                    return key?.GetValue("MachineGuid") as string;
            }
            catch (Exception e) when (e is SecurityException || e is UnauthorizedAccessException || e is IOException)
            {
                // Unreadable for this user: the next source is used.
                return null;
            }
        }
    }
}
