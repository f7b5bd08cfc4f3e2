// Stand-in for the UsbHid library (Windows-only, served by no package registry). It holds only
// what hid_form calls, and talks to the stand-in HCM device in HcmDevice.cs instead of a real
// USB HID device. Replies are raised at once on the thread that sends, never on a worker thread.
using System;

namespace UsbHid
{
    public class UsbHidDevice : IDisposable
    {
        public delegate void DataReceivedDelegate(byte[] data);
        public delegate void ConnectedDelegate();
        public delegate void DisConnectedDelegate();

        public event DataReceivedDelegate DataReceived;
        public event ConnectedDelegate OnConnected;
        public event DisConnectedDelegate OnDisConnected;

        public DeviceInformation _deviceInformation = new DeviceInformation();

        // There is one stand-in device, so the vendor and product ids pick nothing.
        public UsbHidDevice(int vid, int pid)
        {
        }

        public bool IsDeviceConnected { get; private set; }

        public bool Connect()
        {
            IsDeviceConnected = HcmDevice.IsPluggedIn;
            if (IsDeviceConnected)
            {
                OnConnected?.Invoke();
            }
            return IsDeviceConnected;
        }

        public void Disconnect()
        {
            if (IsDeviceConnected)
            {
                IsDeviceConnected = false;
                OnDisConnected?.Invoke();
            }
        }

        public void Dispose()
        {
            IsDeviceConnected = false;
        }

        /// <summary>
        /// Sends one output report (report ID at byte 0) and raises DataReceived with the
        /// device's reply, if it answers. Returns false when no device is connected.
        /// </summary>
        public bool SendMessage(byte[] data)
        {
            if (!IsDeviceConnected)
            {
                return false;
            }
            byte[] reply = HcmDevice.Answer(data);
            if (reply != null)
            {
                DataReceived?.Invoke(reply);
            }
            return true;
        }
    }

    public class DeviceInformation
    {
        public DeviceCapabilities Capabilities = new DeviceCapabilities();
    }

    public class DeviceCapabilities
    {
        // Report ID + 64 data bytes.
        public short InputReportByteLength = 65;
        public short OutputReportByteLength = 65;
    }
}
