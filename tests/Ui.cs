using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GaldeRex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GaldeRex.Tests
{
	// Test helpers: the program's dialogs and message boxes are modal, so each test queues the
	// answers that a user would give; a timer on the UI thread hands every dialog that opens to the
	// next answer. A dialog nobody answers is closed after a few seconds and fails the test.
	public static class Ui
	{
		static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
		static readonly HashSet<Form> seen = new HashSet<Form>();
		public static readonly List<string> unanswered = new List<string>();
		static System.Windows.Forms.Timer timer;
		static DateTime shownAt;

		public static void Answer(Action<Form> answer)
		{
			// The timer ticks only while this thread pumps messages, through Pump or a modal
			// dialog's own loop.
			if (timer == null)
			{
				timer = new System.Windows.Forms.Timer { Interval = 20 };
				timer.Tick += Tick;
				timer.Start();
			}
			answers.Enqueue(answer);
		}

		// drops what a failed test left: its queued answers and unanswered dialogs
		public static void Reset()
		{
			answers.Clear();
			unanswered.Clear();
		}

		static void Tick(object sender, EventArgs e)
		{
			// The most recently opened modal dialog is taken; seen keeps a dialog that is still
			// closing from taking a second answer.
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
			if (dialog == null) return;
			if (answers.Count > 0)
			{
				seen.Add(dialog);
				answers.Dequeue()(dialog);
			}
			else if (shownAt == default(DateTime)) shownAt = DateTime.Now;
			else if ((DateTime.Now - shownAt).TotalSeconds > 5)
			{
				unanswered.Add(dialog.Text + ": " + MessageText(dialog));
				seen.Add(dialog);
				dialog.DialogResult = DialogResult.Cancel;
				// The clock is cleared so the next unanswered dialog gets its own 5 seconds.
				shownAt = default(DateTime);
			}
		}

		// the text of a message box (mono's MessageBoxForm keeps it in msgbox_text)
		public static string MessageText(Form box)
		{
			FieldInfo f = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			// A form without that field, such as an ordinary dialog, gives "".
			return f == null ? "" : (string)f.GetValue(box);
		}

		public static void Click(Form form, string buttonText)
		{
			// Mnemonic ampersands are dropped so "&OK" matches "OK".
			All<Button>(form).First(b => b.Text.Replace("&", "") == buttonText).PerformClick();
		}

		public static IEnumerable<T> All<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T) yield return (T)c;
				foreach (T t in All<T>(c)) yield return t;
			}
		}

		public static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null,
				args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
		}

		// mouse messages as the window system hands them to a control, at client points
		public static void Drag(Control c, int x, int y, int toX, int toY)
		{
			Send(c, 0x0201, 1, x, y);	// WM_LBUTTONDOWN
			Send(c, 0x0200, 1, toX, toY);	// WM_MOUSEMOVE
			Send(c, 0x0202, 0, toX, toY);	// WM_LBUTTONUP
		}

		// as mono does, the button-up goes to the control that took the capture at the button-down, in c's coordinates
		public static void RightClick(Control c, int x, int y)
		{
			Send(c, 0x0204, 2, x, y);	// WM_RBUTTONDOWN
			Control up = c;
			// The loop keeps overwriting up, so the outermost ancestor holding capture gets the
			// button-up.
			for (Control a = c.Parent; a != null; a = a.Parent) if (a.Capture) up = a;
			Send(up, 0x0205, 0, x, y);	// WM_RBUTTONUP
		}

		static void Send(Control c, int msg, int keys, int x, int y)
		{
			// lParam carries y in the high 16 bits and x in the low 16; x is masked so a negative
			// x cannot spill into y. For x=5, y=3 the value is 0x00030005.
			Message m = Message.Create(c.Handle, msg, (IntPtr)keys, (IntPtr)((y << 16) | (x & 0xFFFF)));
			c.WindowTarget.OnMessage(ref m);
		}

		// a menu item's Click handler, as the user's click runs it
		public static void Menu(object form, string handler)
		{
			form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
		}

		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
		}

		// a fresh ProbeForm as the program starts it, with no settings or alarm log next to the exe unless the test wrote them
		public static ProbeForm StartProbe(bool keepFiles = false)
		{
			if (!keepFiles) DeleteFiles();
			if (!keepFiles || !File.Exists(CfgPath)) Answer(f => f.DialogResult = DialogResult.Cancel);   // Select Sensors opens by itself
			ProbeForm pf = new ProbeForm();
			pf.Show();
			// This lets the new form handle its startup messages and lets the queued Cancel run.
			Pump(100);
			return pf;
		}

		public static string ExeFolder { get { return Path.GetDirectoryName(typeof(ProbeForm).Assembly.Location); } }
		public static string CfgPath { get { return Path.Combine(ExeFolder, "GaldeRex.cfg"); } }
		public static string LogPath { get { return Path.Combine(ExeFolder, "GaldeRex_Alarm.log"); } }

		public static void DeleteFiles()
		{
			File.Delete(CfgPath);
			File.Delete(LogPath);
		}

		// the sensors a user checks in Select Sensors, by their names
		public static void SelectSensors(ProbeForm pf, params string[] names)
		{
			Answer(f =>
			{
				foreach (TreeNode hw in All<TreeView>(f).First().Nodes)
					foreach (TreeNode n in hw.Nodes) n.Checked = names.Contains(((ohmSensor)n.Tag).Name);
				Click(f, "OK");
			});
			// The answer is queued first because the dialog is modal and this call returns only
			// once it closes.
			Menu(pf, "selectSensorsToolStripMenuItem_Click");
		}
	}
}
