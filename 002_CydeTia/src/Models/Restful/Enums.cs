namespace CydeTia.Enums
{
    public enum SimpleMarkeSymbolStyle
    {
        esriSMSCircle, esriSMSCross, esriSMSDiamond, esriSMSSquare, esriSMSX
    }
}
