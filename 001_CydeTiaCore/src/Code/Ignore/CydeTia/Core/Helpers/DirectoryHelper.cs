/*
 * Deletes a directory tree and measures the bytes it holds, with both operations recursing through
 * subdirectories.
 */
using System.ComponentModel;
using System.IO;
using Licensing2;

namespace CydeTia.Helpers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class DirectoryHelper
    {
        static DirectoryHelper()
        {
            LicenseManager.Validate(typeof(DirectoryHelper));
        }

        public void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                //Delete all files from the Directory
                string[] files = Directory.GetFiles(path);
                string[] directories = Directory.GetDirectories(path);
                foreach (string file in files)
                {
                    // Clears the ReadOnly and other attributes first, because File.Delete fails on
                    // read-only files.
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }

                foreach (string directory in directories)
                {
                    // Subdirectories are emptied and removed first, so the non-recursive
                    // Directory.Delete below finds the directory empty.
                    DeleteDirectory(directory);
                }

                if (Directory.Exists(path))
                    Directory.Delete(path, false);

            }
        }

        public static long DirectorySize(DirectoryInfo d)
        {
            // Adds up file lengths recursively; for example, files of 100 and 50 bytes plus a
            // subdirectory holding 25 bytes total 175.
            long Size = 0;
            // Add file sizes.
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                Size += fi.Length;
            }
            // Add subdirectory sizes.
            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                Size += DirectorySize(di);
            }
            return (Size);
        }
    }
}
