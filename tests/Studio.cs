using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ColourStudio.Tests
{
	// The real Form1 as Main creates it, shown under X with a fresh temporary folder as its start
	// folder. Every message box it opens is read into Messages and answered with Answer; a file
	// dialog is given FileAnswer, of its FileType'th type, and accepted.
	sealed class Studio : IDisposable
	{
		public const string DefaultCode = "9 223 224 127 128 129 130 131 132 133 221 219 217 215 210 39";
		public Form1 Form;
		public readonly string Folder;
		public readonly List<string> Messages = new List<string>();
		public string Answer = "Yes";
		public string FileAnswer;
		public int FileType = 1;
		readonly Timer answerer = new Timer();
		readonly HashSet<Form> answered = new HashSet<Form>();
		readonly Dictionary<Form, int> answerAt = new Dictionary<Form, int>();

		public Studio(string folder = null)
		{
			Folder = folder ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			Environment.CurrentDirectory = Folder;
			// Mono's file dialogs open in the desktop folder and refuse to save while it is missing.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
			answerer.Interval = 20;
			answerer.Tick += AnswerBoxes;
			answerer.Start();
			Restart();
		}

		// Starts the program again in the same folder, as a user would after closing it.
		public void Restart()
		{
			if (Form != null)
				Form.Dispose();
			Form = new Form1();
			Form.Show();
			Application.DoEvents();
		}

		void AnswerBoxes(object sender, EventArgs e)
		{
			foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
			{
				if (!answered.Add(box))
					continue;
				Messages.Add((string)Field(box, "msgbox_text"));
				Button[] buttons = box.Controls.OfType<Button>().ToArray();
				(buttons.FirstOrDefault(b => b.Text == Answer) ?? buttons[0]).PerformClick();
			}
			foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
			{
				// Mono's file dialog hangs when it is changed inside a timer tick, and loses an answer
				// given before it is ready, so it is answered a moment after it is first seen and
				// again each second for as long as it stays open.
				if (!answerAt.ContainsKey(dialog))
					answerAt[dialog] = Environment.TickCount + 300;
				if (Environment.TickCount - answerAt[dialog] < 0)
					continue;
				answerAt[dialog] = Environment.TickCount + 1000;
				object owner = Field(dialog, "owner");
				dialog.BeginInvoke((MethodInvoker)delegate
				{
					((ComboBox)Field(owner, "fileTypeComboBox")).SelectedIndex = FileType - 1;
					((ComboBox)Field(owner, "fileNameComboBox")).Text = FileAnswer;
					((Button)Field(owner, "openSaveButton")).PerformClick();
				});
			}
		}

		static object Field(object target, string name)
		{
			for (Type type = target.GetType(); ; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				if (field != null)
					return field.GetValue(target);
			}
		}

		public string Code
		{
			get { return string.Join(" ", Form.LabNo.Select(l => l.Text)); }
		}

		public Bitmap Picture
		{
			get { return (Bitmap)Form.PictureBox1.Image; }
		}

		public void Apply(string code)
		{
			Form.TB_PaintCode.Text = code;
			Form.Button_ApplyCode.PerformClick();
		}

		// Raises a control's drag events as a drop of data on it would, at screen point (x, y).
		public static void Drop(Control target, object data, int x = 0, int y = 0)
		{
			var args = new DragEventArgs(data as IDataObject ?? new DataObject(data), 0, x, y, DragDropEffects.All, DragDropEffects.None);
			Raise(target, "OnDragEnter", args);
			Raise(target, "OnDragDrop", args);
		}

		public static void Raise(Control target, string method, EventArgs args)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { args });
		}

		// Writes a picture of the given palette colours, one column each, and drops it on the picture.
		public void DropPicture(params Color[] columns)
		{
			string file = Path.Combine(Folder, Path.GetRandomFileName() + ".bmp");
			using (var bit = new Bitmap(columns.Length, 2))
			{
				for (int i = 0; i < columns.Length; i++)
				{
					bit.SetPixel(i, 0, columns[i]);
					bit.SetPixel(i, 1, columns[i]);
				}
				bit.Save(file, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			Drop(Form.PictureBox1, new DataObject(DataFormats.FileDrop, new[] { file }));
		}

		public T Open<T>() where T : Form
		{
			Application.DoEvents();
			return Application.OpenForms.OfType<T>().Single();
		}

		public void Dispose()
		{
			answerer.Dispose();
			foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
				open.Dispose();
			Environment.CurrentDirectory = Path.GetTempPath();
			Directory.Delete(Folder, true);
		}
	}
}
