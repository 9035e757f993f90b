/*
 * Runs the main window's toolbar, menu and text-box actions for a device-configuration editor.
 * Each device icon loads its settings into TextBoxAusgabe, and the editor and restore actions work
 * on copies of the config file in a Backup subfolder. Applying the configuration writes one empty
 * .flag file per host and saves pending edits. It then shows a progress dialog and stores the host
 * text in a history file that Read_ComboBoxHistory reloads. The gl_TextChangeDontFire and
 * savedWithCtrlS flags stop TextBoxAusgabe_TextChanged from counting loads and saves as user
 * edits, and changeResult, read after each Show...Cfg call, decides whether a device's active
 * marker is shown.
 */
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Resources;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;
using System.Net.NetworkInformation;
using System.Threading;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Windows.Threading;

namespace USBSecureAdmin
{
	/// <summary>  Interaktionslogik für MainWindow.xaml  </summary>
	public partial class MainWindow : Window
	{
		private void ImageBth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			GridServer.Visibility = Visibility.Hidden;
			// Programmatic loading of the text box must not count as a user edit, so TextChanged
			// handling stays suppressed until the last line of this method.
			gl_TextChangeDontFire = true;
			ShowBthCfg();
			// A "cancel" result hides the active marker; any other result shows it, clears the
			// changed flag and turns the save image white.
			if (changeResult == "cancel")
			{
				ImageBthActive.Visibility = Visibility.Hidden;
			}
			else
			{
				ImageBthActive.Visibility = Visibility.Visible;
				gl_TextHasChanged = false;
				SwitchSaveImageToWhite();
			}
			// These menu items are disabled whether or not the load was cancelled.
			MenuItemPowerUser.IsEnabled = false;
			MenuItemFullAccess.IsEnabled = false;
			// The caret goes to the start, and the undo cache is emptied so the freshly loaded
			// text cannot be undone back to the previous device's text.
			TextBoxAusgabe.Select(0, 0);
			TextBoxAusgabe.Focus();
			UndoCacheLeeren();
			gl_TextChangeDontFire = false;
		}


		/// <summary>
		/// Same sequence as the ImageBth handler, with LabelWarning hidden before loading.
		/// </summary>
		private void ImageCD_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			GridServer.Visibility = Visibility.Hidden;
			gl_TextChangeDontFire = true;
			LabelWarning.Visibility = Visibility.Hidden;
			ShowCdCfg();
			if (changeResult == "cancel")
			{
				ImageCDActive.Visibility = Visibility.Hidden;
			}
			else
			{
				ImageCDActive.Visibility = Visibility.Visible;
				gl_TextHasChanged = false;
				SwitchSaveImageToWhite();
			}
			MenuItemPowerUser.IsEnabled = false;
			MenuItemFullAccess.IsEnabled = false;
			TextBoxAusgabe.Select(0, 0);
			TextBoxAusgabe.Focus();
			UndoCacheLeeren();
			gl_TextChangeDontFire = false;
		}

		/// <summary>
		/// Unlike the ImageBth and ImageCD handlers, the menu items are disabled only when the load
		/// was not cancelled, and gl_TextHasChanged and the save image are left as they were.
		/// </summary>
		private void ImageFloppy_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			GridServer.Visibility = Visibility.Hidden;
			gl_TextChangeDontFire = true;
			LabelWarning.Visibility = Visibility.Hidden;
			ShowFloppyCfg();
			if (changeResult == "cancel")
			{
				ImageFloppyActive.Visibility = Visibility.Hidden;
			}
			else
			{
				ImageFloppyActive.Visibility = Visibility.Visible;
				MenuItemPowerUser.IsEnabled = false;
				MenuItemFullAccess.IsEnabled = false;
			}
			TextBoxAusgabe.Select(0, 0);
			TextBoxAusgabe.Focus();
			UndoCacheLeeren();
			gl_TextChangeDontFire = false;
		}

		/// <summary>
		/// Follows the same pattern as the floppy handler.
		/// </summary>
		private void ImageEsata_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			GridServer.Visibility = Visibility.Hidden;
			gl_TextChangeDontFire = true;
			LabelWarning.Visibility = Visibility.Hidden;
			ShowEsataCfg();
			if (changeResult == "cancel")
			{
				ImageEsataActive.Visibility = Visibility.Hidden;
			}
			else
			{
				ImageEsataActive.Visibility = Visibility.Visible;
				MenuItemPowerUser.IsEnabled = false;
				MenuItemFullAccess.IsEnabled = false;
			}
			TextBoxAusgabe.Select(0, 0);
			TextBoxAusgabe.Focus();
			UndoCacheLeeren();
			gl_TextChangeDontFire = false;
		}

		/// <summary>
		/// Follows the same pattern as the floppy handler.
		/// </summary>
		private void ImageFireWire_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			GridServer.Visibility = Visibility.Hidden;
			gl_TextChangeDontFire = true;
			LabelWarning.Visibility = Visibility.Hidden;
			ShowFirewireCfg();
			if (changeResult == "cancel")
			{
				ImageFireWireActive.Visibility = Visibility.Hidden;
			}
			else
			{
				ImageFireWireActive.Visibility = Visibility.Visible;
				MenuItemPowerUser.IsEnabled = false;
				MenuItemFullAccess.IsEnabled = false;
			}
			TextBoxAusgabe.Select(0, 0);
			TextBoxAusgabe.Focus();
			UndoCacheLeeren();
			gl_TextChangeDontFire = false;
		}

		/// <summary>
		/// Follows the same pattern as the floppy handler.
		/// </summary>
		private void ImageSdCard_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			GridServer.Visibility = Visibility.Hidden;
			gl_TextChangeDontFire = true;
			LabelWarning.Visibility = Visibility.Hidden;
			ShowSDCardCfg();
			if (changeResult == "cancel")
			{
				ImageSdCardActive.Visibility = Visibility.Hidden;
			}
			else
			{
				ImageSdCardActive.Visibility = Visibility.Visible;
				MenuItemPowerUser.IsEnabled = false;
				MenuItemFullAccess.IsEnabled = false;
			}
			TextBoxAusgabe.Select(0, 0);
			TextBoxAusgabe.Focus();
			UndoCacheLeeren();
			gl_TextChangeDontFire = false;
		}

		private void ImageEditor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			GridServer.Visibility = Visibility.Hidden;
			OpenWithEditor();
		}

		/// <summary>
		/// Splits the full config path at its last backslash into folder and file name, overwrites
		/// a ".copy" of the file in the Backup subfolder and opens that copy in Notepad, so edits
		/// there do not touch the live file. Example: gl_CfgPath "D:\Cfg" and cfg_file "a.ini" give
		/// "D:\Cfg\Backup\a.ini.copy".
		/// </summary>
		private void OpenWithEditor()
		{
			string MyFolder = "";
			string MyFileName = "";
			try
			{
				// A backslash is always inserted before cfg_file, so MyPos is found whenever the
				// path is built.
				int MyPos = (gl_CfgPath + "\\" + cfg_file).LastIndexOf("\\");
				if (MyPos > -1)
				{
					MyFolder = (gl_CfgPath + "\\" + cfg_file).Substring(0, MyPos);
					MyFileName = (gl_CfgPath + "\\" + cfg_file).Substring(MyPos + 1);
					File.Copy(gl_CfgPath + "\\" + cfg_file, MyFolder + "\\Backup\\" + MyFileName + ".copy", true);
				}
			}
			catch (Exception ex)
			{
				// A failed copy, such as a missing Backup folder, shows the error and opens
				// nothing.
				MessageBox.Show(ex.Message);
				return;
			}
			if (File.Exists(MyFolder + "\\Backup\\" + MyFileName + ".copy"))
			{
				Process.Start("notepad.exe", "\"" + MyFolder + "\\Backup\\" + MyFileName + ".copy\"");
			}
			else
			{
				MessageBox.Show(GLS("File not found"));
			}
		}

		private void ImageRestore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			GridServer.Visibility = Visibility.Hidden;
			RestoreOldVersion();
		}

		/// <summary>
		/// Opens the restore dialog modally on the Backup folder; the nested initializer sets the
		/// Content of the dialog's existing label instead of replacing the label.
		/// </summary>
		private void RestoreOldVersion()
		{
			new RestoreFile(gl_CfgPath + "\\Backup")
			{
				LabelBackupPath = 
				{
					Content = gl_CfgPath + "\\Backup"
				}
			}.ShowDialog();
		}

		/// <summary>
		/// Disables the buttons and queues two callbacks on the UI dispatcher. The first runs at
		/// normal priority and shows the reading message. The second runs at Background priority,
		/// after pending higher-priority work, and then left-aligns the text and makes the window
		/// clickable again. Each callback sleeps one second on the UI thread, so the window does
		/// not respond during that time.
		/// </summary>
		private void Window_ContentRendered(object sender, EventArgs e)
		{
			enable_buttons = false;
			ChangeButtonStatus();
			base.Dispatcher.BeginInvoke(new Action(delegate
			{
				Thread.Sleep(1000);
				TextBoxAusgabe.Text = GLS("\nReading configuration files...");
			}));
			base.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
			{
				Thread.Sleep(1000);
				TextBoxAusgabe.TextAlignment = TextAlignment.Left;
				mainWindow.IsHitTestVisible = true;
			}));
		}

		private void ImageRestore_MouseEnter(object sender, MouseEventArgs e)
		{
			base.Cursor = Cursors.Hand;
		}

		private void ImageRestore_MouseLeave(object sender, MouseEventArgs e)
		{
			base.Cursor = Cursors.Arrow;
		}

		private void ImageEditor_MouseEnter(object sender, MouseEventArgs e)
		{
			base.Cursor = Cursors.Hand;
		}

		private void ImageEditor_MouseLeave(object sender, MouseEventArgs e)
		{
			base.Cursor = Cursors.Arrow;
		}

		private void ImageApply_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			SaveAndApply();
		}

		/// <summary>
		/// Returns without a message when no config file was found or when ListViewObjects is
		/// visible. The combo text is saved and restored around ApplyConfig because ApplyConfig
		/// reorders the items.
		/// </summary>
		private void SaveAndApply()
		{
			if (gl_CfgFileNotFound)
			{
				return;
			}
			if (ListViewObjects.IsVisible)
			{
				return;
			}
			if (ComboBoxApply.Text.Trim() != "")
			{
				string MyComputers = "";
				MyComputers = ComboBoxApply.Text;
				ApplyConfig(ComboBoxApply.Text);
				ComboBoxApply.Text = MyComputers;
			}
			else
			{
				MessageBox.Show(GLS("Please specify a computer name."));
			}
		}

		private void ApplyConfig(string MyHosts)
		{
			// Commas and spaces both separate hosts and empty entries are dropped, so "pc1, pc2"
			// gives "pc1" and "pc2".
			string[] MyHostList = MyHosts.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string MyHost in MyHostList)
			{
				// When a shared devices path is set, the flag goes to its ServiceRestart folder
				// and continue skips the local cache; otherwise the flag goes to the cache folder
				// under owndir.
				if (gl_DevicesRwPath.Trim() != "")
				{
					try
					{
						// Opening and closing the writer leaves an empty file named after the
						// host.
						new StreamWriter(gl_DevicesRwPath + "\\ServiceRestart\\" + MyHost + ".flag", append: false, Encoding.Default).Close();
						logg(GLS("Configuration applied to ") + MyHost + GLS(" by ") + own_username + " (" + own_hostname + ")");
						// Pending edits are saved only while the save-needed image is visible.
						if (ImageSaveNecessary.Visibility == Visibility.Visible)
						{
							ConfigSpeichern();
						}
						continue;
					}
					catch (Exception ex)
					{
						// Any write error aborts the remaining hosts, the progress dialog and the
						// history update.
						MessageBox.Show(ex.Message);
						return;
					}
				}
				try
				{
					new StreamWriter(owndir + "\\cache\\" + MyHost + ".flag", append: false, Encoding.Default).Close();
					logg(GLS("Configuration applied to ") + MyHost + GLS(" by ") + own_username + " (" + own_hostname + ")");
					if (ImageSaveNecessary.Visibility == Visibility.Visible)
					{
						ConfigSpeichern();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return;
				}
			}
			// Runs once after all hosts are handled and blocks until the dialog closes.
			SaveDlgBox saveDlgBox = new SaveDlgBox("slow");
			saveDlgBox.LabelText.Content = GLS("Applying configuration to '") + MyHosts + GLS("'...");
			saveDlgBox.Title = GLS("Applying configuration");
			saveDlgBox.ShowDialog();
			string MyComboBoxText = ComboBoxApply.Text;
			// Removes items that match the current text, ignoring case, and then inserts the text
			// at the top, so the most recent entry comes first.
			for (int j = 0; j < ComboBoxApply.Items.Count; j++)
			{
				if (ComboBoxApply.Items[j].ToString().ToLower() == ComboBoxApply.Text.ToLower())
				{
					ComboBoxApply.Items.RemoveAt(j);
				}
			}
			ComboBoxApply.Items.Insert(0, MyComboBoxText);
			try
			{
				// Writes the history one entry per line under LOCALAPPDATA\temp; write failures
				// are ignored.
				StreamWriter streamWriter = new StreamWriter(Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure_ComboBoxApplyHistory.txt", append: false, Encoding.Default);
				for (int k = 0; k < ComboBoxApply.Items.Count; k++)
				{
					streamWriter.WriteLine(ComboBoxApply.Items[k].ToString());
				}
				streamWriter.Close();
			}
			catch (Exception)
			{
			}
		}

		private void ImageApply_MouseEnter(object sender, MouseEventArgs e)
		{
			base.Cursor = Cursors.Hand;
		}

		private void ImageApply_MouseLeave(object sender, MouseEventArgs e)
		{
			base.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Starts the command without a window or shell and waits for it to exit only when asked.
		/// Close frees the handle but does not end the process.
		/// </summary>
		public void StartProcess(string befehl, string argumente, bool wait)
		{
			Process process = new Process();
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			process.StartInfo = processStartInfo;
			processStartInfo.CreateNoWindow = true;
			processStartInfo.UseShellExecute = false;
			processStartInfo.FileName = befehl;
			processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
			processStartInfo.Arguments = argumente;
			process.Start();
			if (wait)
			{
				process.WaitForExit();
			}
			process.Close();
		}

		private void Shortcut_ClickCtrlS(object sender, RoutedEventArgs e)
		{
			// Keeps savedWithCtrlS set only for the duration of the save, so text changes made by
			// ConfigSpeichern are not marked as edits.
			savedWithCtrlS = true;
			ConfigSpeichern();
			savedWithCtrlS = false;
		}

		/// <summary>
		/// A missing or unreadable history file is ignored, and the machine's own host name is
		/// added when no entries are loaded.
		/// </summary>
		private void Read_ComboBoxHistory()
		{
			try
			{
				string[] lines = File.ReadLines(Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure_ComboBoxApplyHistory.txt").ToArray();
				for (int i = 0; i < lines.Length; i++)
				{
					ComboBoxApply.Items.Add(lines[i]);
				}
			}
			catch (Exception)
			{
			}
			if (ComboBoxApply.Items.Count == 0)
			{
				ComboBoxApply.Items.Add(own_hostname);
			}
		}

		private void MenuItemRestore_Click(object sender, RoutedEventArgs e)
		{
			RestoreOldVersion();
		}

		private void MenuItemOpenCopy_Click(object sender, RoutedEventArgs e)
		{
			OpenWithEditor();
		}

		private void MenuItemShowHelp_Click(object sender, RoutedEventArgs e)
		{
			// When owndir starts with "c", the help file opens in place; otherwise it is first
			// copied to LOCALAPPDATA\USBSecure. Copy failures are ignored, so any copy already
			// there opens instead.
			if (owndir.ToLower().StartsWith("c"))
			{
				Process.Start(new ProcessStartInfo("hh.exe", "mk:@MSITStore:" + owndir + "\\USBSecure-Admin.chm::/Funktionsweise.htm"));
				return;
			}
			string MyLocalAppData = Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%");
			if (!Directory.Exists(MyLocalAppData + "\\USBSecure"))
			{
				Directory.CreateDirectory(MyLocalAppData + "\\USBSecure");
			}
			try
			{
				File.Copy(owndir + "\\USBSecure-Admin.chm", MyLocalAppData + "\\USBSecure\\USBSecure-Admin.chm", true);
			}
			catch (Exception)
			{
			}
			Process.Start(new ProcessStartInfo("hh.exe", "mk:@MSITStore:" + MyLocalAppData + "\\USBSecure\\USBSecure-Admin.chm::/Funktionsweise.htm"));
		}

		/// <summary>
		/// The dialog texts default to German and are replaced with English for any other language
		/// setting.
		/// </summary>
		private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
		{
			AboutDlgBox aboutDlgBox = new AboutDlgBox();
			aboutDlgBox.LabelAdminGui.Content = "USBSecure-Admin.exe " + version;
			aboutDlgBox.TextBlockMoreTools.Text = "Weitere Tools...";
			aboutDlgBox.Title = "Über USBSecure";
			if (USBSecure_Language != "german")
			{
				aboutDlgBox.TextBlockMoreTools.Text = "More tools...";
				aboutDlgBox.Title = "About USBSecure";
			}
			string fileVersion;
			// The product version is read from the installed executable in either Program Files
			// folder and left empty when neither exists.
			if (File.Exists("C:\\Program Files (x86)\\USBSecure\\bin\\USBSecure.exe"))
			{
				fileVersion = FileVersionInfo.GetVersionInfo("C:\\Program Files (x86)\\USBSecure\\bin\\USBSecure.exe").FileVersion;
			}
			else if (File.Exists("C:\\Program Files\\USBSecure\\bin\\USBSecure.exe"))
			{
				fileVersion = FileVersionInfo.GetVersionInfo("C:\\Program Files\\USBSecure\\bin\\USBSecure.exe").FileVersion;
			}
			else
			{
				fileVersion = "";
			}
			aboutDlgBox.LabelVersion.Content = "Garnelor USBSecure® " + fileVersion;
			if (gl_domain.ToLower() == "zenriro")
			{
				aboutDlgBox.LabelVersion.Content = "USBSecure Enterprise " + fileVersion;
				aboutDlgBox.LabelCopyright.Content = "von Max Mustermann 2023";
				aboutDlgBox.TextBlockMoreTools.Visibility = Visibility.Hidden;
			}
			aboutDlgBox.ShowDialog();
		}

		private void MenuItemSearch_Click(object sender, RoutedEventArgs e)
		{
			OpenSearchWindow();
		}

		public void OpenSearchWindow()
		{
			// Each call creates a new non-modal window and overwrites the stored reference.
			searchWindow = new SearchTextWindow();
			searchWindow.Show();
		}

		private void TextBoxAusgabe_TextChanged(object sender, TextChangedEventArgs e)
		{
			// A change counts as an edit only outside a Ctrl+S save, outside suppressed loads and
			// while the box has focus. The caret position is stored for later use.
			if (!savedWithCtrlS && !gl_TextChangeDontFire && TextBoxAusgabe.IsFocused)
			{
				gl_TextHasChanged = true;
				gl_TextHasChangedforSearch = gl_TextHasChanged;
				textBoxAusgabeCursorStartPos = TextBoxAusgabe.SelectionStart;
				SwitchSaveImageToGreen();
			}
		}

		/// <summary>
		/// While searching, the placeholder label is hidden, the delete and menu actions are
		/// disabled and the box is widened.
		/// </summary>
		private void TextBoxSuche_GotFocus(object sender, RoutedEventArgs e)
		{
			TextBoxSuche.SelectAll();
			LabelSearch.Visibility = Visibility.Hidden;
			ImageDeleteUser.IsEnabled = false;
			MenuItemPowerUser.IsEnabled = false;
			MenuItemFullAccess.IsEnabled = false;
			IncreaseTextBoxSuche();
		}

		private void TextBoxSuche_LostFocus(object sender, RoutedEventArgs e)
		{
			ImageDeleteUser.IsEnabled = true;
			// Only an empty search restores the menu items, the placeholder and the box width;
			// with text left in it, they stay as set on focus.
			if (TextBoxSuche.Text.Length < 1)
			{
				MenuItemPowerUser.IsEnabled = true;
				MenuItemFullAccess.IsEnabled = true;
				LabelSearch.Visibility = Visibility.Visible;
				DecreaseTextBoxSuche();
			}
		}

		/// <summary>
		/// Counts the entries in name after the first one, and also leaves out the second one when
		/// it is "[allusers]", ignoring case. Example: "x", "[AllUsers]", "u1", "u2" gives 2. The
		/// list needs at least two entries.
		/// </summary>
		private int GetAnzahlUsbBenutzer()
		{
			int anzahl = 0;
			if (name[1].ToLower() == "[allusers]")
			{
				anzahl = name.Count - 2;
			}
			else
			{
				anzahl = name.Count - 1;
			}
			return anzahl;
		}
    }
}
