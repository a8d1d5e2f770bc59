/*
 * Adds nothing to MetaDataBase, so it holds only the inherited Id, Name, State and disabled flag.
 */
using System.ComponentModel.DataAnnotations;

namespace CydeTia.Models.AdminViewModels
{
    public class OriginDomain : MetaDataBase
    {
    }
}
