using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lat.Tests
{
	/// <summary>
	/// Starts LAT as LATMain.Main does (without its dialogs), in a temporary folder of the tests' own.
	/// </summary>
	public static class Lat
	{
		public static string Home;

		/// <summary>A new, empty user folder: configuration and data file start afresh.</summary>
		public static void NewHome()
		{
			Home = Path.Combine(Path.GetTempPath(), "lat-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Home);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, "registry"));
			// LATMain.InitDBPath copies the template from beside the program, here the test host: put its copy in place
			Directory.CreateDirectory(Path.Combine(Home, "LAT"));
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(LATMain).Assembly.Location), "resources", "lat3data.template"), Path.Combine(Home, "LAT", "lat3data.mdb"));
		}

		public static void LoadTables(string language)
		{
			GLOBAL.Language = language;
			GLOBAL.Location = AppConfig.GetConfigValue("Location", "<< Your Name >>");
			GLOBAL.SubLocation = AppConfig.GetConfigValue("SubLocation", "<< Your Additional Information >>");
			GLOBAL.dtAnswers = LATMain.TextResourceToTable("resources.answers.txt");
			GLOBAL.dtFields = LATMain.TextResourceToTable("resources.fields.txt");
			GLOBAL.dtLanguages = LATMain.TextResourceToTable("resources.languages.txt");
			GLOBAL.dtPages = LATMain.TextResourceToTable("resources.pages.txt");
			GLOBAL.dtStrings = LATMain.TextResourceToTable("resources.strings.txt");
			GLOBAL.DBFieldToFieldMap = new NameValueCollection();
			GLOBAL.FieldToControlMap = new Hashtable();
			GLOBAL.AnswerIDToCaptionMap = new Hashtable();
			GLOBAL.AnswerCaptionToIDMap = new Hashtable();
			GLOBAL.StringMap = new Hashtable();
			DB.LoadStrings();
		}

		/// <summary>Main window on the data file of the current home (made from the template when missing).</summary>
		public static frmMainFrame Start(string language = "EN")
		{
			// A second Start in one test acts as a restart. The old connection is closed and the
			// old window disposed before the data file is opened again.
			if (GLOBAL.MainFrame != null)
			{
				GLOBAL.dataconn.Close();
				GLOBAL.MainFrame.Dispose();
			}
			LoadTables(language);
			AppConfig.SetAppName("Evtevel Alcoholism Typology 3.0.0");
			Call(typeof(LATMain), null, "InitDBPath");
			GLOBAL.WriteConfiguration();
			GLOBAL.MainFrame = new frmMainFrame();
			Assert.True(GLOBAL.MainFrame.Init());
			GLOBAL.MainFrame.Show();
			return GLOBAL.MainFrame;
		}

		public static object Call(Type type, object target, string method, params object[] args)
		{
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
			// Exceptions from the called method arrive wrapped in TargetInvocationException. An
			// overloaded name makes GetMethod throw.
			return type.GetMethod(method, flags).Invoke(target, args);
		}

		public static T Get<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		/// <summary>Runs action; each message box that it shows is closed and counted, each dialog of LAT's handed once to onDialog.</summary>
		public static int WithDialogs(Action action, Action<Form> onDialog = null)
		{
			ArrayList handled = new ArrayList();
			int messages = 0;
			// A Windows Forms timer ticks only while messages are pumped, as happens inside the
			// modal loops that action opens.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (f.GetType().Name == "MessageBoxForm" && f.Visible)
					{
						f.Close();
						messages++;
					}
					else if (f.Modal && f.GetType().Assembly == typeof(LATMain).Assembly && !handled.Contains(f))
					{
						// Each dialog is handed on only once, so onDialog must close it or action
						// never returns.
						handled.Add(f);
						f.BeginInvoke(onDialog, f);   // outside the timer's tick, so that its own message boxes get closed too
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				// The timer is stopped even when action throws, so it cannot close forms of a
				// later test.
				timer.Stop();
			}
			return messages;
		}

		/// <summary>A stored patient with the given answers, as the toolbar's New and Save store it.</summary>
		public static long NewPatient(string patientId, params object[] fieldValues)
		{
			DB.NewStudy();
			// fieldValues holds a name and a value in turn, for example ("SEX", "FEMALE"). An odd
			// count throws.
			for (int i = 0; i < fieldValues.Length; i += 2)
				DB.SetFieldValue((string)fieldValues[i], fieldValues[i + 1]);
			// This is set after the other values, so it wins over a PATIENTID among them.
			DB.SetFieldValue("PATIENTID", patientId);
			DB.SaveToDb(GLOBAL.m_nCurrentPatID);
			return GLOBAL.m_nCurrentPatID;
		}
	}
}
