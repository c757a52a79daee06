// Stand-in of the ElreVia host IDE: licensed software metrics contracts. Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PELTELOR.ElreVia.LicenseManagement
{
	public interface ILicensedSoftwareMetric
	{
		Icon Icon { get; }
		string Description { get; }
		ulong? Size { get; }
		string Unit { get; }
		Guid ObjectGuid { get; }
		IEnumerable<ILicensedSoftwareMetric> SubMetrics { get; }
	}

	public interface ILicensedSoftwareMetricsCategory { }

	public interface ILicensedSoftwareMetricProvider
	{
		uint ProductCode { get; }
		string UnitLicenseLimit { get; }
		string Unit { get; }
		double ConversionFactor { get; }
		bool SupportsObjectModified { get; }
		ILicensedSoftwareMetricsCategory Category { get; }
		bool Available { get; }
		ulong Size { get; }
		IEnumerable<ILicensedSoftwareMetric> Metrics { get; }
		IEnumerable<Type> RelevantObjectTypes { get; }
		bool IsRelevantObject(int projectHandle, Guid objectGuid, Guid deviceGuid);
		bool GenerateCodeRequired { get; }
		void CodeChanged(Guid applicationGuid, bool clean);
		ILicensedSoftwareMetricProvider Duplicate();
		string GetMetricSizeToolTipText(bool childNode);
		void Initialize(int projectHandle, Guid deviceGuid);
		bool ObjectAdded(Guid objectGuid, Guid parentGuid);
		bool ObjectModified(Guid objectGuid);
		bool ObjectRemoved(Guid objectGuid);
		bool ObjectRenamed(Guid objectGuid);
	}

	public interface IDisplayableLicensedSoftwareMetricsItem
	{
		string Description { get; }
		Icon Icon { get; }
		int SortOrder { get; }
	}
}
