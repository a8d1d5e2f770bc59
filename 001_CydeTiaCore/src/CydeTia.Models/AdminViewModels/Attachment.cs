/*
 * Holds the details of a stored file: its folder, byte size, content type, and the layer and
 * feature ids it belongs to, in addition to whatever MetaDataBase carries. Each property only
 * reads or writes its backing field, with no checks or conversions.
 */
using System.ComponentModel.DataAnnotations;

namespace CydeTia.Models.AdminViewModels
{
    public class Attachment : CydeTia.Models.MetaDataBase
    {
        
        private string folderName;
        
        /// <summary>
        /// Size is a long, so byte counts beyond the int range still fit, and nothing here rejects
        /// a negative value.
        /// </summary>
        private long size;
        
        private string contentType;
        
        private int layerId;
        
        private int featureId;

        public string FolderName
        {
            get
            {
                return this.folderName;
            }
            set
            {
                this.folderName = value;
            }
        }

        public long Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        public string ContentType
        {
            get
            {
                return this.contentType;
            }
            set
            {
                this.contentType = value;
            }
        }

        public int LayerId
        {
            get
            {
                return this.layerId;
            }
            set
            {
                this.layerId = value;
            }
        }

        public int FeatureId
        {
            get
            {
                return this.featureId;
            }
            set
            {
                this.featureId = value;
            }
        }
    }
}
