/*
 * Offers the C build settings page for C source component objects. AcceptsObjectType filters by
 * type, and Create walks up the object tree to the nearest device and asks
 * WinControlComponentBuilderFactory whether that device is accepted. When there is no device
 * ancestor, the page is always offered; when the device is refused, Create returns null.
 */
using System;
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.CSourceComponentBuilder.Resources;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  [TypeGuid("{0D19DB2F-4C31-4986-9891-4D367B3AE221}")]
  internal class SettingsViewFactory : IPropertiesEditorViewFactory
  {
    #region IPropertiesEditorViewFactory Members

    public IPropertiesEditorView Create(IMetaObjectStub mos)
    {
      bool acceptDevice = true;
      IDeviceIdentification devIdent = GetDeviceIdentification(mos.ProjectHandle, mos.ObjectGuid);
      if (devIdent != null)
        acceptDevice = WinControlComponentBuilderFactory._AcceptsDevice(devIdent);

      if (acceptDevice)
        return new SettingsDialog();
      else
        return null;
    }


    #endregion

    #region IEditorViewFactory Members

    public string Name
    {
      get { return Strings.SettingsControlFactory_Name; }
    }

    public string Description
    {
      get { return Strings.SettingsControlFactory_Descr; }
    }

    public Icon SmallIcon
    {
      get { return null;}
    }

    public Icon LargeIcon
    {
      get { return this.SmallIcon; }
    }

    /// <summary>
    /// Only the main object type counts; the embedded types are ignored.
    /// </summary>
    public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
    {
      if (objectType == null)
        return false;

      if (typeof(ICSourceComponentObject).IsAssignableFrom(objectType))
        return true;

      return false;
    }

    #endregion

    private static IDeviceIdentification GetDeviceIdentification(int nProjectHandle, Guid objectGuid)
    {
      IMetaObjectStub device = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid);
      // The starting object itself is never tested, because each step moves to the parent before
      // the device check. The loop ends with null at an object whose parent Guid is empty.
      while (device.ParentObjectGuid != Guid.Empty)
      {
        device = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, device.ParentObjectGuid);
        if (typeof(IDeviceObject).IsAssignableFrom(device.ObjectType))
        {
          // take the device identification from the device properties
          foreach (IObjectProperty devProp in device.Properties)
          {
            IDeviceProperty deviceProperty = devProp as IDeviceProperty;
            if (deviceProperty != null)
              return deviceProperty.DeviceIdentification;
          }
          // we did not find the device properties in the tree, now try to get it directly
          IDeviceObject devObject = (IDeviceObject)APEnvironment.ObjectMgr.GetObjectToRead(device.ProjectHandle, device.ObjectGuid).Object;
          IDeviceObject5 devObject5 = devObject as IDeviceObject5;
          if (devObject5 != null)
            return devObject5.DeviceIdentificationNoSimulation;
          return devObject.DeviceIdentification;
        }
      }
      return null;
    }
  }
}
