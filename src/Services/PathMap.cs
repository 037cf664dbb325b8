/*
 * Builds every on-disk location the app uses, all inside a DomainsServers folder under the user's
 * roaming application data. The properties recompute their path on each read and create nothing.
 * Code that writes there must first run initMaps or backupPath, which create the folders.
 */
using DomainsServers.Properties;
using System;
using System.IO;

namespace DomainsServers.Services
{
    public class PathMap
    {
        public static string pathApp
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DomainsServers");
            }
        }
        public static string pathDb
        {
            get
            {
                return Path.Combine(pathApp, "main.db");
            }
        }
        public static string pathBackup
        {
            get
            {
                return Path.Combine(pathApp, "backups");
            }
        }
        public static string pathLicense
        {
            get
            {
                return Path.Combine(pathApp, "dsrvm.app");
            }
        }
        /// <summary>
        /// Creates the backups folder if needed. With a null or empty name it returns a file named
        /// from the local time to the second, plus .backup.db, so two calls in the same second give
        /// the same path. Otherwise it returns the given name inside the backups folder.
        /// </summary>
        public static string backupPath(string? fileName = null)
        {
            if (!Directory.Exists(pathBackup))
            {
                Directory.CreateDirectory(pathBackup);
            }
            if (String.IsNullOrEmpty(fileName))
            {
                return Path.Combine(pathBackup, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".backup.db");
            } else
            {
                return Path.Combine(pathBackup, fileName);
            }

        }
        public static void initMaps()
        {
            // Both checks are needed because pathBackup sits inside pathApp, and either folder may
            // be missing.
            if (!Directory.Exists(pathApp)) Directory.CreateDirectory(pathApp);
            if (!Directory.Exists(pathBackup)) Directory.CreateDirectory(pathBackup);
         
        }
    }
}
