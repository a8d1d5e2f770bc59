namespace GeospatialServices.Ogc.Wms
{
    // WMS service exception codes; the name is written as the code attribute of a ServiceException.
    public enum WmsExceptionCode
    {
        InvalidFormat,

        InvalidCRS,

        LayerNotDefined,

        StyleNotDefined,

        InvalidPoint,

        InvalidDimensionValue,

        NotApplicable
    }
}
