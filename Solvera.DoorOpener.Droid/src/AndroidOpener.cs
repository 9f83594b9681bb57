/*
 * Asks Android through a system activity to make the device discoverable for 30 seconds, and
 * reports the resulting Bluetooth state to StateChanged subscribers. Adapter changes and the
 * activity's result string come in through BluetoothStateChanged and EnableResult. wasEnabled
 * records whether the adapter was on before requesting, so DisableBluetooth turns off only an
 * adapter that was off then.
 */
using System;
using Android.Bluetooth;
using Android.Content;
using Android.Util;
using Solvera.DoorOpener.Portable.Domain;
using Xamarin.Forms;

namespace Solvera.DoorOpener.Droid
{
	public class AndroidOpener : IOpener
	{
		public event EventHandler<BluetoothState> StateChanged;

		private bool wasEnabled = false;
		private bool enabledByRequest;
		private DateTime activityStarted;

		void OnStateChanged(BluetoothState state)
		{
			if (StateChanged != null)
				StateChanged(this, state);
		}

		public void DisableBluetooth()
		{
			var adapter = BluetoothAdapter.DefaultAdapter;
			if (adapter != null && adapter.IsEnabled)
				if (!wasEnabled)
					adapter.Disable();
		}

		public void EnableBluetooth()
		{
		}

		public void MakeBluetoothVisible()
		{
			var adapter = BluetoothAdapter.DefaultAdapter;
			// After a granted request the snapshot is kept, so re-requests don't record the
			// now-enabled adapter as already on.
			if (!enabledByRequest)
				wasEnabled = adapter.IsEnabled;

			var intent = new Intent("android.bluetooth.adapter.action.REQUEST_DISCOVERABLE");
			intent.PutExtra("android.bluetooth.adapter.extra.DISCOVERABLE_DURATION", 30);
			(Forms.Context as Android.App.Activity).StartActivityForResult(intent, 0);
			activityStarted = DateTime.Now;
		}

		public void BluetoothStateChanged(bool enabled)
		{
			if (enabled)
			{
				enabledByRequest = BluetoothAdapter.DefaultAdapter.ScanMode == ScanMode.ConnectableDiscoverable;
				if (enabledByRequest)
					OnStateChanged(BluetoothState.DISCOVERABLE);
				else
					OnStateChanged(BluetoothState.NOT_DISCOVERABLE);

				// Re-prompts only if the last request is over 3 seconds old; a change 1 second
				// after the prompt opens no second prompt.
				if (DateTime.Now - activityStarted > TimeSpan.FromSeconds(3))
					MakeBluetoothVisible();
			}
			else
			{
				activityStarted = DateTime.MinValue;
				OnStateChanged(BluetoothState.OFF);
				// Turning Bluetooth off prompts again at once.
				MakeBluetoothVisible();
			}
		}

		public void EnableResult(string result)
		{
			switch (result)
			{
				case "ok":
					OnStateChanged(BluetoothState.DISCOVERABLE);
					break;
				case "cancel":
					// On cancel the adapter is queried, since power or discoverability may already
					// have changed.
					var adapter = BluetoothAdapter.DefaultAdapter;
					if (adapter.IsEnabled && adapter.ScanMode == ScanMode.ConnectableDiscoverable)
					    OnStateChanged(BluetoothState.DISCOVERABLE);
					else
						if (!adapter.IsEnabled)
						OnStateChanged(BluetoothState.OFF);
					else 
						OnStateChanged(BluetoothState.NOT_DISCOVERABLE);
					break;
				case "error":
				case "unknown":
					break;
			}
		}
	}
}
