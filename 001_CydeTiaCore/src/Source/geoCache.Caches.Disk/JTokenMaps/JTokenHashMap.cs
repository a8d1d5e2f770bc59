/*
 * Stores key/value token pairs in an open-addressing hash table with linear probing, sized once to
 * a power of two and never resized. Two parallel JArrays hold each key and its value at the same
 * slot index. The caller's hash delegate picks the starting slot and the equality delegate decides
 * a match. Put, GetOrAdd and GetValueOrDefault walk the same probe sequence, so an entry written
 * by one is found by the others. Entries are only added or overwritten.
 */
namespace JTokenMaps
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Dictionary of tokens
    /// </summary>
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class JTokenHashMap
    {
        private int capacity;
        private JToken noEntryValue;
        /// <summary>
        /// Set to capacity - 1, so hash &amp; mask maps any int, negatives included, into
        /// 0..capacity-1.
        /// </summary>
        private int mask;
        private JArray keys;
        private JArray values;
        private Func<JToken, int> hashFactory;
        private Func<JToken, JToken, bool> equalityFactory;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static JTokenHashMap()
        {
            LicenseManager.Validate(typeof(JTokenHashMap));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="size"></param>
        /// <param name="hashFactory"></param>
        /// <param name="equalityFactory"></param>
        /// <param name="noEntryValue"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public JTokenHashMap(double size, Func<JToken, int> hashFactory, Func<JToken, JToken, bool> equalityFactory, JToken noEntryValue)
        {
            keys = new JArray();
            values = new JArray();
            // Rounds size up to a power of two with a floor of 16: 100 gives log2 6.64, ceiling 7,
            // capacity 128; 10 gives ceiling 4, so capacity 16; 1 gives 0, raised to 16. A size of
            // zero or below gives an infinite or NaN logarithm, and Int32.Parse rejects its text
            // with a FormatException.
            size = 1 << Math.Max(4, Int32.Parse(Math.Ceiling(Math.Log(size) / Math.Log(2)).ToString()));
            capacity = Int32.Parse(size.ToString());
            mask = capacity - 1;
            this.noEntryValue = noEntryValue;
            this.hashFactory = hashFactory;
            this.equalityFactory = equalityFactory;
            // Both arrays are filled to full capacity up front, so probing can index any slot
            // directly.
            for (int i = 0; i < size; i++)
            {
                keys.Add(noEntryValue);
                values.Add(null);
            }
        }

        /// <summary>
        /// Updates the value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void Put(JToken key, JToken value)
        {
            // With capacity 16, a hash of 37 starts at slot 5 and a hash of -3 at slot 13;
            // collisions move to the next slot, wrapping from 15 to 0.
            int index = hashFactory.Invoke(key) & mask;
            var kv = keys[index];

            int c = 0;
            while (kv != noEntryValue)
            {
                // On a match the stored key token stays and only the value is overwritten, so a
                // repeated key never takes a second slot.
                if (equalityFactory.Invoke(kv, key))
                {
                    values[index] = value;
                    return;
                }

                // Once c reaches capacity, every slot has been probed, and the insert fails with
                // InvalidOperationException instead of looping forever.
                if (++c == capacity)
                {
                    throw new InvalidOperationException("Map is full");
                }

                index = (index + 1) & mask;
                kv = keys[index];
            }

            keys[index] = key;
            values[index] = value;
        }

        /// <summary>
        /// Try to add a value, or return existed value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public JToken GetOrAdd(int key, JToken value)
        {
            // The int key is turned into a JToken by Newtonsoft's implicit conversion for hashing,
            // comparing and storing.
            int index = hashFactory.Invoke(key) & mask;
            var kv = keys[index];

            int c = 0;
            while (kv != noEntryValue)
            {
                if (equalityFactory.Invoke(kv, key))
                {
                    // An existing entry wins: its value is returned and the value argument is
                    // discarded.
                    return values[index];
                }

                if (++c == capacity)
                {
                    throw new InvalidOperationException("Map is full");
                }

                index = (index + 1) & mask;
                kv = keys[index];
            }

            keys[index] = key;
            values[index] = value;
            return value;
        }

        /// <summary>
        /// Try to get a value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public JToken GetValueOrDefault(JToken key, JToken defaultValue)
        {
            int index = hashFactory.Invoke(key) & mask;
            var kv = keys[index];

            int c = 0;
            while (kv != noEntryValue)
            {
                if (equalityFactory.Invoke(kv, key))
                {
                    return values[index];
                }

                // Unlike the writers, a full probe cycle without a match returns defaultValue
                // instead of throwing.
                if (++c == capacity)
                {
                    break;
                }

                index = (index + 1) & mask;
                kv = keys[index];
            }

            return defaultValue;
        }

        /// <summary>
        /// Get all keys
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public JArray ToKeyArray()
        {
            JArray result = new JArray();
            // Keys come out in slot order, which follows hash and collision order rather than
            // insertion order.
            for (int i = keys.Count, tmp = 0; tmp < i; tmp++)
            {
                var kv = keys[tmp];
                if (kv != noEntryValue)
                {
                    result.Add(kv);
                }
            }
            return result;
        }

    }
}
