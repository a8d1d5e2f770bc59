using System;

namespace GeospatialServices.Ogc.Wms
{
    // A WMS request that cannot be served; the controllers answer it with a ServiceExceptionReport of its code and message.
    [Serializable]
    public class WmsFault : Exception
    {
        private readonly WmsExceptionCode wmsExceptionCode;

        public WmsFault(WmsExceptionCode wmsExceptionCode)
            : this(wmsExceptionCode, wmsExceptionCode.ToString())
        {
        }

        public WmsFault(WmsExceptionCode wmsExceptionCode, string message)
            : base(message)
        {
            this.wmsExceptionCode = wmsExceptionCode;
        }

        public WmsExceptionCode WmsExceptionCode
        {
            get { return this.wmsExceptionCode; }
        }
    }
}
