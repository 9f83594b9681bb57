/*
 * Keeps the page's background image in step with the Bluetooth state that the shared opener
 * reports through its StateChanged event, which the constructor subscribes to.
 */
using System;
using Solvera.DoorOpener.Portable.Domain;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Solvera.DoorOpener.Portable.Forms
{
    public partial class MainView : ContentPage
    {
        public MainView()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, so the handler can rely on BgImage being
            // loaded.
            AbstractOpener.Opener.StateChanged += OpenerStateChanged;
        }

        private void OpenerStateChanged(object sender, BluetoothState e)
        {
            switch (e)
            {
                case BluetoothState.NOT_DISCOVERABLE:
                    // The image is swapped only when its file name differs; for example, a second
                    // DISCOVERABLE event in a row leaves the discoverable background in place.
                    // Assigning a string relies on Xamarin.Forms converting it to a file image
                    // source.
                    if (!((FileImageSource)BgImage.Source).File.Equals("background_not_discoverable.png"))
                    {
                        BgImage.Source = "background_not_discoverable.png";
                    }
                    break;
                case BluetoothState.DISCOVERABLE:
                    if (!((FileImageSource)BgImage.Source).File.Equals("background_discoverable.png"))
                    {
                        BgImage.Source = "background_discoverable.png";
                    }
                    break;
                case BluetoothState.OFF:
                    if (!((FileImageSource)BgImage.Source).File.Equals("background_disabled.png"))
                    {
                        BgImage.Source = "background_disabled.png";
                    }
                    break;
                // Any other state leaves the current background unchanged.
                default:
                    break;
            }
        }
    }
}
