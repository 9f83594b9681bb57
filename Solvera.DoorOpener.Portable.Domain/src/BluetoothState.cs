/*
 * Lists three Bluetooth states carried by the StateChanged event of IOpener.
 */
namespace Solvera.DoorOpener.Portable.Domain
{
    public enum BluetoothState
    {
        /// <summary>
        /// Off
        /// </summary>
        OFF = 0,
        NOT_DISCOVERABLE = 1,
        DISCOVERABLE = 2
    }
}
