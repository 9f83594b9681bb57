/*
 * Declares Bluetooth control operations plus a StateChanged event that passes the new
 * BluetoothState to subscribers.
 */
using System;

namespace Solvera.DoorOpener.Portable.Domain
{
    public interface IOpener
    {
        event EventHandler<BluetoothState> StateChanged;
        void EnableBluetooth();
        void MakeBluetoothVisible();
        void DisableBluetooth();
        void EnableResult(string result);
    }
}
