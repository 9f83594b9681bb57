/*
 * Each test starts a fresh in-memory phone with Phone.Start, then answers or cancels the
 * discoverable request, switches the adapter by hand, or leaves, reopens or closes the activity.
 * It then compares Phone.Screen's text with expected strings; that text is made of the background
 * picture, the adapter state and any pending request. Registered receivers and the adapter are
 * static and each Start resets them, so the tests depend on running one at a time.
 */
using System;
using System.IO;
using System.Threading;
using Android.Bluetooth;
using Solvera.DoorOpener.Droid;
using Solvera.DoorOpener.Portable.Domain;
using Xunit;

// One class, so that the tests, which share the phone's static state, run one at a time.
public class DoorOpenerTests
{
	const string Off = "background_disabled.png, Bluetooth off";
	const string On = "background_not_discoverable.png, Bluetooth on";
	/// <summary>
	/// Screen reads the duration from the pending request and falls back to 120, so 30 seconds
	/// shows that the opener set it.
	/// </summary>
	const string Asks = ", request: visible for 30 s";

	[Fact]
	public void OpenerThrowsUntilAServiceIsRegistered()
	{
		AbstractOpener.Initialize(null);
		Assert.Equal("IOpener not set.", Assert.Throws<Exception>(() => AbstractOpener.Opener).Message);
		var opener = new AndroidOpener();
		AbstractOpener.Initialize(opener);
		Assert.Same(opener, AbstractOpener.Opener);
		AbstractOpener.Initialize(null);
		Assert.Throws<Exception>(() => AbstractOpener.Opener);
	}

	[Fact]
	public void StartShowsBluetoothOffAndAsks()
	{
		Assert.Equal(Off + Asks, Phone.Screen(Phone.Start(true)));
	}

	[Fact]
	public void AcceptingMakesThePhoneVisible()
	{
		var phone = Phone.Start(true);
		phone.Answer(true);
		Assert.Equal("background_discoverable.png, Bluetooth visible", Phone.Screen(phone));
	}

	[Fact]
	public void CancellingShowsTheAdapterAsItIs()
	{
		var phone = Phone.Start(true);
		phone.Answer(false);
		Assert.Equal(Off, Phone.Screen(phone));
		phone = Phone.Start(true);
		BluetoothAdapter.DefaultAdapter.Enable();
		phone.Answer(false);
		Assert.Equal(On, Phone.Screen(phone));
	}

	[Fact]
	public void PictureFollowsBluetoothSwitchedByHand()
	{
		var phone = Phone.Start(true);
		phone.Answer(true);
		BluetoothAdapter.DefaultAdapter.Disable();
		Assert.Equal(Off + Asks, Phone.Screen(phone));
		// After this cancel, enabling by hand within three seconds brings no new request, unlike
		// the test below.
		phone.Answer(false);
		BluetoothAdapter.DefaultAdapter.Enable();
		Assert.Equal(On, Phone.Screen(phone));
	}

	[Fact]
	public void TurningBluetoothOnAsksAgainPastThreeSecondsAfterTheLastRequest()
	{
		var phone = Phone.Start(true);
		phone.Answer(false);
		// Waits just past three seconds after the cancelled request, so enabling asks again.
		Thread.Sleep(3100);
		BluetoothAdapter.DefaultAdapter.Enable();
		Assert.Equal(On + Asks, Phone.Screen(phone));
	}

	[Fact]
	public void OpeningAgainAsksAndClosingTurnsBluetoothOffOnlyWhereItWasOffAtTheRequest()
	{
		var phone = Phone.Start(true);
		phone.Answer(false);
		phone.Leave();
		phone.Open();
		Assert.Equal(Off + Asks, Phone.Screen(phone));
		phone.Answer(true);
		phone.Close();
		// OnDestroy unregisters the receiver before the opener disables the adapter, so the Off
		// broadcast reaches no one and the picture stays as it was.
		Assert.Equal("background_discoverable.png, Bluetooth off", Phone.Screen(phone));
		phone = Phone.Start(true);
		BluetoothAdapter.DefaultAdapter.Enable();
		phone.Leave();
		phone.Open();
		phone.Answer(true);
		phone.Close();
		Assert.True(BluetoothAdapter.DefaultAdapter.IsEnabled);
	}

	[Fact]
	public void NoBluetoothShowsTheErrorAlert()
	{
		var console = Console.Out;
		var screen = new StringWriter();
		Console.SetOut(screen);
		Phone.Start(false).Close();
		Console.SetOut(console);
		Assert.Equal("Error: Object reference not set to an instance of an object. [OK]", screen.ToString().Trim());
	}

	[Fact]
	public void ErrorAndUnknownResultsReportNoState()
	{
		Phone.Start(true);
		var opener = AbstractOpener.Opener;
		var reported = 0;
		opener.StateChanged += (sender, state) => reported++;
		// Neither of these result texts may raise StateChanged.
		opener.EnableResult("error");
		opener.EnableResult("unknown");
		Assert.Equal(0, reported);
	}
}
