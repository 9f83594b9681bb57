// The stand-in phone: launches MainActivity, prints its screen and takes the user's actions from standard input.
using System;
using Android.Bluetooth;
using Android.Content;
using Solvera.DoorOpener.Droid;
using Xamarin.Forms;

public static class Phone
{
	public static MainActivity Start(bool bluetooth)
	{
		Context.Receivers.Clear();
		BluetoothAdapter.DefaultAdapter = bluetooth ? new BluetoothAdapter() : null;
		var activity = new MainActivity();
		activity.Launch();
		return activity;
	}

	public static string Screen(MainActivity activity)
	{
		var adapter = BluetoothAdapter.DefaultAdapter;
		var picture = ((FileImageSource)((Image)((ContentPage)Application.Current.MainPage).Content).Source).File;
		var state = adapter == null ? "none" : !adapter.IsEnabled ? "off" : adapter.ScanMode == ScanMode.ConnectableDiscoverable ? "visible" : "on";
		var request = activity.Request == null ? "" : $", request: visible for {BluetoothAdapter.DiscoverableDuration(activity.Request)} s";
		return $"{picture}, Bluetooth {state}{request}";
	}

	static void Main(string[] args)
	{
		var activity = Start(Array.IndexOf(args, "--no-bluetooth") < 0);
		Console.WriteLine(Screen(activity));
		bool inFront = true;
		try
		{
			for (string action; (action = Console.ReadLine()?.Trim()) != null;)
			{
				var adapter = BluetoothAdapter.DefaultAdapter;
				switch (action)
				{
					case "on" when adapter != null: adapter.Enable(); break;
					case "off" when adapter != null: adapter.Disable(); break;
					case "ok" when activity.Request != null: activity.Answer(true); break;
					case "cancel" when activity.Request != null: activity.Answer(false); break;
					case "leave" when inFront: activity.Leave(); inFront = false; break;
					case "open" when !inFront: activity.Open(); inFront = true; break;
					case "quit": activity.Close(); break;
					default: Console.WriteLine($"'{action}' does not apply now (on, off, ok, cancel, leave, open, quit)"); continue;
				}
				Console.WriteLine(Screen(activity));
				if (action == "quit")
					return;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine($"Door Opener has stopped: {e.Message}");
		}
	}
}
