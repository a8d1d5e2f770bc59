namespace GeospatialServices.Ogc.Wfs
{
    // WFS exception codes; the name is written as the exceptionCode of the ows:Exception.
    public enum WfsExceptionCode
    {
        MissingParameterValue,

        LayerNotDefined,

        NotApplicable,

        InvalidParameterValue
    }
}
