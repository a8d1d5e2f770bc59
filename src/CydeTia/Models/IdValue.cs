namespace CydeTia.Models
{
    // Layer event payload of a deleted feature: its attributes are only the id, { id }.
    public class IdValue<TId>
    {
        public IdValue(TId id)
        {
            this.id = id;
        }

        public TId id { get; }
    }
}
