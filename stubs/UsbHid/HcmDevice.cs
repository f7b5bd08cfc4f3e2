// Stand-in for the HCM device behind the UsbHid stand-in: one device on the bus, its state shared
// by every UsbHidDevice. It is plugged in unless the environment variable USBHID_NO_DEVICE is set.
using System;
using System.Text;

namespace UsbHid
{
    public static class HcmDevice
    {
        public static readonly long SerialLow = 0x0000123456789ABC;
        public static readonly long SerialHigh = 0x48434D0000000001;
        public static string Name { get; private set; } = "HCM";
        public static string Version { get; private set; } = "1.0.0";
        static bool upgradeMode;

        public static bool IsPluggedIn
        {
            get { return Environment.GetEnvironmentVariable("USBHID_NO_DEVICE") == null; }
        }

        /// <summary>
        /// Reads one request (report ID, 0xA5, command, length, payload, checksum) and returns the
        /// reply (0xA5, command, length, payload, checksum), or null for a request whose header
        /// or checksum is wrong.
        /// </summary>
        public static byte[] Answer(byte[] report)
        {
            if (report == null || report.Length < 5 || report[1] != 0xA5)
            {
                return null;
            }
            byte command = report[2];
            int length = report[3];
            if (4 + length >= report.Length || Checksum(report, 2, length + 2) != report[4 + length])
            {
                return null;
            }
            byte[] payload = new byte[length];
            Array.Copy(report, 4, payload, 0, length);
            switch (command)
            {
                case 0x00:
                    byte[] serial = new byte[16];
                    BitConverter.GetBytes(SerialLow).CopyTo(serial, 0);
                    BitConverter.GetBytes(SerialHigh).CopyTo(serial, 8);
                    return Reply(command, serial);
                case 0x01:
                    upgradeMode = true;
                    return Reply(command, 1);
                case 0x04:
                    return Reply(command, (byte)(upgradeMode ? 1 : 0));
                case 0x06:
                case 0x07:
                    // A request carries the value 0; a firmware frame carries the new text.
                    if (upgradeMode && Array.Exists(payload, b => b != 0))
                    {
                        string text = Encoding.ASCII.GetString(payload);
                        if (command == 0x06) { Name = text; } else { Version = text; }
                    }
                    return Reply(command, Encoding.ASCII.GetBytes(command == 0x06 ? Name : Version));
                case 0x09:
                    upgradeMode = false;
                    return Reply(command, 1);
                default:
                    return Reply(command, 1);
            }
        }

        static byte[] Reply(byte command, params byte[] payload)
        {
            byte[] reply = new byte[64];
            reply[0] = 0xA5;
            reply[1] = command;
            reply[2] = (byte)payload.Length;
            payload.CopyTo(reply, 3);
            reply[3 + payload.Length] = Checksum(reply, 1, payload.Length + 2);
            return reply;
        }

        // The two's complement of the byte sum.
        static byte Checksum(byte[] data, int start, int count)
        {
            byte sum = 0;
            for (int i = start; i < start + count; i++)
            {
                sum += data[i];
            }
            return (byte)(0 - sum);
        }
    }
}
