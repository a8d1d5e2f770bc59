/*
 * Writes a popup's type and content onto a stored layer record, then gives the default popup
 * content options for a layer.
 */
using System.Collections;
using System.Collections.Generic;
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Domain;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;

namespace CydeTia.Services
{
    public partial class AdminService
    {
        public Popup UpdatePopup(Popup popup)
        {
            var layer = (Hashtable)FindActiveItemById(TableConfig.Layer, popup.Id);
            // A null PopupType leaves the stored type as it was, but PopupContent is always
            // overwritten, even with null.
            if (popup.PopupType.HasValue)
                layer["PopupType"] = (int)popup.PopupType.Value;
            layer["PopupContent"] = popup.PopupContent;
            ContextPerRequest.GetCurrentSession().Save(TableConfig.Layer, layer);
            // Flushing after Save writes the change before MetaDataConfigHelper gets the converted
            // layer.
            ContextPerRequest.GetCurrentSession().Flush();
            MetaDataConfigHelper.UpdateLayer(_hashtableToLayer(layer));
            // Returns the caller's object, not values read back from the layer.
            return popup;
        }

        public List<string> DefaultPopupContents(int layerId)
        {
            // The order is an empty choice, then the impression default, then HTML generated for
            // this layer.
            return new List<string>
                   {
                       string.Empty,
                       DefaultPopupContent.Impression,
                       GenerateDefaultHtml(layerId),
                   };
        }
    }
}
