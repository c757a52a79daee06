/*
 * Supplies the rows of the device-to-object-file table. ObjectToDeviceMappingModel holds one flat
 * DeviceNode per entry, each pairing a device identification with a StoredDynamicObject. Rows come
 * in from a stored mapping dictionary or from a file read from disk, leave through RemoveNodes,
 * and GetMappings turns the current rows back into a new dictionary; each add or remove raises
 * Changed. DeviceNode is read-only and has no children. Its five columns come from the device
 * description when one is known and from the raw identification otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.Compiler;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls.Collections;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	class ObjectToDeviceMappingModel : AbstractTreeTableModel
	{
		internal ObjectToDeviceMappingModel() : base()
		{
			// The five columns are fixed in this order, and DeviceNode.GetValue must serve exactly
			// these indices, 0 to 4.
			base.UnderlyingModel.AddColumn(Strings.ObjectToDeviceMappingModel_DevName, HorizontalAlignment.Left, IconLabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			base.UnderlyingModel.AddColumn(Strings.ObjectToDeviceMappingModel_DevVersion, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			base.UnderlyingModel.AddColumn(Strings.ObjectToDeviceMappingModel_Filename, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);			
			base.UnderlyingModel.AddColumn(Strings.ObjectToDeviceMappingModel_ComponentName, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
			base.UnderlyingModel.AddColumn(Strings.ObjectToDeviceMappingModel_FileSize, HorizontalAlignment.Right, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
		}

		/// <summary>
		/// Replaces the existing rows. Changed is raised for each row, so the
		/// dialog suppresses write-back while loading.
		/// </summary>
		internal void AddMappings(LDictionary<IDeviceIdentification, StoredDynamicObject> mappings)
		{
			base.UnderlyingModel.ClearRootNodes();
			DeviceNode node = null;
			foreach (var kv in mappings)
			{
				// Whatever description the repository returns is kept; GetValue falls back to the
				// identification when it is null.
				var devdesc = APEnvironment.DeviceRepository.GetDevice(kv.Key);
				node = new DeviceNode(this, devdesc, kv.Key, kv.Value);
				base.UnderlyingModel.AddRootNode(node);
				this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
			}
		}

		/// <summary>
		/// Reads the whole file into memory and stores only its file name, not its directory, keyed
		/// by the device's own identification. A missing file returns false and leaves the model
		/// unchanged.
		/// </summary>
		internal bool AddObjectForDevice(IDeviceDescription devdesc, string objectFilePath, string componentName)
		{
			if (AuthFile.Exists(objectFilePath))
			{
				var dynObject = new StoredDynamicObject(AuthFile.ReadAllBytes(objectFilePath), Path.GetFileName(objectFilePath), componentName);
				var node = new DeviceNode(this, devdesc, devdesc.DeviceIdentification, dynObject);
				base.UnderlyingModel.AddRootNode(node);
				this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a new dictionary in row order from the root nodes, taking each key from the
		/// node's DeviceIdentification property.
		/// </summary>
		internal LDictionary<IDeviceIdentification, StoredDynamicObject> GetMappings()
		{
			LDictionary<IDeviceIdentification, StoredDynamicObject> mappings = new LDictionary<IDeviceIdentification, StoredDynamicObject>();
			for (int i = 0; i < base.UnderlyingModel.Sentinel.ChildCount; i++)
			{
				var node = base.UnderlyingModel.Sentinel.GetChild(i) as DeviceNode;
				mappings.Add(node.DeviceIdentification, node.DynamicObject);
			}
			return mappings;
		}

		/// <summary>
		/// Each removed node raises its own Changed, so the dialog writes the mapping back once per
		/// removed row.
		/// </summary>
		internal void RemoveNodes(IEnumerable<DeviceNode> nodes)
		{
			foreach (var node in nodes)
			{
				base.UnderlyingModel.RemoveRootNode(node);
				this.RaiseChanged(new TreeTableModelEventArgs(null, -1, node));
			}
		}
	}

	class DeviceNode : ITreeTableNode2
	{
		private IDeviceDescription _devdesc = null;
		private IDeviceIdentification _devid = null;
		private StoredDynamicObject _dynObj = null;
		private ObjectToDeviceMappingModel _model = null;
		private Image _devIcon = null;

		/// <summary>
		/// Fallback icon shared by all rows, created once for the class.
		/// </summary>
		static Bitmap DEFAULT_DEV_ICON = Bitmap.FromHicon(PELTELOR.ElreVia.CSourceCodeObject.Resources.Resources.DeviceIconSmall.Handle);

		internal DeviceNode(ObjectToDeviceMappingModel model, IDeviceDescription devdesc, IDeviceIdentification devid, StoredDynamicObject dynObj)
		{
			_devdesc = devdesc;
			_devid = devid;
			_model = model;
			_dynObj = dynObj;
		}

		/// <summary>
		/// Wraps the stored identification in a new DeviceIdentification on every call instead of
		/// returning the field.
		/// </summary>
		internal IDeviceIdentification DeviceIdentification
		{
			get
			{
				return new DeviceIdentification(_devid);
			}
		}

		internal StoredDynamicObject DynamicObject
		{
			get
			{
				return _dynObj;
			}
		}

		public string GetToolTipText(int nColumnIndex)
		{
			return string.Empty;
		}

		public int ChildCount
		{
			get
			{
				return 0;
			}
		}

		public ITreeTableNode GetChild(int nIndex)
		{
			throw new ArgumentOutOfRangeException("nIndex");
		}

		public int GetIndex(ITreeTableNode node)
		{
			return -1;
		}

		/// <summary>
		/// Column 0 pairs an icon with a name: the device's name and icon when a description
		/// exists, else text such as "ID: 4096; Type: 2" with the shared default icon. Columns 1 to
		/// 4 give version, file name, component name and content size in bytes, and any other index
		/// throws.
		/// </summary>
		public object GetValue(int nColumnIndex)
		{
			switch (nColumnIndex)
			{
				case 0:
					Image img = DEFAULT_DEV_ICON;
					string name = string.Format("ID: {0}; Type: {1}", _devid.Id, _devid.Type);
					if (_devdesc != null)
					{
						name = _devdesc.DeviceInfo.Name;
						if (_devdesc.DeviceInfo.Icon != null)
						{
							// The bitmap is created once per row.
							img = _devIcon ?? (_devIcon = Bitmap.FromHicon(_devdesc.DeviceInfo.Icon.Handle));
						}
					}
					return new IconLabelTreeTableViewCellData(img, name);
				case 1:
					return _devid.Version;
				case 2:
					return _dynObj.Filename;
				case 3:
					return _dynObj.ComponentName;
				case 4:
					return _dynObj.Content.Length;
				default:
					throw new ArgumentOutOfRangeException("nColumnIndex");
			}
		}

		public bool HasChildren
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// No cell can be edited, which is why SetValue and SwapChildren do nothing.
		/// </summary>
		public bool IsEditable(int nColumnIndex)
		{
			return false;
		}

		public ITreeTableNode Parent
		{
			get
			{
				return null;
			}
		}

		public void SetValue(int nColumnIndex, object value)
		{
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
		}
	}
}
