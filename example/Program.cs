// The host example: a console program standing in for the ElreVia IDE. It loads the two plug-in assemblies into the
// host stand-in, reads one command per line on standard input and does the host's part for each (the commands: Run below).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ImplementationObject;
using PELTELOR.ElreVia.LicenseManagement;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.VarDeclObject;
using PELTELOR.ElreVia.VersionCompatibilityManager;
using CM = PELTELOR.ElreVia.Core.ComponentModel.ComponentModel;

namespace PELTELOR.ElreVia.Example
{
	static class Program
	{
		/// <summary>
		/// The two plug-in assemblies. PlugIns uses them to keep only the instances that come from
		/// these assemblies.
		/// </summary>
		static Assembly[] s_plugIns;

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			s_plugIns = new[] { typeof(CComponentObjectFactory).Assembly, Assembly.Load("PELTELOR.ElreVia.CSourceComponentBuilder") };
			HostStandIn.Start(s_plugIns);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				// Splits the line into arguments. A double-quoted run becomes one argument without
				// its quotes and may be empty; anything else is split on whitespace. For example,
				// add "" CFactory "A B" yields add, an empty string, CFactory and A B.
				string[] a = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
					.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
				// Blank lines and lines whose first argument starts with # are skipped as
				// comments.
				if (a.Length == 0 || a[0].StartsWith("#"))
					continue;
				// When input comes from a file or pipe, each command is echoed so the output reads
				// as a transcript.
				if (Console.IsInputRedirected)
					Console.WriteLine("> " + line);
				if (a[0] == "quit")
					break;
				try
				{
					HostStandIn.Engine.RunPosted();
					Run(a);
				}
				catch (Exception e)
				{
					// Failures from reflective calls arrive wrapped in TargetInvocationException,
					// so the inner exception is printed instead. An exception ends only the
					// current command, and the loop goes on with the next line.
					Exception x = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
					Console.WriteLine("error: " + x.GetType().Name + ": " + x.Message);
				}
			}
		}

		/// <summary>
		/// Dispatches one parsed command on a[0]. A missing argument surfaces as
		/// IndexOutOfRangeException and an unknown path as ArgumentException from Need; Main prints
		/// both.
		/// </summary>
		static void Run(string[] a)
		{
			switch (a[0])
			{
				case "project":
					HostStandIn.CreateProject(a[1]);
					Console.WriteLine("project " + HostStandIn.Engine.Projects.PrimaryProject.Path);
					break;
				case "device":
					// The third argument must parse as an int, otherwise int.Parse throws
					// FormatException. The sixth argument is optional and becomes an empty string.
					HostStandIn.AddDevice(a[1], int.Parse(a[2]), a[3], a[4], a.ElementAtOrDefault(5) ?? "");
					break;
				case "app":
					Need(a[1]);
					HostStandIn.AddApplication(a[1], a[2]);
					break;
				case "pou":
					Need(a[1]);
					IObjectFactory pouFactory = CM.Singleton.CreateAll<IPOUObjectFactory>().First();
					// The whole text of the file named by a[3] goes to the factory, and a[2]
					// becomes the new object's name under a[1].
					IObject pou = pouFactory.Create(new[] { Guid.Empty.ToString(), "{8A1E6C53-2F0B-4D7A-B1C4-6E9F0A2B3C71}", null, File.ReadAllText(a[3]), "4" });
					HostStandIn.AddObject(a[1], pou, a[2]);
					break;
				case "add":
					Add(a);
					break;
				case "select":
					foreach (string path in a.Skip(1))
						Need(path);
					HostStandIn.Select(a.Skip(1).ToArray());
					break;
				case "run":
					// Matches the command whose BatchCommand equals the next two arguments. For
					// example, run x y 1 2 finds BatchCommand {x, y} and passes {1, 2} to
					// ExecuteBatch.
					IStandardCommand cmd = PlugIns<IStandardCommand>().FirstOrDefault(c => c.BatchCommand != null && c.BatchCommand.SequenceEqual(a.Skip(1).Take(2)));
					if (cmd == null)
						Console.WriteLine("no command " + a[1] + " " + a[2]);
					else
					{
						// The menu would hide it; a batch call still reaches the command.
						if (!cmd.IsVisible(true))
							Console.WriteLine(cmd.Name + ": not visible in the menu here");
						cmd.ExecuteBatch(a.Skip(3).ToArray());
					}
					break;
				case "compile":
					Console.WriteLine("compile " + (HostStandIn.LanguageModelManager.Compile(Need(a[1]).ObjectGuid) ? "ok" : "failed"));
					break;
				case "modules":
					Modules(Need(a[1]));
					break;
				case "rename":
					IMetaObject renamed = Need(a[1]);
					HostStandIn.ObjectManager.RenameObject(renamed.ProjectHandle, renamed.ObjectGuid, a[2]);
					break;
				case "open":
					Open(Need(a[1]), a.ElementAtOrDefault(2));
					break;
				case "properties":
					Properties(Need(a[1]), a.ElementAtOrDefault(2));
					break;
				case "print":
					Print(Need(a[1]), a[2]);
					break;
				case "environment":
					Environment();
					break;
				case "attributes":
					foreach (IAttributeProvider p in PlugIns<IAttributeProvider>())
						foreach (IAttribute at in p.ProvidedAttributes)
							Console.WriteLine(at.Name + ": " + (at as ICheckedAttribute)?.Description);
					break;
				case "tree":
					foreach (IPSNode n in HostStandIn.ObjectManager.GetProjectStructure(HostStandIn.Engine.Projects.PrimaryProject.Handle).GetNodes())
						Tree(n, "");
					break;
				case "text":
					Console.WriteLine(Text(Need(a[1]).Object));
					break;
				case "messages":
					foreach (var m in HostStandIn.MessageStorage.Messages)
						Console.WriteLine("[{0}] {1}: {2}", m.Key?.Text, m.Value.Severity, m.Value.Text);
					break;
				default:
					Console.WriteLine("unknown command: " + a[0]);
					break;
			}
		}

		/// <summary>New instances of the plug-in classes implementing T (the host's own classes left out).</summary>
		static IEnumerable<T> PlugIns<T>() => CM.Singleton.CreateAll<T>().Where(o => s_plugIns.Contains(o.GetType().Assembly));

		/// <summary>
		/// Resolves a path to its object or throws. Main prints the failure as "error:
		/// ArgumentException: no object …".
		/// </summary>
		static IMetaObject Need(string path) => HostStandIn.Find(path) ?? throw new ArgumentException("no object " + path);

		/// <summary>The host's add-object: the factory's wizard page in a dialog, then Create, add, ObjectCreated.</summary>
		static void Add(string[] a)
		{
			// An empty first argument, written "", means no parent, and the factory is then asked
			// whether it accepts a null parent.
			IMetaObject parent = a[1].Length == 0 ? null : Need(a[1]);
			// A factory can be named by its simple or its full type name.
			IObjectFactory f = PlugIns<IObjectFactory>().FirstOrDefault(x => x.GetType().Name == a[2] || x.GetType().FullName == a[2]);
			if (f == null)
			{
				Console.WriteLine("no factory " + a[2]);
				return;
			}
			if (!f.AcceptsParentObject(parent?.Object))
			{
				Console.WriteLine(f.Name + " cannot be added under " + a[1]);
				return;
			}
			Control page = f.WizardPage, nameControl = f.ObjectNameControl;
			if (nameControl != null)
				nameControl.Text = a[3];
			// The remaining arguments are Name=Value settings for controls on the wizard page,
			// found by name among all nested controls. A CheckBox takes bool.Parse of the value,
			// and any other control takes it as Text. A setting without '=' makes Substring throw.
			foreach (string setting in a.Skip(4))
			{
				int eq = setting.IndexOf('=');
				Control c = page?.Controls.Find(setting.Substring(0, eq), true).FirstOrDefault();
				if (c is CheckBox check)
					check.Checked = bool.Parse(setting.Substring(eq + 1));
				else if (c != null)
					c.Text = setting.Substring(eq + 1);
				else
					Console.WriteLine("no control " + setting.Substring(0, eq));
			}
			// The settings are applied before the dialog opens, so the user sees them and may
			// still change them or cancel. Without a wizard page, the object is created directly.
			if (page != null)
				using (Form dialog = Dialog(page, f.Name, true))
					if (dialog.ShowDialog() != DialogResult.OK)
					{
						Console.WriteLine("cancelled");
						return;
					}
			// Text in the factory's name control takes precedence over the argument. ObjectCreated
			// runs only after the object has been added, using its handle and guid.
			IMetaObject mo = HostStandIn.AddObject(a[1], f.Create(), nameControl?.Text ?? a[3]);
			f.ObjectCreated(mo.ProjectHandle, mo.ObjectGuid);
			Console.WriteLine("added " + HostStandIn.ObjectManager.GetFullName(mo.ProjectHandle, mo.ObjectGuid));
		}

		/// <summary>A window holding page with OK and Cancel (or only Close); the page is taken out again when the window closes.</summary>
		static Form Dialog(Control page, string title, bool okCancel)
		{
			// The window is at least 320 pixels wide and 36 pixels taller than the page, the
			// height of the button strip. For example, a 200×300 page gives a 320×336 client area.
			Size size = new Size(Math.Max(page.Width, 320), page.Height + 36);
			Form form = new Form { Text = title, ClientSize = size, StartPosition = FormStartPosition.CenterScreen };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			// Cancel is added first, so with right-to-left flow it sits at the right edge and OK
			// sits to its left.
			Button cancel = new Button { Text = okCancel ? "Cancel" : "Close", DialogResult = DialogResult.Cancel, TabIndex = 1 };
			buttons.Controls.Add(cancel);
			form.CancelButton = cancel;
			if (okCancel)
			{
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, TabIndex = 0 };
				buttons.Controls.Add(ok);
				form.AcceptButton = ok;
			}
			page.Dock = DockStyle.Fill;
			form.Controls.Add(page);
			form.Controls.Add(buttons);
			// The page is removed from the form when it closes, so disposing the form does not
			// dispose the plug-in's control with it.
			form.FormClosed += (s, e) => form.Controls.Remove(page);
			return form;
		}

		/// <summary>Shows the window, saves a picture of it and closes it.</summary>
		static void Picture(Form form, string png)
		{
			form.Show();
			// Pumps messages for about half a second (10 × 50 ms) so the window is painted before
			// the screen is copied.
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			using (Bitmap bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
			{
				// The pixels are copied from the screen, so only what is visible in the client
				// area ends up in the picture.
				using (Graphics g = Graphics.FromImage(bmp))
					g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
				bmp.Save(png, ImageFormat.Png);
			}
			form.Close();
			Console.WriteLine("picture " + Path.GetFullPath(png));
		}

		static IEditorView OpenView(IMetaObject mo)
		{
			// The view factory is chosen by the object's type together with the types of its
			// embedded objects, or no types when there are none.
			Type[] embedded = mo.Object.EmbeddedObjects?.Select(e => e.GetType()).ToArray() ?? Type.EmptyTypes;
			IModelessEditorViewFactory f = PlugIns<IModelessEditorViewFactory>().FirstOrDefault(x => x.AcceptsObjectType(mo.Object.GetType(), embedded));
			if (f == null)
				throw new ArgumentException("no view for " + mo.Name);
			IEditorView view = f.Create();
			view.SetObject(mo.ProjectHandle, mo.ObjectGuid);
			// SetObject must come before Reload so the view loads the chosen object.
			view.Reload();
			return view;
		}

		static void Open(IMetaObject mo, string png)
		{
			IEditorView view = OpenView(mo);
			Control c = view.Control;
			// The control is sized to at least 640×480 before the dialog is built, because Dialog
			// takes the window size from the control.
			c.Size = new Size(Math.Max(c.Width, 640), Math.Max(c.Height, 480));
			using (Form form = Dialog(c, view.Caption ?? mo.Name, false))
			{
				if (png != null)
				{
					Picture(form, png);
					// In picture mode the view is closed without saving.
					return;
				}
				form.ShowDialog();
			}
			// The dialog here offers only Close, and the view is saved however the window was
			// closed.
			view.Save(true);
		}

		static void Properties(IMetaObject mo, string png)
		{
			IPropertiesEditorViewFactory f = PlugIns<IPropertiesEditorViewFactory>().FirstOrDefault(x => x.AcceptsObjectType(mo.Object.GetType(), Type.EmptyTypes));
			IPropertiesEditorView view = f?.Create(HostStandIn.ObjectManager.GetMetaObjectStub(mo.ProjectHandle, mo.ObjectGuid));
			if (view == null)
			{
				Console.WriteLine("no properties page for " + mo.Name);
				return;
			}
			// The page receives an ObjectEditor for the same object before SetObject and Reload.
			view.Initialize(new ObjectEditor(mo.ProjectHandle, mo.ObjectGuid));
			view.SetObject(mo.ProjectHandle, mo.ObjectGuid);
			view.Reload();
			using (Form form = Dialog(view.Control, f.Name, true))
			{
				// Changes are saved only when the user confirms with OK; in picture mode nothing
				// is saved.
				if (png != null)
					Picture(form, png);
				else if (form.ShowDialog() == DialogResult.OK)
					view.Save(true);
			}
		}

		static void Print(IMetaObject mo, string png)
		{
			if (!(OpenView(mo) is IPrintableEx printable))
			{
				Console.WriteLine(mo.Name + " cannot be printed");
				return;
			}
			// Only page one is drawn. The 827×1169 bitmap has a 40-pixel margin on every side,
			// which leaves a 747×1089 page rectangle.
			IPrintPainterEx painter = printable.CreatePrintPainter(0, 0);
			using (Bitmap bmp = new Bitmap(827, 1169))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				// A true result means lines remain, but here that is only reported, because no
				// second page is drawn.
				bool more = painter.PrintPage(new PrintContext { Graphics = g, ThisPageRect = new Rectangle(40, 40, 747, 1089) }, out int height);
				bmp.Save(png, ImageFormat.Png);
				Console.WriteLine("page 1 " + Path.GetFullPath(png) + (more ? " (more pages follow)" : ""));
			}
		}

		static void Environment()
		{
			foreach (IVersionSelectionControlProvider p in PlugIns<IVersionSelectionControlProvider>())
			{
				UserControl control = p.GetControl();
				// The cast throws InvalidCastException if a provider's control does not implement
				// IVersionSelectionControl, and that ends the command.
				IVersionSelectionControl selection = (IVersionSelectionControl)control;
				// Providers with nothing new are reported and skipped. The others are initialized
				// and shown, then saved on OK and cancelled otherwise.
				if (!selection.NewVersionAvailable(false))
				{
					Console.WriteLine(p.ProviderName + ": nothing new");
					continue;
				}
				selection.Initialize();
				using (Form form = Dialog(control, p.ProviderName, true))
					if (form.ShowDialog() == DialogResult.OK)
						selection.Save();
					else
						selection.Cancel();
			}
		}

		static void Modules(IMetaObject app)
		{
			foreach (IDynamicModuleProvider p in PlugIns<IDynamicModuleProvider>())
				foreach (IDynamicModule m in p.GetDynamicModules(app.ObjectGuid))
				{
					byte[] data = m.GetDynamicObject();
					// A module that yields no object prints "no object" instead of a size.
					string size = data == null ? "no object" : data.Length + " bytes";
					if (m is ICComponentObject3 c3)
						Console.WriteLine("{0} {1} {2}{3}", c3.ComponentName, c3.Filename, size, c3.IsLibraryObject ? " (library " + c3.LibraryIdentifier + ")" : "");
					else
						Console.WriteLine("{0} {1}", m.DynamicObjectFileExtension, size);
				}
			IMetaObject device = app;
			// Walks up the parents from the application to the first device object. If there is
			// none, device ends as null and the metric providers receive Guid.Empty.
			while (device != null && !(device.Object is IDeviceObject))
				device = HostStandIn.ObjectManager.GetObjectToRead(app.ProjectHandle, device.ParentObjectGuid);
			foreach (ILicensedSoftwareMetricProvider p in PlugIns<ILicensedSoftwareMetricProvider>())
			{
				p.Initialize(app.ProjectHandle, device?.ObjectGuid ?? Guid.Empty);
				Console.WriteLine("metric: {0} {1}", p.Size, p.Unit);
			}
		}

		static void Tree(IPSNode node, string indent)
		{
			// Prints depth first, indenting each level by two more spaces.
			Console.WriteLine(indent + node.GetName(false) + " (" + node.ObjectType.Name + ")");
			foreach (IPSNode child in node.GetNodes())
				Tree(child, indent + "  ");
		}

		static string Text(IObject obj)
		{
			if (obj is ICSourceCodeObject source)
				return source.Text;
			// A POU's text is its declaration text followed by its implementation text. The
			// implementation text is added only for ST implementations.
			if (obj is IPOUObject pou)
				return ((ITextVarDeclObject)pou.Interface).TextDocument.Text + ((pou.Implementation as STImplementationObject)?.TextDocument.Text ?? "");
			if (obj is DUTObject.PlainDUTObject dut)
				return dut.Interface.TextDocument.Text;
			return "(no text: " + obj.GetType().Name + ")";
		}

		/// <summary>
		/// A minimal print context that carries only the page rectangle and the bitmap's Graphics.
		/// </summary>
		class PrintContext : IPrintContext
		{
			public Rectangle ThisPageRect { get; set; }
			public Graphics Graphics { get; set; }
		}

		/// <summary>The editor the host gives a properties page: the object itself, read and written through the object manager.</summary>
		class ObjectEditor : IEditor
		{
			public ObjectEditor(int projectHandle, Guid objectGuid) { ProjectHandle = projectHandle; ObjectGuid = objectGuid; }
			public int ProjectHandle { get; private set; }
			public Guid ObjectGuid { get; private set; }
			public void SetObject(int projectHandle, Guid objectGuid) { ProjectHandle = projectHandle; ObjectGuid = objectGuid; }
			/// <summary>
			/// Reload and Save have nothing to do, because reads and writes go straight to the
			/// object manager.
			/// </summary>
			public void Reload() { }
			public void Save(bool commit) { }
			public IMetaObject GetObjectToRead() => HostStandIn.ObjectManager.GetObjectToRead(ProjectHandle, ObjectGuid);
			public IMetaObject GetObjectToModify() => HostStandIn.ObjectManager.GetObjectToModify(ProjectHandle, ObjectGuid);
		}
	}
}
