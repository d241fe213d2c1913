/*
 * Tears down the simulator connection and returns the dialog to its disconnected state.
 * closeConnection cancels the data requests, disposes the connection, clears per-connection state
 * and disables controls through setters that act only when a control's state changes.
 */
using LockheedMartin.Prepar3D.SimConnect;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Image = System.Drawing.Image;
using System.Drawing.Drawing2D;
using System.Data.SQLite;
using static WhereAreMyAircraft.MainDialog;
using Application = System.Windows.Forms.Application;
using Button = System.Windows.Forms.Button;
using Point = System.Drawing.Point;

namespace WhereAreMyAircraft
{
    public partial class MainDialog : Form
    {
		private void setLookAtButton(bool bEnable)
		{
			// Because of this early return, posToLoad is cleared only when the button goes from
			// enabled to disabled.
			if (buttonEnter.Enabled == bEnable) return;
			buttonEnter.Enabled = bEnable;
			if (!bEnable) posToLoad = null;
		}

		private void setSendFltNumButton(bool bEnable)
		{
			if (buttonSendFltNum.Enabled == bEnable) return;
			buttonSendFltNum.Enabled = bEnable;
		}

		private void closeConnection()
		{
			keypressTimer.Stop();
			try
			{
				if (null != simconnect)
				{
					ResetWeight();
					// SIMCONNECT_PERIOD.NEVER cancels each periodic request before disposal; the
					// movement loop is cancelled only when it was started.
					simconnect.RequestDataOnSimObject(DATA_REQUESTS.USER_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
					simconnect.RequestDataOnSimObject(DATA_REQUESTS.INITIALIZE_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
					if (movementCycleRunning) simconnect.RequestDataOnSimObject(DATA_REQUESTS.MOVEMENT_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
					simconnect.Dispose();
					simconnect = null;
				}
			}
			catch
			{
				// If any call above throws, the connection is still disposed and set to null, so
				// later code treats the session as closed.
				simconnect?.Dispose();
				simconnect = null;
			}

			// Queued and parked aircraft and objects, the AI traffic seen, and the movement loop
			// flag are cleared because they depend on the connection that was just closed (a
			// restarted simulator hands out the same object ids again).
			realAi.Clear();
			createAiFIFO.Clear();
			staticAircraft.Clear();
			createObjectsFIFO.Clear();
			staticObjects.Clear();
			movementCycleRunning = false;

			setButtons(true, false);
			// Each of these setters turns off a control that needs a live connection.
			setLookAtButton(false);
			setSendFltNumButton(false);
			setWantToFlyButton(false);
			setWarpButton(false);
			setSaveButton(false);
			setDestinationsButton(false);
			setInventoryButton(false);
			setGeLiveButton(false);
		}
	}
}
