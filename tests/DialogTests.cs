/*
 * Exercises LAT's dialogs on a fresh home: the language choice, the Info box while starting and as
 * a dialog, the settings that reach the next start, and the move of registry configuration into
 * AppConfig. Private controls and handlers are reached by reflection through Lat.Get and Lat.Call.
 * Each modal dialog is driven from the callback that WithDialogs hands it to.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1List;
using Microsoft.Win32;
using Xunit;

namespace lat.Tests
{
	/// <summary>The start's language dialog, the Info box and splash, the settings and the conversion of the old registry configuration.</summary>
	public class DialogTests
	{
		[Fact]
		public void LanguageDialogPreselectsAndStoresLanguage()
		{
			Lat.NewHome();
			AppConfig.SetConfigValue("Language", "DE");
			Lat.LoadTables("DE");
			frmLanguage dlg = new frmLanguage();
			C1Combo cmb = Lat.Get<C1Combo>(dlg, "cmbLanguage");
			// The stored language DE is expected to preselect Deutsch, the second of the two
			// listed names.
			Assert.Equal("Deutsch", cmb.Text);
			Assert.Equal(new object[] { "English", "Deutsch" }, new object[] { cmb.Items[0], cmb.Items[1] });

			cmb.Text = "English";
			// The click handler is invoked directly with a null sender; choosing English is
			// expected to store the code EN.
			Lat.Call(typeof(frmLanguage), dlg, "btnOK_Click", null, EventArgs.Empty);
			Assert.Equal("EN", AppConfig.GetConfigValue("Language", ""));
		}

		[Fact]
		public void AboutShowsStepsWhileStartingThenClosesWithOK()
		{
			Lat.NewHome();
			AppConfig.SetConfigValue("Location", "Clinic A");
			Lat.LoadTables("EN");
			AppConfig.SetAppName("Evtevel Alcoholism Typology 3.0.0");
			frmAbout about = new frmAbout();
			about.Show();
			about.InitStart();
			about.InitStep("Loading answers");
			Assert.Equal("Loading answers", Lat.Get<Label>(about, "lblStep").Text);
			// While a start is in progress, the step is shown and OK stays hidden.
			Assert.False(Lat.Get<Button>(about, "btnOK").Visible);
			about.InitStop();
			about.Hide();
			Assert.Equal("Evtevel Alcoholism Typology 3.0.0", Lat.Get<Label>(about, "lblAppName").Text);
			Assert.Equal("Clinic A", Lat.Get<Label>(about, "lblLocation").Text);

			DialogResult result = DialogResult.None;
			// ShowDialog blocks, so the OK click comes from WithDialogs' timer through onDialog.
			Lat.WithDialogs(() => result = about.ShowDialog(), f => Lat.Get<Button>(f, "btnOK").PerformClick());
			Assert.Equal(DialogResult.OK, result);
		}

		[Fact]
		public void SettingsShowAndStoreConfigurationForNextStart()
		{
			Lat.NewHome();
			frmMainFrame frm = Lat.Start();
			Lat.WithDialogs(() => Lat.Call(typeof(frmMainFrame), frm, "CmdSettings"), f =>
			{
				Assert.Equal("English", Lat.Get<C1Combo>(f, "cmbLanguage").Text);
				Assert.Equal(GLOBAL.DataFile, Lat.Get<TextBox>(f, "txtDataFile").Text);
				Lat.Get<C1Combo>(f, "cmbLanguage").Text = "Deutsch";
				Lat.Get<TextBox>(f, "txtLocation").Text = "Clinic B";
				Lat.Get<TextBox>(f, "txtSublocation").Text = "Ward 2";
				Lat.Get<Button>(f, "btnOK").PerformClick();
			});
			Assert.Equal("DE", AppConfig.GetConfigValue("Language", ""));

			// The next start uses the stored language, so the title and the first tab are expected
			// in German.
			frm = Lat.Start(AppConfig.GetConfigValue("Language", ""));
			Assert.EndsWith(" - Clinic B / Ward 2", frm.Text);
			Assert.Equal("Personalien", frm.tcDaten.TabPages[0].Text);
		}

		[Fact]
		public void EarlierRegistryConfigurationIsConverted()
		{
			Lat.NewHome();
			// NewHome pointed MONO_REGISTRY_PATH into the home folder, so on Mono these keys are
			// written there and not into a shared registry.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\LAT3"))
			{
				key.SetValue("DataFile", "/data/lat3.mdb");
				key.SetValue("Language", "DE");
				key.SetValue("Location", "Clinic C");
				key.SetValue("SubLocation", "Ward 3");
			}
			try
			{
				// The key is removed in finally so that a failing conversion does not leave it
				// behind; any message boxes the conversion shows are closed by WithDialogs.
				Lat.WithDialogs(() => Lat.Call(typeof(LATMain), null, "ConvertRegistryToXML"));
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(@"Software\LAT3");
			}
			Assert.Equal("/data/lat3.mdb", AppConfig.GetConfigValue("DataFile", ""));
			Assert.Equal("DE", AppConfig.GetConfigValue("Language", ""));
			Assert.Equal("Clinic C", AppConfig.GetConfigValue("Location", ""));
			Assert.Equal("Ward 3", AppConfig.GetConfigValue("SubLocation", ""));
		}
	}
}
