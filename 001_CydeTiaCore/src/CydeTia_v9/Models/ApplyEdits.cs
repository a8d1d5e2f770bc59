/*
 * Request models for submitting edits: two classes carry all edits as one string, while ApplyEdit
 * holds adds and updates as strings and inherits deletes as integers.
 */
using System.Collections.Generic;

namespace CydeTia.Models
{
    public class ApplyEdits
    {
        public string edits { get; set; }

    }


    public class SynchronizeReplicaRequest
    {
        public string edits { get; set; }
    }
    public class ApplyEdit : ApplyEditObject
    {
        public string adds { get; set; }
        public string updates { get; set; }
    }

    public abstract class ApplyEditObject
    {
        public List<int> deletes { get; set; }
    }
}
