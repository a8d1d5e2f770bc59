/*
 * Plain data holders with no logic of their own. They carry Azure AD settings checked by
 * validation attributes, a tile build request, nested coordinate lists, license status, popup
 * content and per-layer scale and capability flags, and they are filled and read elsewhere.
 */
using System.Collections.Generic;
using System;

namespace CydeTia.Models.AdminViewModels
{
    using System.ComponentModel.DataAnnotations;
    using Configs;

    public class AzureAdSetting
    {
        /// <summary>
        /// Required makes model validation reject a null, empty or whitespace-only value, and the
        /// same holds for AppId below.
        /// </summary>
        [Required]
        public string Tenant { get; set; }

        [Required]
        public string AppId { get; set; }
    }

    public class BuildTilesRequest
    {
        public int ServiceId { get; set; }
        public List<int> Levels { get; set; }
        public string ConnectionHubId { get; set; }
    }

    public class GDALMultiLine
    {
        /// <summary>
        /// This list is nested one level deeper than GDALLine.coordinates, so each element has the
        /// same shape as that whole property.
        /// </summary>
        public List<List<List<double>>> coordinates{ get; set;}

    }

    public class GDALLine
    {
        public List<List<double>> coordinates { get; set; }
    }


    public class LicenseInfo
    {
        /// <summary>
        /// Nullable, so the expiry date can be absent instead of holding a default date.
        /// </summary>
        public DateTime? ExpiredDate { get; set; }
        public VersionType  VersionType { get; set; }
        public int CurrentEvaluationDay { get; set; }
        public int TotalEvaluationDay { get; set; }
        public string HardwareId { get; set; }
    }

    public class Popup
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a popup can exist with no type chosen.
        /// </summary>
        public PopupType? PopupType { get; set; }
        public string PopupContent { get; set; }

    }

    public class LayerSetting
    {
        public int Id { get; set; }
        public int MinScale { get; set; }
        public int MaxScale { get; set; }
        public string Name { get; set; }
        public bool IsODataEnabled { get; set; }
        public bool IsEditable { get; set; }
        public bool HasAttachments { get; set; }
        public bool IsFeatureLayer { get; set; }
    }
}
