namespace App.Errors
{
    // Admin JSON reply of POST /Field/PostField: { Fields }.
    public class SavedFieldsResponse<TFields>
    {
        public SavedFieldsResponse(TFields fields)
        {
            Fields = fields;
        }

        public TFields Fields { get; }
    }
}
