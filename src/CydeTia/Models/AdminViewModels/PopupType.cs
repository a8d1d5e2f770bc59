namespace CydeTia.Models.AdminViewModels
{
    // ArcGIS htmlPopupType of a layer.
    public enum PopupType
    {
        esriServerHTMLPopupTypeNone,
        esriServerHTMLPopupTypeAsURL,
        esriServerHTMLPopupTypeAsHTMLText
    }
}
