/*
 * Holds one application's license count as a settable Size. The provider fills Description with
 * the application's name. ObjectGuid is empty and there are no sub-metrics, so each entry is a
 * leaf.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.LicenseManagement;

namespace PELTELOR.ElreVia.CSourceCodeObject.LicensedSoftwareMetrics
{
    public class CCodeIntegrationLicensedSoftwareMetric : ILicensedSoftwareMetric
    {
        public Icon Icon => APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.CSourceCodeObject.Resources.ApplicationSmall.ico");

        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Null when the application had no compile context at its last calculation.
        /// </summary>
        public ulong? Size { get; set; }

        public string Unit => Strings.LicenseMetricUnit;

        public Guid ObjectGuid { get; } = Guid.Empty;

        public IEnumerable<ILicensedSoftwareMetric> SubMetrics => new ILicensedSoftwareMetric[] { };
    }
}
