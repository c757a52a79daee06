using System;
using System.Globalization;
using System.Text;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Error;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	/// <summary>
	/// C-Source-Code-Object.
	/// </summary>
	[TypeGuid("{B68169FB-0DB7-4E57-BD74-18F373AD8A96}")]
	[StorageVersion("3.5.7.0")]
	public class CSourceCodeObject : GenericObject2, ICSourceCodeObject, IStructuredLanguageModelProvider, ILanguageModelProviderBuildPropertiesControl, IFindReplace2
	{
		#region Local Unique Id Generator

		/// <summary>
		/// Per-object generator for the text document. It is attached again after cloning and
		/// deserializing, because the document is then a new instance (deep duplication or
		/// deserialization).
		/// </summary>
		private IUniqueIdGenerator _idGen = new LocalUniqueIdGenerator();

		#endregion
		#region Stored properties

		/// <summary>
		/// Gets or sets the document object stored in this source code object
		/// </summary>
		[DefaultSerialization("TextDocument")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		[StorageVersion("3.5.7.0")]
		internal ITextDocument TextDocument { get; set; }

		/// <summary>
		/// Gets or sets a boolean value that if <true>, the arrays and the length of the source code object 
		/// are default initialized afer load and not serialized.
		/// </summary>
		[DefaultSerialization("IgnoreForExport")]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[StorageDefaultValue(false)]
		[StorageVersion("3.5.7.0")]
		internal bool IgnoreForExport { get; set; }
		#endregion

		/// <summary>
		/// Gets the source code text of the document.
		/// </summary>
		public string Text
		{
			get { return this.TextDocument.Text; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CSourceCodeObject()
		{
			this.TextDocument = APEnvironment.CreateTextDocument();
			this.TextDocument.SetUniqueIdGenerator(_idGen);
		}
		public override void AfterClone()
		{
			this.TextDocument.SetUniqueIdGenerator(_idGen);
		}
		public override void AfterDeserialize()
		{
			this.TextDocument.SetUniqueIdGenerator(_idGen);
		}
		#region IObject Member

		/// <summary>
		/// Gets or sets the meta object of the object.
		/// </summary>
		public IMetaObject MetaObject { get; set; }

		/// <summary>
		/// Returns an array of embedded objects.
		/// </summary>
		public IEmbeddedObject[] EmbeddedObjects
		{
			get { return null; }
		}
		#endregion

		#region ICSourceCodeObject member
		/// <summary>
		/// Indicates whether the object accepts a child object of a given type as child in the object hierarchie.
		/// </summary>
		/// <param name="childObjectType">Type of the child object.</param>
		/// <returns>Returns <code>true</code> if the object accepts a child of the specified type, <code>false</code> otherwise.</returns>
		public bool AcceptsChildObject(Type childObjectType)
		{
			return false;
		}

		/// <summary>
		/// Indicates whether the object accepts a parent object as parent in the object hierarchie.
		/// </summary>
		/// <param name="parentObject">The parent object.</param>
		/// <returns>Returns <code>true</code> if the object accepts the parent object, <code>false</code> otherwise.</returns>
		public bool AcceptsParentObject(IObject parentObject)
		{
			// A C source object may only live below a C source component.
			return (parentObject is ICSourceComponentObject);
		}

		/// <summary>
		/// Checks the children and/or parents of the object against the accepted types.
		/// </summary>
		/// <param name="parentObject">Parent of the object; can be <code>null</code>, parent is not yet determined.</param>
		/// <param name="childObjects">Children of the object; can be <code>null</code> or an empty array, if
		/// the object has no children yet.</param>
		/// <returns>Returns 0, if both, parent and children, are accepted.
		/// Returns greater 0, if the parent is accepted, but some children are not accepted.
		/// Returns smaller 0, if the parent is not accepted.</returns>
		public int CheckRelationships(IObject parentObject, IObject[] childObjects)
		{
			// A null parent means "not yet decided" and is accepted. Any child yields 1, since
			// this object accepts no children at all.
			if (parentObject != null
				&& !(parentObject is ICSourceComponentObject))
			{
				return -1;
			}

			if (childObjects != null
				&& childObjects.Length > 0)
			{
				return 1;
			}

			return 0;
		}

		/// <summary>
		/// Returns a boolean value that indicates whether the object can be renamend by the user.
		/// </summary>
		public bool CanRename
		{
			get { return true; }
		}

		/// <summary>
		/// Verifies the specified name to be used with this object.
		/// </summary>
		/// <returns>Always true.</returns>
		public bool CheckName(string stName)
		{
			return true;
		}

		/// <summary>
		/// This method is called when object has been renamed. Provides an opportunity for objects to make name specific changes.
		/// </summary>
		public void HandleRenamed()
		{
		}

		/// <summary>
		/// Returns a guid that identifies the namespace to which the object belongs.
		/// </summary>
		public Guid Namespace
		{
			get { return Guid.Empty; }
		}		

		#endregion

		#region IPSItemGenObject member

		/// <summary>
		/// Returns the line as a string. The string is prefix by 'Line'
		/// </summary>
		/// <param name="nPosition">position id</param>
		public string GetPositionText(long nPosition)
		{
			long nLine;
			short nOffset;
			PositionHelper.SplitPosition(nPosition, out nLine, out nOffset);
			uint uiLine = (uint)nLine;
			return "Line " + uiLine.ToString();
		}

		/// <summary>
		/// Returns the content of a line or the line part after the position and has a length of nLength.
		/// </summary>
		/// <param name="nPosition">The position.</param>
		/// <param name="nLength">The length of the content,</param>
		/// <param name="bWord">A word will be returned.</param>
		/// <returns>The requested content.</returns>
		public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
		{
			long nLine;
			short nOffset;
			PositionHelper.SplitPosition(nPosition, out nLine, out nOffset);
			int iLine = (int)nLine - 1;
			if (iLine < 0)
				return null;

			try
			{
				// Length 0 asks this method to choose the range: the word around the offset if
				// bWord is set, otherwise the whole line. nPosition and nLength are then updated
				// to describe that range.
				if (nLength == 0)
				{
					if (bWord)
					{
						string s = this.TextDocument.GetLineText(iLine);
						if (string.IsNullOrEmpty(s) || nOffset >= s.Length)
							return null;

						int start = TextUtilities.FindWordStart(s, nOffset, null);
						int end = TextUtilities.FindWordEnd(s, nOffset + 1, null);
						nPosition = PositionHelper.CombinePosition(nLine, (short)start);
						nLength = end - start;
						return s.Substring(start, nLength);
					}
					else
					{
						nPosition = PositionHelper.CombinePosition(nLine, (short)0);
						nLength = this.TextDocument.GetLineLength(iLine);
						return this.TextDocument.GetLineText(iLine);
					}
				}
				else if (nLength > 0)
				{
					// A positive length reads forward from the offset. A negative one reads the
					// |nLength| characters before it, e.g. offset 10 with length -4 reads line
					// columns 6 to 9.
					return this.TextDocument.GetText((this.TextDocument.GetLineStartOffset(iLine) + nOffset), nLength);
				}
				else
				{
					return this.TextDocument.GetText((this.TextDocument.GetLineStartOffset(iLine) + nOffset + nLength), -nLength);
				}
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region ISearchableObject member
		/// <summary>
		/// Gets the unique id generator.
		/// </summary>
		public IUniqueIdGenerator UniqueIdGenerator
		{
			get { return null; }
		}

		/// <summary>
		/// Returns all searchable texts.
		/// </summary>
		/// <returns>Returns all searchable texts.</returns>
		public SearchableTextBlock[] GetSearchableTextBlocks()
		{
			// Covers the whole document, starting at the first line.
			return this.GetSearchableTextBlocks(1, this.TextDocument.Length);
		}

		/// <summary>
		/// Returns all searchable texts in the given range.
		/// </summary>
		/// <returns>Returns all searchable texts in the given range.</returns>
		public SearchableTextBlock[] GetSearchableTextBlocks(long nPosition, int nLength)
		{
			long nLine;
			short nOffset;
			PositionHelper.SplitPosition(nPosition, out nLine, out nOffset);
			// sPos and ePos are absolute document offsets. A negative nLength puts ePos before
			// sPos, and the block below swaps them so the range always runs forward.
			int iLine = (int)nLine - 1;
			int lineStart = this.TextDocument.GetLineStartOffset(iLine);
			int sPos = lineStart + nOffset;
			int ePos = sPos + nLength;

			int ePosLine = this.TextDocument.FindLineByOffset(ePos);

			int start = lineStart;
			int startLine = iLine;
			int endLine = ePosLine;
			int rangeStart = sPos;
			int rangeEnd = ePos;
			if (rangeStart > rangeEnd)
			{
				start = this.TextDocument.GetLineStartOffset(ePosLine);
				startLine = ePosLine;
				endLine = iLine;
				rangeStart = ePos;
				rangeEnd = sPos;
				nLength = -nLength;
			}
			var b = new SearchableTextBlock();

			b.Text = RepN((char)0, rangeStart - start) + this.TextDocument.GetText(rangeStart, nLength);

			int cnt = endLine - startLine + 1;
			b.PositionIds = new long[cnt];
			b.PositionOffsets = new int[cnt];

			for (int l = startLine; l <= endLine; l++)
			{
				int i = l - startLine;
				// Ids are the 1-based line numbers, and offsets give where each line starts within
				// Text.
				b.PositionIds[i] = l + 1;
				b.PositionOffsets[i] = this.TextDocument.GetLineStartOffset(l) - start;
			}
			return new[] { b };
		}

		// additional method for Compact Compliency
		private static string RepN(char c, int N)
		{
			// N of 0 yields an empty string.
			var sb = new StringBuilder(N);
			for (int i = 0; i != N; i++)
				sb.Append(c);
			return sb.ToString();
		}

		/// <summary>
		/// Replaces a text region at a defined position by a defined replacement.
		/// </summary>
		/// <param name="nPosition">The position of the text region to be replaced.</param>
		/// <param name="nLength">The length of the text region to be replaced.</param>
		/// <param name="stReplacement">The replacement for the region to be replaced.</param>
		public void Replace(long nPosition, int nLength, string stReplacement)
		{
			long nLine;
			short nOffset;
			PositionHelper.SplitPosition(nPosition, out nLine, out nOffset);
			int iLine = (int)nLine - 1;
			if (iLine >= 0)
			{
				int index = this.TextDocument.GetLineStartOffset(iLine) + nOffset;
				this.TextDocument.Remove(index, nLength);
				this.TextDocument.Insert(index, stReplacement);
			}
		}
		#endregion

		#region ILanguageModelProvider member

		/// <summary>
		/// Returns the IEC language model as a text.
		/// </summary>
		/// <returns>the language model as a text</returns>
		public string GetLanguageModel()
		{
			return string.Empty;
		}
		#endregion
		#region IStructuredLanguageModelProvider Member

		/// <summary>
		/// Creates the build result at the structred language Object.
		/// </summary>
		/// <param name="lmbuilder">The language model builder.</param>
		/// <returns>The created language model.</returns>
		public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
		{
			// Stub FUNCTION header with no inputs. {0} takes the unique name, and the doubled
			// braces stay single braces after string.Format.
			string snippet = @"{{implicit on}}FUNCTION {0}
VAR_INPUT
END_VAR
{{implicit off}}
";			
			Guid deviceGuid;
			Guid applicationGuid;
			GetParentGuids(out deviceGuid, out applicationGuid);
			ILanguageModelBuilder5 builder = (ILanguageModelBuilder5)lmbuilder;
			ILanguageModel lmt = builder.CreateLanguageModel(applicationGuid, deviceGuid, this.MetaObject.ObjectGuid,
				string.Empty);

			// The name combines the parent, this object and a hash of the source path, so equally
			// named files in different folders still give distinct POUs.
			string name = CreateUniqueSignatureName();
			ILMPOU pou = builder.CreatePou(name, this.MetaObject.ObjectGuid);

			ISequenceStatement interfaceAttributesStmt = builder.CreateSequenceStatement(null);
			// The checksum attribute carries a CRC32 of the current text, so any edit to the C
			// code changes the generated interface.
			interfaceAttributesStmt.AddStatement(builder.CreatePragmaAttributeStatement(null,
				"omit_uptodate_check", string.Empty));
			interfaceAttributesStmt.AddStatement(builder.CreatePragmaAttributeStatement(null,
				"uptodate_check_checksum", CalculateChecksum().ToString()));

			interfaceAttributesStmt.AddStatement(builder.ParseInterfaceSnippet(
				string.Format(CultureInfo.InvariantCulture, snippet, name), false));

			pou.Interface = interfaceAttributesStmt;
			lmt.AddPou(pou);
			return lmt;
		}

		private string CreateUniqueSignatureName()
		{
			IMetaObject parent = APEnvironment.ObjectMgr.GetObjectToRead(MetaObject.ProjectHandle,
			MetaObject.ParentObjectGuid);
			// Dots, spaces and hyphens become underscores. E.g. parent "my-lib", file "main.c" and
			// a path hash of 1A2B give "__my_lib_main_c_1A2B".
			string componentIdent = CreateValidIECIdent(this.MetaObject.Name);
			string parentIdent = CreateValidIECIdent(parent.Name);
			IPSNode2 objectNode = APEnvironment.ObjectMgr.GetProjectStructure(MetaObject.ProjectHandle).FindNode(MetaObject.ObjectGuid,
				true) as IPSNode2;
			string sourcePath = ComponentBuilding.SourceFileCollector.GetFilePath((ICComponentObjectCommon)parent.Object,
				objectNode, '.');
			return string.Format("__{0}_{1}_{2:X}", parentIdent, componentIdent, sourcePath.GetHashCode());
		}

		private string CreateValidIECIdent(string name)
		{
			return name.Replace(".", "_").Replace(" ", "_").Replace("-", "_");
		}

		static CSourceCodeObject()
		{
			// The handler is registered once per type, so every object added to any project passes
			// through OnObjectAdded.
			APEnvironment.ObjectMgr.ObjectAdded += OnObjectAdded;
		}

		private static void OnObjectAdded(object sender, ObjectEventArgs e)
		{
			if (e.ObjectGuid == Guid.Empty)
				return;

			IMetaObjectStub stubMo = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
			// Only C source objects are opened for modification; all others return before anything
			// is touched.
			if (!typeof(ICSourceCodeObject).IsAssignableFrom(stubMo.ObjectType))
				return;
			// Any failure is swallowed, and the object keeps the build properties it had.
			try
			{
				IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(e.ProjectHandle, e.ObjectGuid);
				if (mo == null)
					return;

				CSourceCodeObject cOvjectToModify = mo.Object as CSourceCodeObject;
				if (cOvjectToModify != null)
				{
					IBuildProperty2 buildProperty = mo.GetProperty(APEnvironment.BuildPropertyTypeGuid) as IBuildProperty2;
					if (buildProperty == null)
					{
						buildProperty = APEnvironment.CreateBuildProperty();
						mo.AddProperty(buildProperty);
					}
					// LinkAlways is forced on so the stub is always linked. The properties dialog
					// does not offer this setting, since LinkAlwaysEnabled is false.
					buildProperty.LinkAlways = true;
				}
				// The commit runs for every object opened here, which also releases it when it was
				// not a CSourceCodeObject.
				APEnvironment.ObjectMgr.SetObject(mo, true);
			}
			catch
			{
			}
		}

		private void GetParentGuids(out Guid deviceGuid, out Guid applicationGuid)
		{
			deviceGuid = Guid.Empty;
			applicationGuid = Guid.Empty;

			IMetaObjectStub parentMo =
				APEnvironment.ObjectMgr.GetMetaObjectStub(this.MetaObject.ProjectHandle, this.MetaObject.ObjectGuid);
			// Walks up to the root. The nearest application and the nearest device ancestor win,
			// because each guid is set only while it is still empty. Either guid stays Guid.Empty
			// if no such ancestor exists.
			while (parentMo.ParentObjectGuid != Guid.Empty)
			{
				parentMo = APEnvironment.ObjectMgr.GetMetaObjectStub(this.MetaObject.ProjectHandle, parentMo.ParentObjectGuid);
				if (typeof (IApplicationObject).IsAssignableFrom(parentMo.ObjectType) &&
					    applicationGuid == Guid.Empty)
				{
					applicationGuid = parentMo.ObjectGuid;
				}
				else
				if (typeof (IDeviceObject).IsAssignableFrom(parentMo.ObjectType)
					&& deviceGuid == Guid.Empty)
				{
					deviceGuid = parentMo.ObjectGuid;
				}
			}
		}

		private uint CalculateChecksum()
		{
			var crc = new CRCSum();
			// CRC32 over the text bytes in the system default code page.
			byte[] sourceCodeBytes = Encoding.Default.GetBytes(Text);

			return crc.CRC32Finish(sourceCodeBytes, sourceCodeBytes.Length);
		}

		#endregion
		#region ILanguageModelProviderBuildPropertiesControl Members

		/// <summary>
		/// Indicates whether the build property dialog is shown for the given object.
		/// </summary>
		public bool ShowPropertiesDialog
		{
			get { return true; }
		}

		/// <summary>
		/// Indicates whether the build properties are shown in the property dialog for the given object.
		/// </summary>
		public bool ExcludeFromBuildEnabled
		{
			get { return false; }
		}

		/// <summary>
		/// Indicates whether the build properties are shown in the property dialog for the given object.
		/// </summary>
		public bool ExternalEnabled
		{
			get { return false; }
		}

		/// <summary>
		/// Indicates whether the build properties are shown in the property dialog for the given object.
		/// </summary>
		public bool EnableSystemCallEnabled
		{
			get { return false; }
		}

		/// <summary>
		/// Indicates whether the build properties are shown in the property dialog for the given object.
		/// </summary>
		public bool LinkAlwaysEnabled
		{
			get { return false; }
		}

		/// <summary>
		/// Indicates whether the build properties are shown in the property dialog for the given object.
		/// </summary>
		public bool CompilerDefinesEnabled
		{
			get { return false; }
		}
		#endregion

		/// <summary>
		/// Replaces the whole text of the document by the given source code.
		/// </summary>
		internal void ImportText(string sourceCode)
		{
			this.TextDocument.Text = sourceCode;
		}
	}
}
