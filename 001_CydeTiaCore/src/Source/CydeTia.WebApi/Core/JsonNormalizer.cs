/*
 * Rewrites JSON objects into a reduced shape by dispatching on a discriminator property, with
 * every key and value taken from StringTable.fCwWsYg3uJ lookups. NormalizeObject applies
 * NormalizeNode to each root property. NormalizeNode sends an object to the outer-container path,
 * the wrapper path or the plain-node path; the first two unwrap down to NormalizeTypedNode, which
 * recurses into nested collections. Only the keys each method copies survive, and nested arrays
 * are rewritten in place in the input.
 */
namespace JsonNormalization
{
    using Newtonsoft.Json.Linq;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Localization;

    /// <summary>
    /// Convert a feature collection to a single geometry collection.
    /// </summary>
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class JsonNormalizer
    {
        /// <summary>
        /// Runs once before first use; if LicenseManager.Validate throws, callers see a
        /// TypeInitializationException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static JsonNormalizer()
        {
            LicenseManager.Validate(typeof(JsonNormalizer));
        }

        /// <summary>
        /// Normalize every property of the root object
        /// </summary>
        /// <param name="root"></param>
        /// <returns>Object holding the normalized properties</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static JObject NormalizeObject(JObject root)
        {
            JObject result = new JObject();

            // Every root property reappears under its own name; a value that is not a JObject
            // arrives as null and becomes the fallback object.
            foreach (string name in root.Properties().Select(p => p.Name).ToList())
            {
                result[name] = NormalizeNode(root[name] as JObject);
            }
            return result;
        }

        /// <summary>
        /// Depending on geometry type, it has different convert strategy
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static JObject NormalizeNode(JObject root)
        {
            JObject result;
            // Each null input gets its own freshly parsed fallback object. A non-null input must
            // carry the discriminator, whose text is compared with two table strings; any other
            // value goes to NormalizeTypedNode.
            if (root == null)
            {
                result = JObject.Parse(StringTable.fCwWsYg3uJ(456104));
            }
            else if (root[StringTable.fCwWsYg3uJ(5088)].ToString() == StringTable.fCwWsYg3uJ(456138))
            {
                //normalize feature collection
                result = NormalizeArrayContainer(root);
            }
            else if (root[StringTable.fCwWsYg3uJ(5088)].ToString() == StringTable.fCwWsYg3uJ(20060))
            {
                //normalize feature
                result = NormalizeContentWrapper(root);
            }
            else
            {
                //normalize geometry
                result = NormalizeTypedNode(root);
            }

            return result;
        }

        /// <summary>
        /// Normalize feature collection
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static JObject NormalizeArrayContainer(JObject root)
        {
            JObject result = new JObject();


            // Each element is replaced in place in root by its NormalizeContentWrapper result, so
            // the caller's input changes as well.
            for (int i = 0; i < (root[StringTable.fCwWsYg3uJ(456176)] as JArray).Count; i++)
            {
                root[StringTable.fCwWsYg3uJ(456176)][i] = NormalizeContentWrapper(root[StringTable.fCwWsYg3uJ(456176)][i] as JObject);
            }

            // The discriminator value and array key are the ones NormalizeTypedNode writes in its
            // collection branch, so the container comes out shaped like a normalized nested
            // collection.
            result[StringTable.fCwWsYg3uJ(5088)] = StringTable.fCwWsYg3uJ(455818);
            result[StringTable.fCwWsYg3uJ(455882)] = root[StringTable.fCwWsYg3uJ(456176)];

            // Copied only when present, so an absent key stays absent instead of appearing as
            // null.
            if (root[StringTable.fCwWsYg3uJ(27588)] != null)
            {
                result[StringTable.fCwWsYg3uJ(27588)] = root[StringTable.fCwWsYg3uJ(27588)];
            }

            return result;
        }

        /// <summary>
        /// Normalize a feature
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static JObject NormalizeContentWrapper(JObject root)
        {
            // The inner child replaces the wrapper, and the wrapper's properties are then merged
            // onto it; a missing or non-object child yields the fallback object to merge onto.
            JObject result = NormalizeTypedNode(root[StringTable.fCwWsYg3uJ(3928)] as JObject);

            if (root[StringTable.fCwWsYg3uJ(12278)] != null)
            {
                result[StringTable.fCwWsYg3uJ(12278)] = root[StringTable.fCwWsYg3uJ(12278)];
            }

            if (root[StringTable.fCwWsYg3uJ(27588)] != null)
            {
                result[StringTable.fCwWsYg3uJ(27588)] = root[StringTable.fCwWsYg3uJ(27588)];
            }

            // Runs at most once: the ?? turns a missing or non-object value into an empty object,
            // so the value is copied only when it is an object with at least one property.
            foreach (string name in ((root[StringTable.fCwWsYg3uJ(19976)] as JObject) ?? new JObject()).Properties().Select(p => p.Name).ToList())
            {
                result[StringTable.fCwWsYg3uJ(19976)] = root[StringTable.fCwWsYg3uJ(19976)];
                break;
            }

            return result;
        }

        /// <summary>
        /// Normalize a geometry
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static JObject NormalizeTypedNode(JObject root)
        {
            JObject result = new JObject();
            if (root == null)
            {
                return JObject.Parse(StringTable.fCwWsYg3uJ(456104));
            }
            // Nested collections recurse, so every level is rewritten in place before the array is
            // attached to result.
            if (root[StringTable.fCwWsYg3uJ(5088)].ToString() == StringTable.fCwWsYg3uJ(455818))
            {
                for (int i = 0; i < (root[StringTable.fCwWsYg3uJ(455882)] as JArray).Count; i++)
                {
                    root[StringTable.fCwWsYg3uJ(455882)][i] = NormalizeTypedNode(root[StringTable.fCwWsYg3uJ(455882)][i] as JObject);
                }


                result[StringTable.fCwWsYg3uJ(5088)] = StringTable.fCwWsYg3uJ(455818);
                result[StringTable.fCwWsYg3uJ(455882)] = root[StringTable.fCwWsYg3uJ(455882)];
            }
            else if (root[StringTable.fCwWsYg3uJ(5088)].ToString() == StringTable.fCwWsYg3uJ(20200) || root[StringTable.fCwWsYg3uJ(5088)].ToString() == StringTable.fCwWsYg3uJ(455858))
            {
                // These two discriminators keep the 455906 property under its own name; any other
                // discriminator reaches the else branch, which stores that same value under
                // 455932.
                result[StringTable.fCwWsYg3uJ(5088)] = root[StringTable.fCwWsYg3uJ(5088)];
                result[StringTable.fCwWsYg3uJ(455906)] = root[StringTable.fCwWsYg3uJ(455906)];
            }
            else
            {
                //normalize others geometry
                result[StringTable.fCwWsYg3uJ(5088)] = root[StringTable.fCwWsYg3uJ(5088)];
                result[StringTable.fCwWsYg3uJ(455932)] = root[StringTable.fCwWsYg3uJ(455906)];
            }

            // Everything else is dropped: a non-collection input with the discriminator, the
            // 455906 property and three other properties comes out with exactly two properties.
            return result;
        }

    }
}
