/*
 * File-system helpers: a recursive delete that also removes read-only files, and a recursive sum
 * of file sizes under a directory.
 */
using System.IO;
using CydeTia.Models;

namespace CydeTia.Helpers
{
    class DirectoryHelper
    {

        public void DeleteDirectory(string path)
        {
            // A missing path is a no-op rather than an error.
            if (!Directory.Exists(path))
            {
                return;
            }


            string[] files = Directory.GetFiles(path);
            string[] dirs = Directory.GetDirectories(path);

            foreach (string file in files)
            {
                // Resetting attributes to Normal clears ReadOnly, which would otherwise make
                // File.Delete fail.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                DeleteDirectory(dir);

            }

            if (Directory.Exists(path))
            {
                // A non-recursive delete is enough here because every file and subdirectory was
                // removed above.
                Directory.Delete(path, false);
            }
        }

        public static long DirectorySize(DirectoryInfo d)
        {
            // Counts file bytes only, so an empty tree gives 0; directories themselves add
            // nothing.
            long size = 0;

            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                size += fi.Length;
            }

            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                size += DirectorySize(di);
            }

            return size;
        }



    }
}
