// Stand-in for Mono.Android: the Android classes that the app calls, on a phone kept in memory.
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Content;
using Android.OS;

namespace Android.OS
{
	public class Bundle { }
}

namespace Android.Util
{
	public static class Log { }
}

namespace Android.Content
{
	public class Intent
	{
		readonly Dictionary<string, int> extras = new();
		public Intent(string action) { Action = action; }
		public string Action { get; }
		public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
		public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var value) ? value : defaultValue;
	}

	public class IntentFilter
	{
		public IntentFilter(string action) { Action = action; }
		public string Action { get; }
	}

	public abstract class BroadcastReceiver
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	public class Context
	{
		internal static readonly List<(Context context, BroadcastReceiver receiver, IntentFilter filter)> Receivers = new();
		public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Receivers.Add((this, receiver, filter)); return null; }
		public void UnregisterReceiver(BroadcastReceiver receiver) => Receivers.RemoveAll(r => r.receiver == receiver);
		internal static void Broadcast(Intent intent)
		{
			foreach (var r in Receivers.FindAll(r => r.filter.Action == intent.Action))
				r.receiver.OnReceive(r.context, intent);
		}
	}
}

namespace Android.App
{
	public enum Result { Canceled = 0 }

	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	public class Activity : Context
	{
		int requestCode;
		public Intent Request { get; private set; }
		/// <summary>
		/// Only stores the request, where Android would start the activity, so a result arrives
		/// only when Answer is called.
		/// </summary>
		public void StartActivityForResult(Intent intent, int requestCode) { Request = intent; this.requestCode = requestCode; }
		protected virtual void OnCreate(Bundle bundle) { }
		protected virtual void OnStart() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		public void Launch() { OnCreate(null); OnStart(); }
		public void Leave() => OnStop();
		public void Open() => OnStart();
		public void Close() { OnStop(); OnDestroy(); }

		public void Answer(bool accepted)
		{
			var request = Request;
			Request = null;
			if (accepted)
				BluetoothAdapter.DefaultAdapter.Change(ScanMode.ConnectableDiscoverable);
			OnActivityResult(requestCode, accepted ? (Result)BluetoothAdapter.DiscoverableDuration(request) : Result.Canceled, null);
		}
	}
}

namespace Android.Bluetooth
{
	public enum ScanMode { None = 20, Connectable = 21, ConnectableDiscoverable = 23 }

	public enum State { Off = 10, On = 12 }

	public class BluetoothAdapter
	{
		public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
		public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
		internal static int DiscoverableDuration(Intent request) => request.GetIntExtra("android.bluetooth.adapter.extra.DISCOVERABLE_DURATION", 120);
		public static BluetoothAdapter DefaultAdapter { get; set; }
		public ScanMode ScanMode { get; private set; } = ScanMode.None;
		public bool IsEnabled => ScanMode != ScanMode.None;
		/// <summary>
		/// Unlike Android, where enabling or disabling finishes asynchronously and the state
		/// broadcast comes later, this stub changes the mode at once and calls the matching
		/// receivers before returning.
		/// </summary>
		public bool Enable() => IsEnabled || Change(ScanMode.Connectable);
		public bool Disable() => !IsEnabled || Change(ScanMode.None);

		internal bool Change(ScanMode mode)
		{
			bool wasEnabled = IsEnabled;
			ScanMode = mode;
			if (wasEnabled != IsEnabled)
				Context.Broadcast(new Intent(ActionStateChanged).PutExtra(ExtraState, (int)(IsEnabled ? State.On : State.Off)));
			return true;
		}
	}
}
