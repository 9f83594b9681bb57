/*
 * Sets the main page and, when the app starts or resumes, asks the shared opener to switch
 * Bluetooth on and make the device discoverable. An exception from either call is caught and shown
 * to the user as an alert, so it does not propagate out of the lifecycle callbacks.
 */
using System;
using Xamarin.Forms;

namespace Solvera.DoorOpener.Portable.Forms
{
    public class App : Application
    {
        public App()
        {
            MainPage = new MainView();
        }

        protected override void OnStart()
        {
            EnableBluetoothAndMakeBluetoothVisible();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            EnableBluetoothAndMakeBluetoothVisible();
        }

        /// <summary>
        /// Try to enable the bluetooth adapter and allow being discovered
        /// </summary>
        private void EnableBluetoothAndMakeBluetoothVisible()
        {
            try
            {
                Domain.AbstractOpener.Opener.EnableBluetooth();
                // Reached only when EnableBluetooth returned without throwing; if it throws,
                // discoverability is not attempted.
                Domain.AbstractOpener.Opener.MakeBluetoothVisible();
            }
            catch (Exception ex)
            {
                MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
        }
    }
}
