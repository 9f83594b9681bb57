/*
 * Sets up the door opener on Android. OnCreate registers an AndroidOpener with AbstractOpener and
 * a receiver for adapter state broadcasts, then loads the Forms App. OnActivityResult passes the
 * outcome of a request to the opener as text, and OnDestroy unregisters the receiver before asking
 * the opener to disable Bluetooth.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Solvera.DoorOpener.Portable.Domain;
using Solvera.DoorOpener.Portable.Forms;
using Xamarin.Forms;

namespace Solvera.DoorOpener.Droid
{
	[Activity(Label = "Door Opener", MainLauncher = true)]
	public class MainActivity : Xamarin.Forms.Platform.Android.FormsApplicationActivity
	{
		AndroidOpener opener;
		BluetoothStateReceiver receiver;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			Forms.Init(this, bundle);
			opener = new AndroidOpener();
			AbstractOpener.Initialize(opener);
			receiver = new BluetoothStateReceiver(opener);
			RegisterReceiver(receiver, new IntentFilter(BluetoothAdapter.ActionStateChanged));
			LoadApplication(new App());
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Any code but Canceled counts as "ok", because accepting a discoverable request
			// returns its duration rather than Result.Ok.
			opener.EnableResult(resultCode == Result.Canceled ? "cancel" : "ok");
		}

		protected override void OnDestroy()
		{
			UnregisterReceiver(receiver);
			opener.DisableBluetooth();
			base.OnDestroy();
		}
	}

	class BluetoothStateReceiver : BroadcastReceiver
	{
		readonly AndroidOpener opener;

		public BluetoothStateReceiver(AndroidOpener opener)
		{
			this.opener = opener;
		}

		public override void OnReceive(Context context, Intent intent)
		{
			// A missing extra gives 0, which is ignored, like any state other than On or Off.
			var state = (State)intent.GetIntExtra(BluetoothAdapter.ExtraState, 0);
			if (state == State.On)
				opener.BluetoothStateChanged(true);
			else if (state == State.Off)
				opener.BluetoothStateChanged(false);
		}
	}
}
