/*
 * Serializable root model holding a list of folders, started empty so callers can add without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace CydeTia.Models.AdminViewModels
{
    [Serializable]
    public class MetaData
    {
        public MetaData()
        {
            Folders = new List<Folder>();
        }

        public List<Folder> Folders { get; set; }
    }
}
