/*
 * Handles the main form's menu, toolbar and list events. Clicking an event column builds an
 * ordering delegate and hands it to RefreshEvents. Sensor calibration writes the new offset to the
 * database and then reconverts the stored data on a BackgroundWorker behind a modal progress
 * dialog. The device commands find each selected stream's database row through LookupID and use a
 * short-lived data context for every change, while RefreshDeviceMenus recomputes which device
 * commands are shown and enabled whenever the selection or a connection state changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Plugins;
using CALLEMEX.Common;
using CALLEMEX.Common.UI.Controls;
using CALLEMEX.Common.UI.Forms;
using CALLEMEX.Common.Util;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.IO;
using CALLEMEX.Analytics;
using Sensor = CALLEMEX.JalviRen.DB.Sensor;

namespace CALLEMEX.JalviRen.UI.Forms
{
	public partial class MainForm : Form
	{
		#region Events

		/// <summary>
		/// Maps the clicked column index to a query ordering and lets RefreshEvents apply it, so
		/// the sort happens in the query rather than in the list view.
		/// </summary>
		private void lvwEvents_ColumnClick( object sender, ColumnClickEventArgs e )
		{
			Converter<IQueryable<Event>, IOrderedQueryable<Event>> sortHandler;

			switch( e.Column )
			{
				case 0: // Date
					sortHandler = query => query.OrderByDescending( ev => ev.OnDate );
					break;

				case 1:
					// Ordering by HasValue puts events with no off date first, because false sorts
					// before true; the remaining events follow with the most recent off date
					// first.
					sortHandler = query => query.OrderBy( ev => ev.OffDate.HasValue ).ThenByDescending( ev => ev.OffDate.Value );
					break;

				case 2:
					// Sorting by AlarmID after the name keeps alarms that share a name in a fixed
					// order between refreshes.
					sortHandler = query => query.OrderBy( ev => ev.SensorAlarm.Alarm.AlarmName ).ThenBy( ev => ev.SensorAlarm.Alarm.AlarmID );
					break;

				case 3:
					sortHandler = query => query.OrderBy( ev => ev.SensorAlarm.Sensor.Name ).ThenBy( ev => ev.SensorAlarm.Sensor.Node.PhyID ).ThenBy( ev => ev.SensorAlarm.Sensor.Input );
					break;

				case 4:
					sortHandler = query => query.OrderBy( ev => ev.SensorAlarm.Sensor.Node.PhyID ).ThenBy( ev => ev.SensorAlarm.Sensor.Input );
					break;

				case 5:
					sortHandler = query => query.OrderBy( ev => ev.SensorAlarm.Sensor.Input ).ThenBy( ev => ev.SensorAlarm.Sensor.Node.PhyID );
					break;

				case 6:
					// Groups events by the alarm's on-operator text, then by the on value, so
					// alarms with the same condition sit together.
					sortHandler = query => query.OrderBy( ev => ev.SensorAlarm.Alarm.OnOperatorAlarmOperator.SqlOperator ).ThenBy( ev => ev.SensorAlarm.Alarm.OnValue ).ThenBy( ev => ev.SensorAlarm.AlarmID );
					break;

				case 7:
					sortHandler = query => query.OrderBy( ev => ev.ManualClear );
					break;

				default:
					// Any column without a case here throws, so a column added to lvwEvents needs
					// its own case.
					throw new NotImplementedException( "Column sorting not implemented for column labeled \"" + lvwEvents.Columns[e.Column].Text + "\"" );
			}

			this.RefreshEvents( sortHandler );
		}

		#endregion

		private void tsmiSensorCalibrate_Click( object sender, EventArgs e )
		{
			// Only the first selected sensor is calibrated, and the handler expects at least one
			// sensor to be selected.
			var sensor = this.SelectedSensors[0];

			using ( CalibrateForm calibrate = new CalibrateForm( sensor ) )
			{
				// The calibration dialog starts from the same time window that the graph is
				// currently showing.
				calibrate.DataWindow = this.timeGraph.ViewportWindow;

				if ( calibrate.ShowDialog() == DialogResult.OK )
				{
					using ( JalvirenDataContext db = Database.CreateDataContext() )
					{
						// Single throws if the sensor row no longer exists; the new Modified stamp
						// is copied back so the in-memory sensor matches the database.
						Sensor dbsensor = db.Sensor.Single( s => s.ID == sensor.ID );
						dbsensor.Modified = DateTime.UtcNow;
						dbsensor.Offset = calibrate.CalibratedOffset;
						db.SubmitChanges();

						sensor.Modified = dbsensor.Modified;
					}

					// Reconversion can take a while, so it runs off the UI thread while the modal
					// progress dialog blocks further input.
					var bgReconvert = new BackgroundWorker();
					bgReconvert.DoWork += ( o, ev ) =>
					{
						try
						{
							// The argument is cast to int and is expected to be the sensor ID that
							// is given to ProgressForm below.
							SensorData.Reconvert( (int)ev.Argument );
							// The sensors that take their temperature from this one are reconverted too.
							using ( JalvirenDataContext db = Database.CreateDataContext() )
								foreach ( int id in db.Sensor.Where( s => s.TempSensorID == sensor.ID ).Select( s => s.ID ).ToList() )
									SensorData.Reconvert( id );
						}
						catch ( Exception ex )
						{
							ErrorHandler.Handle( ex, false );
							// The exception is logged but not rethrown; it is stored in Result so
							// the completed handler can show it on the UI thread.
							ev.Result = ex;
						}
					};

					using ( ProgressForm prog = new ProgressForm( bgReconvert, sensor.ID ) )
					{
						// The completed handler is attached before the dialog is shown, so it is
						// in place before the worker can finish; the handler also disposes the
						// worker.
						bgReconvert.RunWorkerCompleted += ( o, ev ) =>
						{
							bgReconvert.Dispose();
							if ( ev.Result != null && ev.Result is Exception )
							{
								Exception ex = (Exception)ev.Result;

								using ( MonitoringCenterErrorForm errorForm = new MonitoringCenterErrorForm( "An error occured converting the sensor data", ErrorHandler.BuildLogMsg( ex ) ) )
								{
									errorForm.Text = "JalviRen - Conversion Error";
									errorForm.ShowDialog();
								}
							}
						};

						prog.Text = "Converting...";
						prog.Prompt = "Converting sensor data";
						prog.ShowDialog();
					}

					// The in-memory offset changes only after the reconversion dialog has closed.
					sensor.Offset = calibrate.CalibratedOffset;
				}
			} 
		}

		private void menuHelpAbout_Click( object sender, EventArgs e )
		{
			// The splash screen doubles as the About box, with its loading indicator hidden.
			using ( SplashScreen.SplashScreen aboutForm = new SplashScreen.SplashScreen() )
			{
				aboutForm.ShowLoading = false;
				aboutForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
				aboutForm.StartPosition = FormStartPosition.CenterParent;
				aboutForm.Text = "About JalviRen";
				aboutForm.ShowInTaskbar = false;
				aboutForm.ShowDialog();
			}
		}

		private void menuHelpManual_Click( object sender, EventArgs e )
		{
			try
			{
				Program.OpenManual();
			}
			catch ( Exception ex )
			{
				ErrorHandler.Handle( ex, false );
				// Every failure from OpenManual leads to the same message, and the exception is
				// logged first.
				MessageBox.Show( "Cannot find or open the manual. Please ensure you have a current version of Adobe Reader installed.", "JalviRen", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void menuHelpCheckForUpdates_Click( object sender, EventArgs e )
		{
			CheckForUpdates( true );
		}

		private void menuViewTouchscreen_Click( object sender, EventArgs e )
		{
			// The setting follows the menu item's current check state, and ApplyTouchUI then
			// brings the controls in line with it.
			AppSettings.TouchUI = menuViewTouchscreen.Checked;
			this.ApplyTouchUI();
		}

		/// <summary>
		/// Reads the stored setting rather than the menu, so the menu check mark, the sensor list,
		/// the image lists and the tab size are all synced to it; SuspendLayout and ResumeLayout
		/// batch the resizing into one layout pass.
		/// </summary>
		private void ApplyTouchUI()
		{
			menuViewTouchscreen.Checked = AppSettings.TouchUI;
			this.slvSensors.TouchScreen = AppSettings.TouchUI;
			this.SuspendLayout();

			if ( AppSettings.TouchUI )
			{
				lvwGrouping.SmallImageList = imageListTouch;
				lvwDevices.SmallImageList = imageListTouch;

				MainTab.ItemSize = new Size( 150, 24 );
			}
			else
			{
				lvwGrouping.SmallImageList = imageList;
				lvwDevices.SmallImageList = imageList;

				MainTab.ItemSize = new Size( 96, 19 );
			}

			this.ResumeLayout();
		}

		#region Devices

		private void ctxtDevice_Opening( object sender, CancelEventArgs e )
		{
			// Cancelling here stops the device context menu from opening when no device is
			// selected.
			if ( lvwDevices.SelectedIndices.Count == 0 )
				e.Cancel = true;
		}

		private void lvwDevices_SelectedIndexChanged( object sender, EventArgs e )
		{
			this.RefreshDeviceMenus();
		}

		/// <summary>
		/// Handles three cases: no selection, a single device, or several devices.
		/// </summary>
		private void RefreshDeviceMenus()
		{
			int count = lvwDevices.SelectedIndices.Count;

			if ( count == 0 )
			{
				// With nothing selected, the toolbar commands are disabled and the polling button
				// is hidden; the context menu items are left alone because that menu cannot open
				// without a selection.
				tsbDeviceConnect.Enabled =
					tsbDeviceDiagnostics.Enabled =
					tsbDeviceRename.Enabled =
					tsbDevicePollingSettings.Visible =
						tsmiDeviceTimer.Enabled =
						tsbDeviceTimer.Enabled =
							false;
			}
			else if ( count == 1 )
			{
				tsmiDeviceConnect.Visible = tsmiDeviceSep.Visible = tsmiDevicePollingSettings.Enabled = tsmiDeviceDiagnostics.Enabled = tsmiDeviceRename.Enabled = tsbDeviceConnect.Enabled = tsbDevicePollingSettings.Enabled = tsbDeviceRename.Enabled = true;

				var dev = (ICallemexIOStream)lvwDevices.SelectedItems[0].Tag;

				tsmiDeviceConnect.Text = tsbDeviceConnect.Text = dev.Connected ? "Disconnect" : "Connect";
				// Polling settings only apply to schedulable streams, and the timer needs a
				// connected network provider.
				tsbDevicePollingSettings.Visible = tsmiDevicePollingSettings.Visible = dev is ICallemexSchedulableIOStream;
				tsmiDeviceTimer.Enabled = tsbDeviceTimer.Enabled = ( dev is INetworkProvider && dev.Connected );
				tsbDeviceDiagnostics.Enabled = tsmiDeviceDiagnostics.Enabled = dev.Connected;
			}
			else
			{
				tsmiDevicePollingSettings.Visible = tsbDevicePollingSettings.Visible = tsbDeviceRename.Enabled = tsmiDeviceRename.Enabled = tsbDeviceDiagnostics.Enabled = tsmiDeviceDiagnostics.Enabled = tsbDeviceTimer.Enabled = tsmiDeviceTimer.Enabled = false;
				// allConnected ends true when every selected device shares the first device's
				// state, whether connected or not; for example, two disconnected devices leave it
				// true and the button reads Connect.
				bool connected = ( (ICallemexIOStream)lvwDevices.SelectedItems[0].Tag ).Connected;
				bool allConnected = true;

				for ( int i = 1; i < lvwDevices.SelectedItems.Count; i++ )
				{
					if ( ( (ICallemexIOStream)lvwDevices.SelectedItems[i].Tag ).Connected != connected )
					{
						allConnected = false;
						break;
					}
				}

				tsmiDeviceConnect.Text = tsbDeviceConnect.Text = connected ? "Disconnect" : "Connect";
				// A mixed selection disables Connect, because a single action could not apply to
				// all of the devices.
				tsbDeviceConnect.Enabled = tsmiDeviceSep.Visible = tsmiDeviceConnect.Visible = allConnected;
			}
		}

		private void tsmiDeviceConnect_Click( object sender, EventArgs e )
		{
			// The first item's state decides the action; RefreshDeviceMenus only enables the
			// command when every selected device shares that state.
			bool shouldDisconnect = ( (ICallemexIOStream)lvwDevices.SelectedItems[0].Tag ).Connected;

			if ( MessageBox.Show(
				String.Format( "Are you sure you want to {0} the selected device(s)?", shouldDisconnect ? "disconnect" : "connect" ),
				String.Format( "Confirm {0}", shouldDisconnect ? "Disconnect" : "Connect" ),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question
			) == DialogResult.Yes )
			{
				using ( JalvirenDataContext db = Database.CreateDataContext() )
				{
					// Tracking is off because the device row is only read here, for its name in
					// error messages.
					db.ObjectTrackingEnabled = false;

					foreach ( ListViewItem item in lvwDevices.SelectedItems )
					{
						ICallemexIOStream dev = (ICallemexIOStream)item.Tag;
						// Single throws unless exactly one engine adapter wraps this stream.
						CallemexIOStreamAdapter adapter = MonitoringEngine.Adapters.Single( a => ( (Object)a.Stream ).Equals( dev ) );
						int devID = dev.LookupID();
						DB.Device dbdev = db.Device.Single( d => d.ID == devID );

						if ( shouldDisconnect )
						{
							// The item's icon changes only when the engine reports success; a
							// failure shows a message and the loop moves on to the next device.
							if ( MonitoringEngine.Disconnect( adapter ) )
							{
								item.ImageIndex = 4;
								tsbDeviceTimer.Enabled = false;
							}
							else
							{
								MessageBox.Show( String.Format( "Could not disconnect {0}", dbdev.Name ), "JalviRen", MessageBoxButtons.OK, MessageBoxIcon.Error );
							}
						}
						else
						{
							if ( MonitoringEngine.Connect( adapter ) )
							{
								item.ImageIndex = 3;
								// The timer button stays enabled only when a single
								// network-provider device has just connected.
								tsbDeviceTimer.Enabled = ( lvwDevices.SelectedItems.Count == 1 && dev is INetworkProvider );
							}
							else
							{
								MessageBox.Show( String.Format( "Could not connect {0}", dbdev.Name ), "JalviRen", MessageBoxButtons.OK, MessageBoxIcon.Error );
							}
						}
					}
				}

				// Refreshing after the loop updates the Connect/Disconnect labels and enabled
				// states for the new connection states.
				RefreshDeviceMenus();
			}
		}

		private void tsmiDeviceDiagnostics_Click( object sender, EventArgs e )
		{
			var dev = (ICallemexIOStream)lvwDevices.SelectedItems[0].Tag;
			
			// A null control means the stream offers no diagnostics view, and then nothing is
			// shown.
			var diags = dev.CreateDiagnosticsControl( Program.SuperUserMode );

			if ( diags != null )
			{
				// The form is sized to the control's own size and shown modelessly, so several
				// diagnostics windows can be open at once.
				var form = new Form()
				{
					Name = String.Format( "{0}DiagnosticsForm", dev.Name ),
					Text = String.Format( "{0} Diagnostics", dev.Name ),
					ClientSize = diags.Size,
					Controls = { diags },
				};
				diags.Dock = System.Windows.Forms.DockStyle.Fill;

				form.Icon = JalviRen.Properties.Resources.CALLEMEX;
				form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				form.Show();
			}
		}

		private void tsmiDeviceRename_Click( object sender, EventArgs e )
		{
			var lvi = lvwDevices.SelectedItems[0];
			// Label editing is switched on only for this edit; AfterLabelEdit turns it off again.
			lvwDevices.LabelEdit = true;
			lvi.BeginEdit();
		}

		private void lvwDevices_AfterLabelEdit( object sender, LabelEditEventArgs e )
		{
			// Label is null when the user cancels the edit, and then nothing is saved.
			if ( e.Label != null )
			{
				var dev = (ICallemexIOStream)lvwDevices.Items[e.Item].Tag;
				int devID = dev.LookupID();

				using ( JalvirenDataContext db = Database.CreateDataContext() )
				{
					var dbdev = db.Device.Single( d => d.ID == devID );
					dbdev.Name = e.Label;
					db.SubmitChanges();
				}
			}

			lvwDevices.LabelEdit = false;
		}

		private void tsmiDevicePollingSettings_Click( object sender, EventArgs e )
		{
			var li = lvwDevices.SelectedItems[0];
			var dev = (ICallemexSchedulableIOStream)li.Tag;

			using ( JalvirenDataContext db = Database.CreateDataContext() )
			{
				int deviceID = dev.LookupID();
				DB.Device dbdev = db.Device.Single( d => d.ID == deviceID );

				bool success = false;
				bool cancel = false;
				int maxPolling = 0;

				// Keeps prompting until the input parses as a positive integer or the user
				// cancels: "0" or "abc" shows the message and asks again, while "8" sets
				// maxPolling to 8.
				do
				{
					using ( InputForm form = new InputForm( "Please enter the maximum number of nodes to poll on the bus", dbdev.PollingMax.ToString() ) )
					{
						form.Text = String.Format( "{0} Scheduler Settings", dbdev.Name );
						cancel = ( form.ShowDialog() == DialogResult.Cancel );

						if ( !cancel )
						{
							success = ( Int32.TryParse( form.Value, out maxPolling ) && maxPolling > 0 );

							if ( !success )
								MessageBox.Show( "Please enter a positive whole number" );
						}
					}
				}
				while ( !cancel && !success );

				if ( !cancel )
				{
					// The running scheduler is updated only while the device is connected; the
					// database value is saved either way.
					if ( dev.Connected )
					{
						MonitoringEngine.Schedulers.Single( s => ( (Object)s.Adapter.Stream ).Equals( dev ) ).MaxPending = maxPolling;
					}

					dbdev.PollingMax = maxPolling;
					db.SubmitChanges();
				}
			}
		}
		#endregion

		private void lvwDevices_DoubleClick( object sender, EventArgs e )
		{
			// A double-click opens diagnostics only when exactly one device is selected and it is
			// connected.
			if ( lvwDevices.SelectedIndices.Count == 1 && ( (ICallemexIOStream)lvwDevices.SelectedItems[0].Tag ).Connected )
				tsmiDeviceDiagnostics_Click( this.lvwDevices, EventArgs.Empty );
		}

		private void tsbShowTimegraph_CheckedChanged( object sender, EventArgs e )
		{
			splitContainerTimeGraph.Panel2Collapsed = !tsbShowTimegraph.Checked;
			// The choice is saved in AppSettings alongside collapsing the graph panel.
			AppSettings.ShowTimeGraph = tsbShowTimegraph.Checked;
		}

		private void tsbDeviceTimer_Click( object sender, EventArgs e )
		{
			var dev = (ICallemexIOStream)lvwDevices.SelectedItems[0].Tag;

			using ( JalvirenDataContext db = Database.CreateDataContext() )
			{
				var dbdev = db.Device.Single( d => d.ID == dev.LookupID() );

				using ( var form = new TimeSpanForm() )
				{
					form.Text = String.Format( "{0} Timer", dbdev.Name );
					form.Icon = Icon.FromHandle( JalviRen.Properties.Resources.Alarm.GetHicon() );
					form.Prompt = "Change the device timer:";
					form.StartPosition = FormStartPosition.CenterParent;
				

				// The stored timer is kept in milliseconds and preloads the dialog when it is set.
				if ( dbdev.Timer.HasValue )
					form.Value = TimeSpan.FromMilliseconds( dbdev.Timer.Value );

				if ( form.ShowDialog() == System.Windows.Forms.DialogResult.OK )
				{
					try
					{
						( (INetworkProvider)dev ).SetAutonomousTimer( form.Value );

						// The device is changed first, so the database and the list are updated
						// only if SetAutonomousTimer does not throw; for example, 1.5 seconds is
						// stored as 1500.
						dbdev.Timer = (long)Math.Round( form.Value.TotalMilliseconds );

						// The second column of the device row shows the new timer as readable
						// text.
						lvwDevices.SelectedItems[0].SubItems[1].Text = form.Value.UserFriendlyString();

						db.SubmitChanges();
					}
					catch ( Exception ex )
					{
						ErrorHandler.Handle( ex, false );
						MessageBox.Show( "Could not set the timer" );
					}
				}
			}
		}
		}

		private void tsmiDefaultNodeClear_Click( object sender, EventArgs e )
		{
			NodeClipboard.ClearDefault();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing ) {
			// Designer-created components are disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

	}
}
