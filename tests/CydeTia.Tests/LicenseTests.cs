/*
 * Exercises the licence gate of an install that validates as the Basic edition. LicenseGate
 * reports the edition, refuses some service kinds, disables services off the default connection
 * and caps enabled layers. A class guarded through LicenseManager is also validated under swapped
 * LicenseContexts. LicenseManager.CurrentContext is process-wide, so the one test that changes it
 * restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using App.Errors;
using CydeTia.Configs;
using CydeTia.Models.AdminViewModels;
using Licensing3;
using Xunit;

namespace CydeTia.Tests
{
    // The licence gate of this install (the validator stand-in refuses every licence: Basic edition), from behind it.
    public class LicenseTests
    {
        [Fact]
        public void ThisInstallIsBasicAndTheProviderLicensesBasicComponentsOnly()
        {
            // BuildLicenseInfo derives the edition from this install's licence, and the result
            // must come out Basic.
            Assert.Equal(VersionType.Basic, new LicenseGate().BuildLicenseInfo().VersionType);

            // A first-commit class guarded by [LicenseProvider] + LicenseManager.Validate in its static constructor.
            Assert.NotNull(new LessComparison.LessThanPredicate());
            // Under the default context Validate must return normally; it would throw
            // LicenseException if the provider refused the class.
            LicenseManager.Validate(typeof(LessComparison.LessThanPredicate));

            // CurrentContext is static and shared by everything in the process. Saving it lets the
            // finally block put it back even when an assertion inside the try fails.
            var saved = LicenseManager.CurrentContext;
            try
            {
                // When the context reports Enterprise as the saved key, the provider refuses the
                // class; when it reports Basic, the provider accepts it. So acceptance depends on
                // the edition the context hands over.
                LicenseManager.CurrentContext = new EditionContext("Enterprise");
                Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(LessComparison.LessThanPredicate)));
                LicenseManager.CurrentContext = new EditionContext("Basic");
                LicenseManager.Validate(typeof(LessComparison.LessThanPredicate));
            }
            finally
            {
                LicenseManager.CurrentContext = saved;
            }
        }

        [Fact]
        public void BasicRefusesFeatureServicesAndCachedMapServices()
        {
            var gate = new LicenseGate();
            // A feature service is refused and the message names Feature Services. A map service
            // is refused only when IsCached is set; the uncached one returns without throwing.
            var feature = Assert.Throws<UnsupportedServerException>(() => gate.ValidateServiceType(new Service { ServiceType = ServiceType.FeatureServer }));
            Assert.Contains("Feature Services", feature.Message);
            Assert.Throws<UnsupportedServerException>(() => gate.ValidateServiceType(new Service { ServiceType = ServiceType.MapServer, IsCached = true }));
            gate.ValidateServiceType(new Service { ServiceType = ServiceType.MapServer, IsCached = false });
        }

        [Fact]
        public void BasicKeepsFiveLayersAndOnlyDefaultConnectionServicesEnabled()
        {
            var gate = new LicenseGate();
            var onDefault = new Service { Id = 1, ServiceType = ServiceType.MapServer, Connection = new Connection { IsDefault = true } };
            var onOther = new Service { Id = 2, ServiceType = ServiceType.MapServer, Connection = new Connection { IsDefault = false } };
            var featureService = new Service { Id = 3, ServiceType = ServiceType.FeatureServer, Connection = new Connection { IsDefault = true } };
            var services = new List<Service> { onDefault, onOther, featureService };
            // The map service on the default connection stays enabled. The map service on another
            // connection is disabled, and so is the feature service even though it is on the
            // default connection.
            gate.DisableRestrictedServices(services);
            Assert.False(onDefault.IsDisabled);
            Assert.True(onOther.IsDisabled);
            Assert.True(featureService.IsDisabled);

            // Seven layers belong to enabled service 1 and layer 8 to disabled service 2. After
            // the call only ids 1 to 5 are enabled: layers 6 and 7 fall past the limit of five,
            // and layer 8 is disabled.
            var layers = Enumerable.Range(1, 7).Select(i => new Layer { Id = i, ServiceId = 1 })
                .Concat(new[] { new Layer { Id = 8, ServiceId = 2 } }).ToList();
            gate.EnableLayersWithinLimit(layers, services);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, layers.Where(l => !l.IsDisabled).Select(l => l.Id));

            // EnsureLayerEnabled throws for a config built from a disabled layer, and its message
            // contains the layer's name.
            var disabled = new LayerConfig(new Layer { Id = 6, Name = "roads", IsDisabled = true });
            var refused = Assert.Throws<UnsupportedServerException>(() => gate.EnsureLayerEnabled(disabled));
            Assert.Contains("roads", refused.Message);
        }

        /// <summary>
        /// Returns the given edition string as the saved licence key for any type, which is what a
        /// provider receives when it asks the current context for a saved key.
        /// </summary>
        private sealed class EditionContext : LicenseContext
        {
            private readonly string edition;
            public EditionContext(string edition) { this.edition = edition; }
            public override string GetSavedLicenseKey(Type type, System.Reflection.Assembly resourceAssembly) => edition;
        }
    }
}
