using iHHSApplication;
using Xunit;

namespace iHHSApplication.Tests
{
    // The iSA240 A/D tab follows the device flags that the window sets on detection and selection.
    public class DeviceSelectionTests
    {
        [Fact]
        public void ISA240TabShowsOnlyWhileAnISADeviceIsDetectedAndISA240Selected()
        {
            ProfileList profile = new ProfileList();
            profile.iSADeviceDetected = true;
            Assert.False(profile.ShowiSA240ADCTab);

            profile.iSA240DeviceSelected = true;
            Assert.True(profile.ShowiSA240ADCTab);

            profile.iSA240DeviceSelected = false;
            Assert.False(profile.ShowiSA240ADCTab);
        }
    }
}
