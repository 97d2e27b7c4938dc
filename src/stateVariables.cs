namespace iHHSApplication
{
    /// <summary>
    /// Where a DDS send or read sequence stands; dispatcherTimer_Tick advances it one step a tick.
    /// </summary>
    public class stateVariables
    {
        /// <summary>
        /// A finished sequence stands at Done, and the buttons start one only from IDLE: the same
        /// state under two names.
        /// </summary>
        public enum ActionEnum
        {
            ResetFPGA,
            CtrlRegs,
            ChannelLowerRegs,
            ChannelUpperRegs,
            Done,
            IDLE = Done
        }

        public ActionEnum Action;
        public int channel;
        public int map;
        public bool storeToFlash;
    }

    /// <summary>
    /// The steps of an image bank transfer over the control and image interfaces.
    /// </summary>
    public enum usbStateEnum
    {
        stateIdle,
        stateSelectBank,
        stateDownloadHeader,
        stateDownloadImage,
        stateUploadHeader,
        stateUploadingHeader,
        stateUploadImage,
        stateUploadingImage,
        stateError,
        IDLE = stateIdle
    }
}
