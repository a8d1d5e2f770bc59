namespace ObjectMapping
{
    // The older service layer's name for PropertyCopying.PropertyCopier.
    internal static class PropertyCopier
    {
        internal static void CopyProperties(object target, object source)
        {
            PropertyCopying.PropertyCopier.CopyProperties(target, source);
        }
    }
}
