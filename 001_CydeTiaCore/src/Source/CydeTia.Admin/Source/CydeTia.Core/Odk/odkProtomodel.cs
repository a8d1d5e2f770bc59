/*
 * Holds four public string fields that start as empty strings rather than null.
 */
namespace CydeTia.Core.Odk
{
    public class BinaryType
    {
        
        public string image = "";
        
        public string audio = "";
        
        public string video = "";
        
        public string file = "";
        
    }
    
}
