using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarsaVel;
using UsbHid;
using Xunit;

public class HidFormTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    static T Field<T>(hid_form form, string name)
    {
        return (T)typeof(hid_form).GetField(name, Private).GetValue(form);
    }

    static object Call(hid_form form, string name, params object[] args)
    {
        return typeof(hid_form).GetMethod(name, Private).Invoke(form, args);
    }

    // Runs the form as Main does. Each message box it shows is closed by a timer, and the strings
    // that the box holds are returned.
    static List<string> RunForm(hid_form form)
    {
        List<string> shown = new List<string>();
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    shown.AddRange(box.GetType().GetFields(Private).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)));
                    box.Close();
                }
            };
            timer.Start();
            Application.Run(form);
        }
        return shown;
    }

    [Fact]
    public void StartReadsTheSerialAndRefusesTheUnregisteredDevice()
    {
        hid_form form = new hid_form();
        List<string> shown = RunForm(form);
        Assert.Equal(HcmDevice.SerialHigh.ToString("X16") + HcmDevice.SerialLow.ToString("X16"), Field<TextBox>(form, "lab_DriverV").Text);
        TextBox bootv = Field<TextBox>(form, "lab_bootv");
        Assert.Equal(Options.unregisteredText, bootv.Text);
        Assert.Equal(Color.Red, bootv.ForeColor);
        Assert.Contains(Options.upgradeProposal, shown);
    }

    [Fact]
    public void StartWithoutDeviceSaysSo()
    {
        Environment.SetEnvironmentVariable("USBHID_NO_DEVICE", "1");
        try
        {
            Assert.Contains(Options.connectFailMessage, RunForm(new hid_form()));
        }
        finally
        {
            Environment.SetEnvironmentVariable("USBHID_NO_DEVICE", null);
        }
    }

    [Fact]
    public void DeviceInformationIsShownAndAReplyWithAWrongChecksumIsDropped()
    {
        using (hid_form form = new hid_form())
        {
            Call(form, "AskDeviceName", null, null);
            Call(form, "AskDeviceVersion", null, null);
            Call(form, "AskAppState", null, null);
            Assert.Equal(HcmDevice.Name, Field<TextBox>(form, "lab_drivername").Text);
            Assert.Equal(HcmDevice.Version, Field<TextBox>(form, "lab_hwver").Text);
            Assert.Equal(Options.appStateOkText, Field<TextBox>(form, "text_appstate").Text);

            form.Data_has_been_Received(new byte[] { 0xA5, 0x06, 0x01, (byte)'X', 0x00, 0, 0, 0 });
            Assert.Equal(HcmDevice.Name, Field<TextBox>(form, "lab_drivername").Text);
        }
    }

    [Fact]
    public void ClosingTheWindowDisconnectsTheDevice()
    {
        using (hid_form form = new hid_form())
        {
            Call(form, "AskAppState", null, null);
            UsbHidDevice device = Field<UsbHidDevice>(form, "myUsbHidDevice");
            Assert.True(device.IsDeviceConnected);
            Call(form, "OnFormClosed", new FormClosedEventArgs(CloseReason.UserClosing));
            Assert.False(device.IsDeviceConnected);
        }
    }

    static byte[] Frame(byte command, string text)
    {
        byte[] frame = new byte[64];
        frame[0] = 0xA5;
        frame[1] = command;
        frame[2] = (byte)text.Length;
        System.Text.Encoding.ASCII.GetBytes(text).CopyTo(frame, 3);
        return frame;
    }

    [Fact]
    public void FirmwareHeaderBlocksGiveSourceAndVersion()
    {
        string path = Path.GetTempFileName();
        // The last header's length byte says 255, more than the 61 text bytes that its block holds.
        byte[] overlong = Frame(0x07, new string('9', 61));
        overlong[2] = 0xFF;
        File.WriteAllBytes(path, Frame(0x03, "").Concat(Frame(0x06, "HCM firmware")).Concat(Frame(0x07, "2.0.0")).Concat(overlong).ToArray());
        using (hid_form form = new hid_form())
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
        {
            typeof(hid_form).GetField("binaryRECV", Private).SetValue(form, reader);
            Assert.True((bool)Call(form, "ReadFileBlock"));
            Assert.True((bool)Call(form, "ReadFileBlock"));
            Assert.Equal("HCM firmware", Call(form, "GetBlockText"));
            Assert.True((bool)Call(form, "ReadFileBlock"));
            Assert.Equal("2.0.0", Call(form, "GetBlockText"));
            Assert.True((bool)Call(form, "ReadFileBlock"));
            Assert.Equal(new string('9', 61), Call(form, "GetBlockText"));
            Assert.False((bool)Call(form, "ReadFileBlock"));
        }
        File.Delete(path);
    }
}
