/*
 * Stores a decimal amount and a Fill item through plain getter and setter pairs with no checks.
 * The whole type sits behind a license check that runs once, before the type is first used.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LicensedValues
{
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    internal class LicensedAmountHolder
    {

        private global::Se.Fills.Fill item;

        private decimal amount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal decimal GetAmount()
        {
            return this.amount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetAmount(decimal a)
        {
            this.amount = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal global::Se.Fills.Fill GetItem()
        {
            return this.item;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetItem(global::Se.Fills.Fill a)
        {
            this.item = a;
        }

        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicensedAmountHolder()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicensedAmountHolder()
        {
            // If validation throws, the failure surfaces as a TypeInitializationException on first
            // use, and the type stays unusable for the rest of the application domain.
            global::System.ComponentModel.LicenseManager.Validate(typeof(LicensedAmountHolder));
        }
    }


}
