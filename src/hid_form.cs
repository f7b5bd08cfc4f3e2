/*
 * Drives a firmware upgrade of a USB HID device from a Windows Forms dialog: it reads the device
 * identity, matches it against a local record file, lets the user pick a firmware file and streams
 * it to the device in 64-byte reports. Each exchange runs on the UI thread: an Ask method builds
 * and sends a command frame, and WaitResponse pumps messages until FindHead, reached through
 * Data_has_been_Received, sets ReplyReceived after dispatching the reply to a handler. Handlers
 * fill text boxes and set status flags that hid_form_Load and startButton_Click read after each
 * wait. The firmware and record files share the binaryRECV reader.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using UsbHid;
namespace GarsaVel
{
    public class hid_form : Form
    {
        /// <summary>
        /// Key table read by DecodeBlock, which XORs record-file bytes with its entries at a
        /// running index.
        /// </summary>
        byte[] OutROMBUFF = new byte[1024];
        /// <summary>
        /// One 24-byte entry of the record file after decoding: Length and Reserved are compared
        /// with the two 64-bit values from the serial-number reply, and startaddr is turned into a
        /// date and time when they match.
        /// </summary>
        struct pageinfo
        {
            public long startaddr;
            public long Length;
            public long Reserved;
        }

        /// <summary>
        /// Records loaded by FindDeviceRecord, with room for 1000 entries; pageCounter gives how
        /// many are filled.
        /// </summary>
        pageinfo[] pageBuff;
        /// <summary>
        /// Set when the form closes so that WaitResponse stops waiting and exits the application.
        /// </summary>
        bool Exit_progress = false;
        /// <summary>
        /// Value byte placed in every command frame; nothing in this class assigns it, so commands
        /// carry 0.
        /// </summary>
        byte sendData = 0;
        /// <summary>
        /// Tells startButton_Click whether a file was chosen and keeps CloseFile from closing the
        /// firmware reader twice.
        /// </summary>
        bool isFileOpen = false;
        FileStream fileObject;
        BinaryReader binaryRECV;
        /// <summary>
        /// Last block read by ReadFileBlock: a fresh 65-byte array with index 0 kept for the report
        /// ID and up to 64 file bytes after it.
        /// </summary>
        byte[] fileBlock;
        string sourcestr = "", Verstr = "", productstr = "", deviceVerstr = "";
        string WriteStrFinal = "";
        /// <summary>
        /// The two 64-bit values taken from bytes 3 and 11 of the serial-number reply;
        /// FindDeviceRecord matches them against Length and Reserved of each record.
        /// </summary>
        long file_length, IDFile_length;
        int pageCounter;
        /// <summary>
        /// Status flags set by the reply handlers. ReplyReceived is set after every report and by
        /// the connected event, and callers clear it before each send so WaitResponse waits for the
        /// next one.
        /// </summary>
        bool CheckMCUOk = false, ReadCfgOk = false, ModeStateOk = false, AppStateOk = false, UpgradeModeOk = false, ReplyReceived = false;

        /// <summary>
        /// Created at construction but connected only in hid_form_Load; BuildCommand replaces it
        /// with a new instance when the device is no longer connected.
        /// </summary>
        UsbHidDevice myUsbHidDevice = new UsbHidDevice(Options.USERVID, Options.USERPID);
        /// <summary>
        /// Sized from the device's report lengths on connect. receiveBuffer is then replaced by
        /// each array passed to Data_has_been_Received, and sendBuffer by each firmware block sent.
        /// </summary>
        byte[] receiveBuffer, sendBuffer;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox lab_drivername;
        private System.Windows.Forms.TextBox lab_DriverV;
        private System.Windows.Forms.Label HWver;
        private System.Windows.Forms.TextBox lab_bootv;
        private System.Windows.Forms.OpenFileDialog OpenFileclick;
        private System.Windows.Forms.TextBox text_appstate;
        private System.Windows.Forms.TextBox lab_hwver;
        internal System.Windows.Forms.Label VersionLabel;
        internal System.Windows.Forms.Label SourceLabel;
        private System.Windows.Forms.TextBox text_version;
        private System.Windows.Forms.TextBox text_source;
        internal System.Windows.Forms.Label IspProgresLabel;
        private DevComponents.DotNetBar.Controls.CircularProgress ProgressStatus;
        private System.Windows.Forms.Timer timeCounter1;
        internal System.Windows.Forms.Label BootLoaderLabel;
        internal System.Windows.Forms.Label labelX14;
        internal System.Windows.Forms.Label labelX13;
        internal System.Windows.Forms.Label SerialNumberLabel;
        private DevComponents.DotNetBar.Controls.ReflectionLabel reflectionLabel2;
        private System.Windows.Forms.TextBox lab_connection;
        internal System.Windows.Forms.Label ProductTypeLabel;
        private DevComponents.DotNetBar.Controls.ReflectionLabel reflectionLabel1;

        #region initialization
        public hid_form()
        {
            InitializeComponent();
        }
        #endregion

        #region Hid Connected
        /// <summary>
        /// Reports can arrive off the UI thread; the InvokeRequired check re-enters this method
        /// through Invoke, so the buffer is stored and dispatched on the UI thread, where the
        /// handlers update controls.
        /// </summary>
        public void Data_has_been_Received(byte[] buffer)
        {
            if (this.text_source.InvokeRequired)
            {
                DataReceivedCallback d = new DataReceivedCallback(Data_has_been_Received);
                this.Invoke(d, new object[] { buffer });
            }
            else
            {
                try
                {
                    receiveBuffer = buffer;
                    FindHead();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Marshalled to the UI thread like the data handler; it also sets ReplyReceived, so a
        /// pending WaitResponse returns on a connect event as it does on a reply.
        /// </summary>
        public void connected()
        {
            if (this.text_source.InvokeRequired)
            {
                ConnectedCallback d = new ConnectedCallback(connected);
                this.Invoke(d);
            }
            else
            {
                lab_connection.Text = "Connected";

                ReplyReceived = true;
            }
        }

        /// <summary>
        /// Marshalled the same way, but it only changes the status text and leaves ReplyReceived
        /// untouched.
        /// </summary>
        public void Disconnected()
        {
            if (this.text_source.InvokeRequired)
            {
                DisconnectedCallback d = new DisconnectedCallback(Disconnected);
                this.Invoke(d);
            }
            else
            {
                lab_connection.Text = "Disconnected";
            }
        }
        #endregion

        #region About Hid Send and Recieve Function

        /// <summary>
        /// A reply is handled only when byte 0 is 0xA5; byte 1 is the command code, matching the
        /// code BuildCommand put in the request (0 serial number, 1 upgrade mode, and so on).
        /// ReplyReceived is set at the end for every report, including ones with another header or
        /// an unknown code, so a wait ends on any report.
        /// </summary>
        private void FindHead()
        {
            if (receiveBuffer[0] == 0xa5)
            {
                switch (receiveBuffer[1])
                {
                    case 0:
                        CheckCpuResponse();
                        break;
                    case 1:
                        UpgradeModeReceived();
                        break;
                    case 2:
                        RestartReceived();
                        break;
                    case 3:
                        PrepareReceived();
                        break;
                    case 4:
                        ModeStateReceived();
                        break;
                    case 5:
                        GetUFIDSuccess();
                        break;
                    case 6:
                        DeviceNameReceived();
                        break;
                    case 7:
                        DeviceVersionReceived();
                        break;
                    case 8:
                        AppStateReceived();
                        break;
                    case 9:
                        RunStateReceived();
                        break;
                    case 10:
                        ReturnFlashCRC();
                        break;
                    default:
                        break;
                }
            }
            ReplyReceived = true;
        }

        /// <summary>
        /// Checks the reply checksum: bytes 1 through length+2 (command, length at byte 2, payload)
        /// are summed into a byte and negated in two's complement, and the result must equal the
        /// byte right after the payload. Example: command 0x07, length 2, payload 0x31 0x32 sums to
        /// 0x6C; (0xFF ^ 0x6C) + 1 = 0x94, so byte 5 must be 0x94. A buffer too short for the
        /// stated length throws, which is caught and reported as false.
        /// </summary>
        private bool verhw()
        {
            int i = 0;
            byte sum = 0;
            try
            {
                for (i = 1; i < receiveBuffer[2] + 3; i++)
                {
                    sum += receiveBuffer[i];
                }
                sum = (byte)((0xFF ^ sum) + 1);
                if (sum == receiveBuffer[i])
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Handles the serial-number reply. The report must carry bytes 3 through 18: BitConverter
        /// reads two 64-bit values in host byte order from bytes 3 and 11, which are shown together
        /// and then looked up in the record file. A reply that fails the checksum leaves CheckMCUOk
        /// as it was.
        /// </summary>
        void CheckCpuResponse()
        {
            WriteStrFinal = "";
            lab_DriverV.Text = "";
            lab_bootv.Text = "";
            if (verhw())
            {
                for (int i = 3; i < receiveBuffer[2] + 3; i++)
                {
                    // Collects the payload into WriteStrFinal as text, one formatted entry per
                    // byte.
                    WriteStrFinal += string.Format(Options.hexByteFormat, receiveBuffer[i]);
                }
                file_length = BitConverter.ToInt64(receiveBuffer, 3);
                IDFile_length = BitConverter.ToInt64(receiveBuffer, 11);
                lab_DriverV.Text = IDFile_length.ToString(Options.upgradeCondition) + file_length.ToString(Options.upgradeCondition);
                // FindDeviceRecord reads the record file through binaryRECV; this reply arrives
                // before startButton_Click opens a firmware file, so the firmware reader is not
                // yet in use.
                if (FindDeviceRecord())
                {
                    CheckMCUOk = true;
                }
                else
                {
                    CheckMCUOk = false;
                    lab_bootv.ForeColor = System.Drawing.Color.Red;
                    lab_bootv.Text = Options.unregisteredText;
                    // The message and Application.Exit run inside the reply handler, so the tool
                    // ends as soon as an unmatched device answers.
                    MessageBox.Show(Options.upgradeProposal, Options.indQCApp22, MessageBoxButtons.OK);
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Like the other one-byte status handlers, this reads byte 3 without checking the
        /// checksum; any value other than 0x01 clears the flag.
        /// </summary>
        void UpgradeModeReceived()
        {
            if (receiveBuffer[3] == 0x01)
            {
                UpgradeModeOk = true;
            }
            else
            {
                UpgradeModeOk = false;
            }
        }

        void RestartReceived()
        {
        }

        /// <summary>
        /// Reply to AskPrepare: stops the looping animation started there and sends the restart
        /// command from within the reply handler, before FindHead sets ReplyReceived. BuildCommand
        /// then zeroes receiveBuffer, which is this reply's array, so nothing in it is read after
        /// this call.
        /// </summary>
        void PrepareReceived()
        {
            ProgressStatus.Visible = false;
            IspProgresLabel.Visible = false;
            timeCounter1.Enabled = false;
            AskRestart(null, null);
        }

        void ModeStateReceived()
        {
            if (receiveBuffer[3] == 0x01)
            {
                ModeStateOk = true;
            }
            else
            {
                ModeStateOk = false;
            }
        }

        void GetUFIDSuccess()
        {
        }

        /// <summary>
        /// Each payload byte becomes one character. On a checksum failure productstr stays empty
        /// and the text box keeps its old text.
        /// </summary>
        void DeviceNameReceived()
        {
            productstr = "";
            if (verhw())
            {
                for (int i = 3; i < receiveBuffer[2] + 3; i++)
                {
                    productstr = productstr + (char)receiveBuffer[i];
                }
                lab_drivername.Text = productstr;
            }
        }

        /// <summary>
        /// The payload is kept in deviceVerstr as the device version and is later compared with
        /// the file's version text.
        /// </summary>
        void DeviceVersionReceived()
        {
            deviceVerstr = "";
            if (verhw())
            {
                for (int i = 3; i < receiveBuffer[2] + 3; i++)
                {
                    deviceVerstr = deviceVerstr + (char)receiveBuffer[i];
                }
                lab_hwver.Text = deviceVerstr;
            }
        }

        /// <summary>
        /// AppStateOk decides in startButton_Click whether the same-version check applies and
        /// whether the upgrade is reported as successful.
        /// </summary>
        void AppStateReceived()
        {
            if (receiveBuffer[3] == 0x01)
            {
                AppStateOk = true;
                text_appstate.ForeColor = System.Drawing.Color.Navy;
                text_appstate.Text = Options.appStateOkText;
            }
            else
            {
                AppStateOk = false;
                text_appstate.ForeColor = System.Drawing.Color.Red;
                text_appstate.Text = Options.appStateFailText;
            }
        }

        /// <summary>
        /// Sets the same ReadCfgOk flag that ReturnFlashCRC sets from its own reply.
        /// </summary>
        void RunStateReceived()
        {
            if (receiveBuffer[3] == 0x01)
            {
                ReadCfgOk = true;
            }
            else
            {
                ReadCfgOk = false;
            }
        }

        /// <summary>
        /// Shares ReadCfgOk with RunStateReceived, so whichever of the two replies came last
        /// decides its value.
        /// </summary>
        void ReturnFlashCRC()
        {
            if (receiveBuffer[3] == 0x01)
            {
                ReadCfgOk = true;
            }
            else
            {
                ReadCfgOk = false;
            }
        }

        /// <summary>
        /// Sends whatever array sendBuffer currently refers to, either a command frame or a
        /// firmware block; a failure is shown to the user and rethrown so the calling Ask method or
        /// the upgrade loop's catch handles it.
        /// </summary>
        private void SendUSB()
        {
            try
            {
                myUsbHidDevice.SendMessage(sendBuffer);
            }
            catch (Exception error)
            {
                handleEx(this.Name, error);
                throw;
            }
        }

        /// <summary>
        /// Fills sendBuffer with one command frame: report ID 0, header 0xA5, command code, payload
        /// length 1, the value byte, then the checksum. If the device has gone away, it first
        /// builds a new device object, connects it, sizes fresh buffers from its report lengths and
        /// hooks the three event handlers again, as hid_form_Load does; if that connect fails it
        /// returns without touching the buffers.
        /// </summary>
        private void BuildCommand(byte command, byte value)
        {
            if (!myUsbHidDevice.IsDeviceConnected)
            {
                myUsbHidDevice.Dispose();
                myUsbHidDevice = new UsbHidDevice(Options.USERVID, Options.USERPID);
                if (myUsbHidDevice.Connect())
                {
                    sendBuffer = new byte[myUsbHidDevice._deviceInformation.Capabilities.OutputReportByteLength];
                    receiveBuffer = new byte[myUsbHidDevice._deviceInformation.Capabilities.InputReportByteLength];
                    myUsbHidDevice.DataReceived += new UsbHidDevice.DataReceivedDelegate(Data_has_been_Received);
                    myUsbHidDevice.OnConnected += new UsbHidDevice.ConnectedDelegate(connected);
                    myUsbHidDevice.OnDisConnected += new UsbHidDevice.DisConnectedDelegate(Disconnected);
                }
                else
                {
                    return;
                }
            }
            // Bytes past the checksum go out as zero, including those left from a 65-byte firmware
            // block; receiveBuffer here is the array of the last reply, so clearing it discards
            // that reply.
            Array.Clear(sendBuffer, 0, sendBuffer.Length);
            Array.Clear(receiveBuffer, 0, receiveBuffer.Length);
            sendBuffer[0] = 0x00;
            sendBuffer[1] = 0xA5;
            sendBuffer[2] = command;
            sendBuffer[4] = value;
            // The length must be set before GetCheckSum, which reads it to decide how many bytes
            // to sum.
            sendBuffer[3] = 0x01;
            sendBuffer[5] = GetCheckSum(sendBuffer);
        }

        /// <summary>
        /// Sums from the command byte at index 2 through the last payload byte at index buffer[3] +
        /// 3 and returns the two's-complement negation, so command, length, payload and checksum
        /// add up to 0 modulo 256. Example: command 0x07, length 1, value 0 sums to 0x08, and (0xFF
        /// ^ 0x08) + 1 = 0xF8.
        /// </summary>
        private byte GetCheckSum(byte[] buffer)
        {
            byte sum = 0;
            for (int i = 2; i < buffer[3] + 4; i++)
            {
                sum += buffer[i];
            }
            sum = (byte)((0xFF ^ sum) + 1);
            return sum;
        }

        /// <summary>
        /// The Ask methods differ only in the command code they pass to BuildCommand; each catches
        /// send errors, which SendUSB has already shown to the user.
        /// </summary>
        private void AskRestart(object sender, EventArgs e)
        {
            try
            {
                BuildCommand(0x02, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Also starts the looping progress animation driven by timeCounter1, which PrepareReceived
        /// stops when the device answers.
        /// </summary>
        private void AskPrepare(object sender, EventArgs e)
        {
            try
            {
                ProgressStatus.Value = 0;
                ProgressStatus.Visible = true;
                IspProgresLabel.Visible = true;
                timeCounter1.Enabled = true;
                BuildCommand(0x03, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        private void AskDeviceName(object sender, EventArgs e)
        {
            try
            {
                BuildCommand(0x06, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        private void AskDeviceVersion(object sender, EventArgs e)
        {
            try
            {
                BuildCommand(0x07, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        private void AskModeState(object sender, EventArgs e)
        {
            try
            {
                BuildCommand(0x04, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        private void AskAppState(object sender, EventArgs e)
        {
            try
            {
                BuildCommand(0x08, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        private void AskUpgradeMode(object sender, EventArgs e)
        {
            try
            {
                BuildCommand(0x01, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        private void AskRunState(object sender, EventArgs e)
        {
            try
            {
                BuildCommand(0x09, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Command 0 asks for the serial-number reply that CheckCpuResponse checks against the
        /// record file.
        /// </summary>
        private void AskSerialNumber(object sender, EventArgs e)
        {
            try
            {
                BuildCommand(0x00, sendData);
                SendUSB();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pumps messages and sleeps 1 ms per pass, so the delay lasts at least time milliseconds
        /// while the window stays responsive.
        /// </summary>
        public void delay(int time)
        {
            for (int i = 0; i < time; i += 1)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
        }
        #endregion

        #region threads
        /// <summary>
        /// Runs the whole upgrade on the UI thread as a fixed sequence of request and wait pairs;
        /// the window stays responsive only through the message pumping in WaitResponse. The file's
        /// first three blocks are read for display and comparison, then it is rewound and sent in
        /// full.
        /// </summary>
        void startButton_Click(object sender, System.EventArgs e)
        {
            startButton.Enabled = false;
            // Cleared before each request so WaitResponse waits for that request's reply and not
            // an earlier one.
            ReplyReceived = false;
            AskSerialNumber(sender, e);
            WaitResponse();
            if (CheckMCUOk)
            {
                ReplyReceived = false;
                AskDeviceName(sender, e);
                WaitResponse();
                ReplyReceived = false;
                AskDeviceVersion(sender, e);
                WaitResponse();
                SelectFirmwareFile(sender, e);
                if (!isFileOpen)
                {
                    startButton.Enabled = true;
                    return;
                }
                ReplyReceived = false;
                AskAppState(sender, e);
                WaitResponse();
                // The first 64-byte block is read and skipped by the second call; the second block
                // holds the source text and the third the version text, each taken out by
                // GetBlockText.
                if (ReadFileBlock())
                {
                    ReadFileBlock();
                    sourcestr = GetBlockText();
                    text_source.Text = sourcestr;
                }
                else
                {
                    CloseFile();
                    startButton.Enabled = true;
                    return;
                }
                if (ReadFileBlock())
                {
                    Verstr = GetBlockText();
                    text_version.Text = Verstr;
                }
                else
                {
                    CloseFile();
                    startButton.Enabled = true;
                    return;
                }
                // Rewinds so the header blocks are sent to the device along with the rest of the
                // file.
                fileObject.Seek(0, SeekOrigin.Begin);
                if (AppStateOk)
                {
                    // Only a device whose application state is reported good is checked for the
                    // same version; otherwise the upgrade is offered even when the versions match.
                    if (Verstr == deviceVerstr)
                    {
                        CloseFile();
                        MessageBox.Show(Options.sameVersionMessage, Options.indQCApp22, MessageBoxButtons.OK);
                        startButton.Enabled = true;
                        return;
                    }
                }
                DialogResult dr = MessageBox.Show(Options.upgradeConfirmMessage, Options.indQCApp22, MessageBoxButtons.OKCancel);
                if (dr == DialogResult.Cancel)
                {
                    CloseFile();
                    startButton.Enabled = true;
                    return;
                }
                // Removing the control box keeps the user from closing the window through it while
                // the device is switched and written.
                ControlBox = false;
                AppStateOk = false;
                text_appstate.ForeColor = System.Drawing.Color.Red;
                text_appstate.Text = Options.appStateFailText;
                reflectionLabel1.Visible = true;
                ReplyReceived = false;
                // Switch sequence: request upgrade mode, ask whether the device is now in it, then
                // restart it.
                AskUpgradeMode(sender, e);
                WaitResponse();
                ReplyReceived = false;
                AskModeState(sender, e);
                WaitResponse();
                ReplyReceived = false;
                AskRestart(sender, e);
                WaitResponse();
                reflectionLabel1.Visible = false;
                // If the device does not report ready after the mode switch, the prepare and
                // restart pair, with a new mode state query, is retried up to two more times
                // before the tool exits.
                if (!ModeStateOk)
                {
                    ReplyReceived = false;
                    AskPrepare(sender, e);
                    WaitResponse();
                    ReplyReceived = false;
                    AskRestart(sender, e);
                    WaitResponse();
                    ReplyReceived = false;
                    AskModeState(sender, e);
                    WaitResponse();
                    if (!ModeStateOk)
                    {
                        ReplyReceived = false;
                        AskPrepare(sender, e);
                        WaitResponse();
                        ReplyReceived = false;
                        AskRestart(sender, e);
                        WaitResponse();
                        ReplyReceived = false;
                        AskModeState(sender, e);
                        WaitResponse();
                        if (!ModeStateOk)
                        {
                            CloseFile();
                            MessageBox.Show(Options.modeSwitchFailMessage, Options.indQCApp22, MessageBoxButtons.OK);
                            Application.Exit();
                            return;
                        }
                    }
                }

                int time = 0, step = 0;
                try
                {
                    time = 0;
                    // Step is the number of 64-byte blocks, the last one maybe partly filled, so
                    // the progress reaches 100 with the last block. Example: 640000 bytes is 10000
                    // blocks, and block 5000 shows 50.
                    step = (int)((fileObject.Length + 63) / 64);
                    ProgressStatus.Value = 0;
                    ProgressStatus.ProgressTextVisible = true;
                    ProgressStatus.Visible = true;
                    IspProgresLabel.Text = Options.upgradingText;
                    IspProgresLabel.Visible = true;
                    while (ReadFileBlock())
                    {
                        // Byte 0 becomes the HID report ID; ReadFileBlock allocates a new zeroed
                        // array per call, so a short last block is padded with zeros. sendBuffer
                        // now points at this 65-byte array, and later BuildCommand calls write
                        // into it.
                        fileBlock[0] = 0x00;
                        sendBuffer = fileBlock;
                        ReplyReceived = false;
                        SendUSB();
                        // The next block is not read until the device answers, so one reply per
                        // block paces the transfer.
                        WaitResponse();
                        time += 1;
                        ProgressStatus.Value = time * 100 / step;
                    }

                    CloseFile();
                }
                catch (Exception)
                {
                    // Any read or send failure ends the transfer; the outcome is then judged only
                    // by the app state query below.
                    CloseFile();
                }

                // After the transfer the app state query decides success; on success the name and
                // version are queried again for display.
                ControlBox = true;
                ReplyReceived = false;
                AskAppState(sender, e);
                WaitResponse();
                if (!AppStateOk)
                {
                    MessageBox.Show(Options.upgradeFailMessage, Options.indQCApp22, MessageBoxButtons.OK);
                }
                else
                {
                    ReplyReceived = false;
                    AskDeviceName(sender, e);
                    WaitResponse();
                    ReplyReceived = false;
                    AskDeviceVersion(sender, e);
                    WaitResponse();
                    // These two queries are sent without clearing or waiting for ReplyReceived,
                    // since the application exits right after the message.
                    AskRunState(sender, e);
                    AskModeState(sender, e);
                    IspProgresLabel.Text = Options.upgradeDoneText;
                    MessageBox.Show(Options.upgradeSuccessMessage, Options.indQCApp22, MessageBoxButtons.OK);
                    Application.Exit();
                }
            }
        }
        #endregion

        #region function
        /// <summary>
        /// This spins the UI thread until FindHead sets ReplyReceived, which happens for any
        /// received report, even an unrecognised one. Callers must clear the flag before sending,
        /// or the wait returns at once.
        /// </summary>
        private void WaitResponse()
        {
            while (!ReplyReceived)
            {
                // Exit_progress, set when the form closes, is the only other way out of the loop,
                // since there is no timeout.
                if (Exit_progress == true)
                {
                    Application.Exit();
                    return;
                }
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Clears isFileOpen first so a cancelled dialog reports no file. The chosen file is opened
        /// read-only and wrapped in binaryRECV, which ReadFileBlock reads from until CloseFile.
        /// </summary>
        private void SelectFirmwareFile(object sender, EventArgs e)
        {
            isFileOpen = false;
            OpenFileclick.FileName = "";
            OpenFileclick.Filter = Options.firmwareFileFilter;
            OpenFileclick.FilterIndex = 1;
            OpenFileclick.RestoreDirectory = true;
            if (OpenFileclick.ShowDialog() == DialogResult.OK)
            {
                fileObject = new FileStream(OpenFileclick.FileName, FileMode.Open, FileAccess.Read);
                binaryRECV = new BinaryReader(fileObject);
                isFileOpen = true;
            }
        }

        /// <summary>
        /// Returns true when at least one byte was read, so a short final block still counts; 0
        /// bytes means end of file. On an exception the file is closed here and isFileOpen cleared,
        /// so a later CloseFile does nothing.
        /// </summary>
        private bool ReadFileBlock()
        {
            fileBlock = new byte[65];
            try
            {
                int numBytes = binaryRECV.Read(fileBlock, 1, 64);
                if (numBytes > 0)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                binaryRECV.Close();
                fileObject.Close();
                isFileOpen = false;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Example: with byte 3 equal to 5, bytes 4 to 8 become five characters, one per byte; a
        /// length of 200 stops at byte 64, the last index of the 65-byte block.
        /// </summary>
        private string GetBlockText()
        {
            string text = "";
            // The header block keeps its text length at byte 3 and its characters from byte 4
            // onward, up to the end of the block.
            for (int i = 4; i < fileBlock[3] + 4 && i < fileBlock.Length; i++)
            {
                text = text + (char)fileBlock[i];
            }
            return text;
        }

        /// <summary>
        /// The isFileOpen check lets the exit paths in startButton_Click call this without closing
        /// the reader twice.
        /// </summary>
        private void CloseFile()
        {
            if (isFileOpen)
            {
                binaryRECV.Close();
                fileObject.Close();
                isFileOpen = false;
            }
        }

        /// <summary>
        /// XORs each byte of data in place with OutROMBUFF at a running index that starts at
        /// keyIndex and goes up by one per byte, and returns the same array. With skipFirst the
        /// first byte is left as it is. Example: keyIndex 10 on an 8-byte array uses key entries 10
        /// through 17.
        /// </summary>
        private byte[] DecodeBlock(byte[] data, byte keyIndex, bool skipFirst)
        {
            int i = 0;
            if (skipFirst)
            {
                i += 1;
            }
            for (; i < data.Length; i++)
            {
                data[i] = (byte)(data[i] ^ OutROMBUFF[keyIndex]);
                keyIndex++;
                if (keyIndex > OutROMBUFF.Length - 1)
                {
                    keyIndex = 0;
                }
            }
            return data;
        }

        /// <summary>
        /// Reads the record file as consecutive 24-byte records of three 8-byte fields and looks
        /// for one whose first and third fields equal file_length and IDFile_length. Returns false
        /// when the file is missing or nothing matches; on a match the middle field is shown as a
        /// date and time.
        /// </summary>
        private bool FindDeviceRecord()
        {
            FileStream recordFile = null;
            byte[] idLowBuff = new byte[8];
            byte[] dateBuff = new byte[8];
            byte[] idHighBuff = new byte[8];
            pageCounter = 0;
            string recordPath = Options.recordFilePath;
            if (File.Exists(recordPath))
            {
                recordFile = new FileStream(recordPath, FileMode.Open, FileAccess.Read);
                binaryRECV = new BinaryReader(recordFile);
                pageBuff = new pageinfo[1000];
                try
                {
                    // Reading stops at the first incomplete field or at any exception, which the
                    // empty catch absorbs; pageBuff has room for 1000 records.
                    while (true)
                    {
                        if (binaryRECV.Read(idLowBuff, 0, 8) != 8)
                        {
                            break;
                        }
                        if (binaryRECV.Read(dateBuff, 0, 8) != 8)
                        {
                            break;
                        }
                        if (binaryRECV.Read(idHighBuff, 0, 8) != 8)
                        {
                            break;
                        }
                        // All three fields use the raw first byte of the middle field as the
                        // starting key index: skipFirst leaves that byte undecoded, so the third
                        // call still sees the value read from the file.
                        DecodeBlock(idLowBuff, dateBuff[0], false);
                        DecodeBlock(dateBuff, dateBuff[0], true);
                        DecodeBlock(idHighBuff, dateBuff[0], false);
                        pageBuff[pageCounter].Length = BitConverter.ToInt64(idLowBuff, 0);
                        pageBuff[pageCounter].startaddr = BitConverter.ToInt64(dateBuff, 0);
                        pageBuff[pageCounter].Reserved = BitConverter.ToInt64(idHighBuff, 0);
                        pageCounter++;
                    }
                }
                catch (Exception)
                {
                }
                // Closing the reader also closes recordFile; binaryRECV is replaced again when a
                // firmware file is opened.
                binaryRECV.Close();
                for (int i = 0; i < pageCounter; i++)
                {
                    if (pageBuff[i].Length == file_length && pageBuff[i].Reserved == IDFile_length)
                    {
                        // startaddr is turned into a date and time with DateTime.FromBinary and
                        // shown in lab_bootv.
                        lab_bootv.Text = DateTime.FromBinary(pageBuff[i].startaddr).ToString();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the message from the exception text, the form name passed in and the name of the
        /// method that threw, then shows it in a dialog.
        /// </summary>
        internal static void handleEx(string mtdName, Exception ex)
        {
            string message = Options.errorMessageHead + ex.Message + Options.errorFormText + mtdName + Options.errorMethodText + ex.TargetSite.Name;
            MessageBox.Show(message, Options.errorCaption, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Setting Exit_progress first makes any WaitResponse still looping exit the application
        /// instead of waiting further; a disconnect failure is shown and rethrown.
        /// </summary>
        private void hid_form_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Exit_progress = true;
                myUsbHidDevice.Disconnect();
            }
            catch (Exception ex)
            {
                handleEx(this.Name, ex);
                throw;
            }
        }

        /// <summary>
        /// Connects when the form loads and runs the same identification queries that
        /// startButton_Click begins with. If the serial-number check fails, it returns before the
        /// status text and the window title are updated; if connecting fails, it shows a message
        /// and exits.
        /// </summary>
        private void hid_form_Load(object sender, EventArgs e)
        {
            if (myUsbHidDevice.Connect())
            {
                // Buffers are sized from the device's output and input report lengths, as in the
                // reconnect path of BuildCommand.
                sendBuffer = new byte[myUsbHidDevice._deviceInformation.Capabilities.OutputReportByteLength];
                receiveBuffer = new byte[myUsbHidDevice._deviceInformation.Capabilities.InputReportByteLength];
                myUsbHidDevice.DataReceived += new UsbHidDevice.DataReceivedDelegate(Data_has_been_Received);
                myUsbHidDevice.OnConnected += new UsbHidDevice.ConnectedDelegate(connected);
                myUsbHidDevice.OnDisConnected += new UsbHidDevice.DisConnectedDelegate(Disconnected);
                ReplyReceived = false;
                AskSerialNumber(null, null);
                WaitResponse();
                if (!CheckMCUOk)
                {
                    return;
                }
                ReplyReceived = false;
                AskDeviceName(null, null);
                WaitResponse();
                ReplyReceived = false;
                AskDeviceVersion(null, null);
                WaitResponse();
                ReplyReceived = false;
                AskAppState(null, null);
                WaitResponse();
                lab_connection.Text = "Connected";
            }
            else
            {
                MessageBox.Show(Options.connectFailMessage, Options.indQCApp22, MessageBoxButtons.OK);
                Application.Exit();
            }
            this.Text = this.Text + Options.titleVersionSeparator + Application.ProductVersion;
        }

        /// <summary>
        /// Loops the progress value in steps of 2 while the device prepares: at 98 it goes to 100,
        /// and on the next tick the value above 98 wraps to 0 and then 2. If setting the value
        /// throws, it is pinned at 100.
        /// </summary>
        private void timeCounter1_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (ProgressStatus.Value > 98)
                {
                    ProgressStatus.Value = 0;
                }
                ProgressStatus.Value = ProgressStatus.Value + 2;
            }
            catch (Exception)
            {
                ProgressStatus.Value = 100;
            }
        }
        #endregion

        #region member release
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(hid_form));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.SourceLabel = new System.Windows.Forms.Label();
            this.text_version = new System.Windows.Forms.TextBox();
            this.text_source = new System.Windows.Forms.TextBox();
            this.startButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.reflectionLabel1 = new DevComponents.DotNetBar.Controls.ReflectionLabel();
            this.ProductTypeLabel = new System.Windows.Forms.Label();
            this.lab_connection = new System.Windows.Forms.TextBox();
            this.BootLoaderLabel = new System.Windows.Forms.Label();
            this.IspProgresLabel = new System.Windows.Forms.Label();
            this.labelX14 = new System.Windows.Forms.Label();
            this.labelX13 = new System.Windows.Forms.Label();
            this.SerialNumberLabel = new System.Windows.Forms.Label();
            this.text_appstate = new System.Windows.Forms.TextBox();
            this.HWver = new System.Windows.Forms.Label();
            this.lab_hwver = new System.Windows.Forms.TextBox();
            this.lab_bootv = new System.Windows.Forms.TextBox();
            this.lab_drivername = new System.Windows.Forms.TextBox();
            this.lab_DriverV = new System.Windows.Forms.TextBox();
            this.ProgressStatus = new DevComponents.DotNetBar.Controls.CircularProgress();
            this.OpenFileclick = new System.Windows.Forms.OpenFileDialog();
            this.timeCounter1 = new System.Windows.Forms.Timer(this.components);
            this.reflectionLabel2 = new DevComponents.DotNetBar.Controls.ReflectionLabel();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.VersionLabel);
            this.groupBox1.Controls.Add(this.SourceLabel);
            this.groupBox1.Controls.Add(this.text_version);
            this.groupBox1.Controls.Add(this.text_source);
            this.groupBox1.Controls.Add(this.startButton);
            this.groupBox1.ForeColor = System.Drawing.Color.Navy;
            this.groupBox1.Location = new System.Drawing.Point(55, 226);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(370, 221);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Download";
            // 
            // VersionLabel
            // 
            this.VersionLabel.AutoSize = true;
            this.VersionLabel.Location = new System.Drawing.Point(3, 102);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(43, 12);
            this.VersionLabel.TabIndex = 3;
            this.VersionLabel.Text = "Version";
            // 
            // SourceLabel
            // 
            this.SourceLabel.AutoSize = true;
            this.SourceLabel.Location = new System.Drawing.Point(5, 59);
            this.SourceLabel.Name = "SourceLabel";
            this.SourceLabel.Size = new System.Drawing.Size(41, 12);
            this.SourceLabel.TabIndex = 2;
            this.SourceLabel.Text = "Source";
            // 
            // text_version
            // 
            this.text_version.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.text_version.ForeColor = System.Drawing.Color.Navy;
            this.text_version.Location = new System.Drawing.Point(7, 117);
            this.text_version.Name = "text_version";
            this.text_version.ReadOnly = true;
            this.text_version.Size = new System.Drawing.Size(355, 21);
            this.text_version.TabIndex = 1;
            // 
            // text_source
            // 
            this.text_source.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.text_source.ForeColor = System.Drawing.Color.Navy;
            this.text_source.Location = new System.Drawing.Point(7, 73);
            this.text_source.Name = "text_source";
            this.text_source.ReadOnly = true;
            this.text_source.Size = new System.Drawing.Size(355, 21);
            this.text_source.TabIndex = 0;
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(153, 139);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(64, 72);
            this.startButton.TabIndex = 0;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.reflectionLabel1);
            this.groupBox2.Controls.Add(this.ProductTypeLabel);
            this.groupBox2.Controls.Add(this.lab_connection);
            this.groupBox2.Controls.Add(this.BootLoaderLabel);
            this.groupBox2.Controls.Add(this.IspProgresLabel);
            this.groupBox2.Controls.Add(this.labelX14);
            this.groupBox2.Controls.Add(this.labelX13);
            this.groupBox2.Controls.Add(this.SerialNumberLabel);
            this.groupBox2.Controls.Add(this.text_appstate);
            this.groupBox2.Controls.Add(this.lab_hwver);
            this.groupBox2.Controls.Add(this.ProgressStatus);
            this.groupBox2.Controls.Add(this.HWver);
            this.groupBox2.Controls.Add(this.lab_bootv);
            this.groupBox2.Controls.Add(this.lab_drivername);
            this.groupBox2.Controls.Add(this.lab_DriverV);
            this.groupBox2.ForeColor = System.Drawing.Color.Navy;
            this.groupBox2.Location = new System.Drawing.Point(55, 31);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(370, 166);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "HCM — HidProtect Connect Module";
            // 
            // reflectionLabel1
            // 
            this.reflectionLabel1.BackColor = System.Drawing.SystemColors.Info;
            // 
            // 
            // 
            this.reflectionLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.reflectionLabel1.ForeColor = System.Drawing.Color.LightYellow;
            this.reflectionLabel1.Location = new System.Drawing.Point(250, 65);
            this.reflectionLabel1.Name = "reflectionLabel1";
            this.reflectionLabel1.Size = new System.Drawing.Size(53, 20);
            this.reflectionLabel1.TabIndex = 31;
            this.reflectionLabel1.Text = "Source:";
            this.reflectionLabel1.Visible = false;
            // 
            // ProductTypeLabel
            // 
            this.ProductTypeLabel.AutoSize = true;
            this.ProductTypeLabel.Location = new System.Drawing.Point(7, 30);
            this.ProductTypeLabel.Name = "ProductTypeLabel";
            this.ProductTypeLabel.Size = new System.Drawing.Size(77, 12);
            this.ProductTypeLabel.TabIndex = 30;
            this.ProductTypeLabel.Text = "Product Type";
            // 
            // lab_connection
            // 
            this.lab_connection.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.lab_connection.ForeColor = System.Drawing.Color.Navy;
            this.lab_connection.Location = new System.Drawing.Point(195, 24);
            this.lab_connection.Name = "lab_connection";
            this.lab_connection.ReadOnly = true;
            this.lab_connection.Size = new System.Drawing.Size(165, 21);
            this.lab_connection.TabIndex = 29;
            this.lab_connection.Text = "Disconnected";
            // 
            // BootLoaderLabel
            // 
            this.BootLoaderLabel.AutoSize = true;
            this.BootLoaderLabel.Location = new System.Drawing.Point(7, 49);
            this.BootLoaderLabel.Name = "BootLoaderLabel";
            this.BootLoaderLabel.Size = new System.Drawing.Size(83, 12);
            this.BootLoaderLabel.TabIndex = 28;
            this.BootLoaderLabel.Text = "Boot Loader(V)";
            // 
            // IspProgresLabel
            // 
            this.IspProgresLabel.AutoSize = true;
            this.IspProgresLabel.Font = new System.Drawing.Font("SimHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.IspProgresLabel.ForeColor = System.Drawing.Color.Navy;
            this.IspProgresLabel.Location = new System.Drawing.Point(125, 138);
            this.IspProgresLabel.Name = "IspProgresLabel";
            this.IspProgresLabel.Size = new System.Drawing.Size(119, 14);
            this.IspProgresLabel.TabIndex = 27;
            this.IspProgresLabel.Text = "Please select a file";
            this.IspProgresLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.IspProgresLabel.Visible = false;
            // 
            // labelX14
            // 
            this.labelX14.AutoSize = true;
            this.labelX14.Location = new System.Drawing.Point(250, 105);
            this.labelX14.Name = "labelX14";
            this.labelX14.Size = new System.Drawing.Size(41, 12);
            this.labelX14.TabIndex = 26;
            this.labelX14.Text = "Version";
            // 
            // labelX13
            // 
            this.labelX13.AutoSize = true;
            this.labelX13.Location = new System.Drawing.Point(7, 13);
            this.labelX13.Name = "labelX13";
            this.labelX13.Size = new System.Drawing.Size(83, 12);
            this.labelX13.TabIndex = 25;
            this.labelX13.Text = "Source";
            // 
            // SerialNumberLabel
            // 
            this.SerialNumberLabel.AutoSize = true;
            this.SerialNumberLabel.Location = new System.Drawing.Point(7, 83);
            this.SerialNumberLabel.Name = "SerialNumberLabel";
            this.SerialNumberLabel.Size = new System.Drawing.Size(77, 12);
            this.SerialNumberLabel.TabIndex = 24;
            this.SerialNumberLabel.Text = "Serial Number";
            // 
            // text_appstate
            // 
            this.text_appstate.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.text_appstate.Font = new System.Drawing.Font("SimHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.text_appstate.ForeColor = System.Drawing.Color.Navy;
            this.text_appstate.Location = new System.Drawing.Point(195, 78);
            this.text_appstate.Name = "text_appstate";
            this.text_appstate.ReadOnly = true;
            this.text_appstate.Size = new System.Drawing.Size(165, 21);
            this.text_appstate.TabIndex = 23;
            this.text_appstate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // HWver
            // 
            this.HWver.AutoSize = true;
            this.HWver.Location = new System.Drawing.Point(7, 65);
            this.HWver.Name = "HWver";
            this.HWver.Size = new System.Drawing.Size(53, 12);
            this.HWver.TabIndex = 22;
            this.HWver.Text = "Version(V)";
            // 
            // lab_hwver
            // 
            this.lab_hwver.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.lab_hwver.ForeColor = System.Drawing.Color.Navy;
            this.lab_hwver.Location = new System.Drawing.Point(195, 60);
            this.lab_hwver.Name = "lab_hwver";
            this.lab_hwver.ReadOnly = true;
            this.lab_hwver.Size = new System.Drawing.Size(165, 21);
            this.lab_hwver.TabIndex = 20;
            // 
            // lab_bootv
            // 
            this.lab_bootv.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.lab_bootv.Font = new System.Drawing.Font("SimHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab_bootv.ForeColor = System.Drawing.Color.Navy;
            this.lab_bootv.Location = new System.Drawing.Point(195, 42);
            this.lab_bootv.Name = "lab_bootv";
            this.lab_bootv.ReadOnly = true;
            this.lab_bootv.Size = new System.Drawing.Size(165, 21);
            this.lab_bootv.TabIndex = 21;
            // 
            // lab_drivername
            // 
            this.lab_drivername.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.lab_drivername.ForeColor = System.Drawing.Color.Navy;
            this.lab_drivername.Location = new System.Drawing.Point(195, 96);
            this.lab_drivername.Name = "lab_drivername";
            this.lab_drivername.ReadOnly = true;
            this.lab_drivername.Size = new System.Drawing.Size(165, 21);
            this.lab_drivername.TabIndex = 14;
            // 
            // lab_DriverV
            // 
            this.lab_DriverV.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.lab_DriverV.ForeColor = System.Drawing.Color.Navy;
            this.lab_DriverV.Location = new System.Drawing.Point(195, 114);
            this.lab_DriverV.Name = "lab_DriverV";
            this.lab_DriverV.ReadOnly = true;
            this.lab_DriverV.Size = new System.Drawing.Size(165, 21);
            this.lab_DriverV.TabIndex = 15;
            // 
            // ProgressStatus
            // 
            this.ProgressStatus.BackColor = System.Drawing.SystemColors.Control;
            // 
            // 
            // 
            this.ProgressStatus.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.None;
            this.ProgressStatus.BackgroundStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.None;
            this.ProgressStatus.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.None;
            this.ProgressStatus.BackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.None;
            this.ProgressStatus.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ProgressStatus.Font = new System.Drawing.Font("SimHei", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ProgressStatus.Location = new System.Drawing.Point(147, 120);
            this.ProgressStatus.Name = "ProgressStatus";
            this.ProgressStatus.ProgressBarType = DevComponents.DotNetBar.eCircularProgressType.Standard;
            this.ProgressStatus.ProgressColor = System.Drawing.Color.Navy;
            this.ProgressStatus.ProgressTextColor = System.Drawing.Color.Navy;
            this.ProgressStatus.Size = new System.Drawing.Size(76, 50);
            this.ProgressStatus.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
            this.ProgressStatus.TabIndex = 10;
            this.ProgressStatus.Visible = false;
            // 
            // OpenFileclick
            // 
            this.OpenFileclick.FileName = "openFileDialog1";
            // 
            // timeCounter1
            // 
            this.timeCounter1.Tick += new System.EventHandler(this.timeCounter1_Tick);
            // 
            // resetting
            // 
            this.reflectionLabel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.reflectionLabel2.Location = new System.Drawing.Point(105, 171);
            this.reflectionLabel2.Name = "resetting";
            this.reflectionLabel2.Size = new System.Drawing.Size(144, 30);
            this.reflectionLabel2.TabIndex = 32;
            this.reflectionLabel2.Text = "Resetting Device…  Please Wait";
            // 
            // hid_form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(485, 460);
            this.Controls.Add(this.reflectionLabel2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "hid_form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Flashing tool ";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.hid_form_FormClosed);
            this.Load += new System.EventHandler(this.hid_form_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Delegates with the handlers' signatures, used by Invoke to rerun each handler on the UI
        /// thread.
        /// </summary>
        private delegate void ConnectedCallback();
        private delegate void DataReceivedCallback(byte[] buffer);
        private delegate void DisconnectedCallback();
    }
}
