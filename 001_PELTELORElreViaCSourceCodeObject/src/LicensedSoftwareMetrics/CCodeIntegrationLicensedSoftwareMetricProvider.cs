/*
 * Reports, per PLC device, how many dynamic C modules each of that device's applications uses.
 * Initialize stores the device guid and runs a calculation for every application whose PLC device
 * matches it. CodeChanged and ObjectAdded recalculate single entries and ObjectRemoved drops them,
 * all in the shared singleton storage. Metrics reads that storage back, keeps only applications
 * that still exist and belong to this device, and Size adds up their counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.LicenseManagement;
using PELTELOR.ElreVia.ObjectManagerUtilities;

namespace PELTELOR.ElreVia.CSourceCodeObject.LicensedSoftwareMetrics
{
    [TypeGuid("{E6388617-5F78-464B-A16E-77AFCDB1D928}")]
    public class CCodeIntegrationLicensedSoftwareMetricProvider : ILicensedSoftwareMetricProvider, IDisplayableLicensedSoftwareMetricsItem
    {
        /// <summary>
        /// Set only by Initialize, so before that call Metrics compares each application's PLC
        /// device against Guid.Empty.
        /// </summary>
        private Guid ourDevice;

        public uint ProductCode => 12296U;

        public string UnitLicenseLimit => Unit;
        public string Unit => Strings.LicenseMetricUnit;
        public double ConversionFactor => 1.0;
        public bool SupportsObjectModified => false;
        public ILicensedSoftwareMetricsCategory Category => null;
        public bool Available => true;

        /// <summary>
        /// The total covers the applications of this device; null sizes
        /// count as zero.
        /// </summary>
        public ulong Size =>
            (from metric in Metrics
                where metric.Size.HasValue
                select metric.Size.Value).Aggregate(0UL, (total, next) => total + next);

        public IEnumerable<ILicensedSoftwareMetric> Metrics
        {
            get
            {
                // Storage entries are keyed by application guid alone, so existence and device
                // ownership are both checked in the primary project.
                int iProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
                foreach (var entry in CCodeIntegrationLicensedSoftwareMetricStorage.Instance.AllMetricsByAppGuid)
                {
                    // Entries for deleted applications or another device's applications stay in
                    // the storage, which all provider instances share, but are skipped here.
                    if (!APEnvironment.ObjectMgr.ExistsObject(iProjectHandle, entry.Key) || !IsApplicationOfOurDevice(iProjectHandle, this.ourDevice, entry.Key))
                    {
                        continue;
                    }
                    IMetaObjectStub metaobject = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, entry.Key);
                    // The stored metric object itself is changed on each enumeration. A renamed
                    // application therefore shows its current name without a recalculation, which
                    // is why ObjectRenamed needs no work.
                    entry.Value.Description = metaobject.Name;
                    yield return entry.Value;
                }
            }
        }

        public IEnumerable<Type> RelevantObjectTypes { get { return new[] { typeof(IApplicationObject) }; } }

        public bool IsRelevantObject(int nProjectHandle, Guid gdObject, Guid gdDevice)
        {
            return true;
        }

        public string Description => Strings.LicenseMetricDescription;

        public Icon Icon => APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.CSourceCodeObject.Resources.CComponent.ico");

        public int SortOrder => 2147483637;

        public bool GenerateCodeRequired => true;

        /// <summary>
        /// An empty application guid is ignored; otherwise the count is rebuilt whatever the value
        /// of bClean.
        /// </summary>
        public void CodeChanged(Guid gdApplication, bool bClean)
        {
            if (gdApplication != Guid.Empty)
            {
                CCodeIntegrationLicensedSoftwareMetricStorage.Instance.Calculate(gdApplication);
            }
        }

        /// <summary>
        /// The copy does not carry the device guid, so it needs Initialize before its Metrics
        /// filter matches this device.
        /// </summary>
        public ILicensedSoftwareMetricProvider Duplicate()
        {
            return new CCodeIntegrationLicensedSoftwareMetricProvider();
        }

        public string GetMetricSizeToolTipText(bool bChildNode)
        {
            return Strings.LicenseMetricTooltip;
        }

        public void Initialize(int iProjectHandle, Guid gdDevice)
        {
            this.ourDevice = gdDevice;
            foreach (IObject application in APEnvironment.ObjectMgrUtilities.GetAllObjects(iProjectHandle, typeof(IApplicationObject)))
            {
                // The null-conditional chain yields null when there is no device manager or the
                // application has no PLC device. Null never equals gdDevice, so such applications
                // are skipped.
                if (APEnvironment.DeviceMgrOrNull?.GetPlcDevice(iProjectHandle, application.MetaObject.ObjectGuid)?.ObjectGuid == gdDevice)
                {
                    CCodeIntegrationLicensedSoftwareMetricStorage.Instance.Calculate(application.MetaObject.ObjectGuid);
                }
            }
        }

        public bool ObjectAdded(Guid gdObject, Guid gdParentObject)
        {
            // Any non-empty guid gets an entry in the storage. Metrics later keeps only entries
            // whose object exists and whose PLC device is this provider's device.
            if (gdObject != Guid.Empty)
            {
                CCodeIntegrationLicensedSoftwareMetricStorage.Instance.Calculate(gdObject);
                return true;
            }
            return false;
        }

        public bool ObjectModified(Guid gdObject)
        {
            return false;
        }

        public bool ObjectRemoved(Guid gdObject)
        {
            // Returns false when no entry was stored for the guid.
            return CCodeIntegrationLicensedSoftwareMetricStorage.Instance.RemoveMetric(gdObject);
        }

        public bool ObjectRenamed(Guid gdObject)
        {
            return true;
        }

        private static bool IsApplicationOfOurDevice(int projectHandle, Guid device, Guid gdApplication)
        {
            IMetaObjectStub deviceStub = APEnvironment.DeviceMgrOrNull?.GetPlcDevice(projectHandle, gdApplication);
            return deviceStub != null && deviceStub.ObjectGuid == device;
        }
    }
}
