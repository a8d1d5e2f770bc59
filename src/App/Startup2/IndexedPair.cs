namespace App.Startup2
{
    // The pair that CatalogManager builds for a field and its index (the anonymous type { Field, I } of the source).
    internal sealed class IndexedPair<TField, TIndex>
    {
        internal IndexedPair(TField field, TIndex i)
        {
            Field = field;
            I = i;
        }

        public TField Field { get; }

        public TIndex I { get; }
    }
}
