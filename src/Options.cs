namespace GarsaVel
{
    /// <summary>
    /// The device ids, formats, file names and texts that hid_form reads.
    /// </summary>
    public static class Options
    {
        public const int USERVID = 0x0483;
        public const int USERPID = 0x5750;
        public const string hexByteFormat = "{0:X2}";
        public const string upgradeCondition = "X16";
        public const string recordFilePath = "devices.rec";
        public const string firmwareFileFilter = "Firmware files (*.bin)|*.bin|All files (*.*)|*.*";
        public const string titleVersionSeparator = " - v";

        public const string unregisteredText = "Unregistered device";
        public const string upgradeProposal = "This device is not in the device record file. Register the device, then start the tool again.";
        public const string indQCApp22 = "Flashing tool";
        public const string appStateOkText = "Application OK";
        public const string appStateFailText = "No valid application";
        public const string sameVersionMessage = "The device already runs this firmware version.";
        public const string upgradeConfirmMessage = "Write the selected firmware to the device?";
        public const string modeSwitchFailMessage = "The device did not enter upgrade mode.";
        public const string upgradingText = "Upgrading...";
        public const string upgradeFailMessage = "The upgrade failed: the device reports no valid application.";
        public const string upgradeDoneText = "Upgrade done";
        public const string upgradeSuccessMessage = "The upgrade succeeded. The tool will now close.";
        public const string connectFailMessage = "No HCM device found. Connect the device, then start the tool again.";
        public const string errorMessageHead = "Error: ";
        public const string errorFormText = "\nForm: ";
        public const string errorMethodText = "\nMethod: ";
        public const string errorCaption = "Error";
    }
}
