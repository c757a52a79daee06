/*
 * Keeps one metric per application guid in a process-wide singleton that the providers read and
 * write. Calculate creates the entry on first use, then sets its Size to the number of dynamic
 * modules reported by a fresh CSourceComponentManager, or to null when there is no compile
 * context. RemoveMetric deletes the entry.
 */
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.CSourceCodeObject.LicensedSoftwareMetrics
{
    internal class CCodeIntegrationLicensedSoftwareMetricStorage
    {
        public Dictionary<Guid, CCodeIntegrationLicensedSoftwareMetric> AllMetricsByAppGuid => _softwaremetricByApplications;

        private readonly Dictionary<Guid, CCodeIntegrationLicensedSoftwareMetric> _softwaremetricByApplications = new Dictionary<Guid, CCodeIntegrationLicensedSoftwareMetric>();

        private CCodeIntegrationLicensedSoftwareMetricStorage()
        {}

        internal void Calculate(Guid applicationGuid)
        {
            if (!_softwaremetricByApplications.ContainsKey(applicationGuid))
            {
                _softwaremetricByApplications[applicationGuid] = new CCodeIntegrationLicensedSoftwareMetric();
            }

            // Example: an application that was never compiled has no compile context, so its Size
            // becomes null and the provider's total counts it as zero.
            if (APEnvironment.LanguageModelMgr.GetCompileContext(applicationGuid) == null)
            {
                _softwaremetricByApplications[applicationGuid].Size = null;
            }
            else
            {
                var manager = new CSourceComponentManager();
                var dynamicModules = manager.GetDynamicModules(applicationGuid);
                ulong count = (ulong)dynamicModules.Length;

                _softwaremetricByApplications[applicationGuid].Size = count;
            }
        }

        internal bool RemoveMetric(Guid applicationGuid)
        {
            return _softwaremetricByApplications.Remove(applicationGuid);
        }

        internal static CCodeIntegrationLicensedSoftwareMetricStorage Instance { get; } = new CCodeIntegrationLicensedSoftwareMetricStorage();
    }
}
