using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using iHHSApplication;
using Xunit;

namespace iHHSApplication.Tests
{
    // Saving and loading a profile as SaveToFileButton_Click and LoadFromFileButton_Click do.
    public class ProfileFileTests
    {
        /// <summary>
        /// Round-trips the profile through DataContractSerializer in memory, so the test checks the
        /// serialized state without touching disk.
        /// </summary>
        private static ProfileList SaveAndLoad(ProfileList profile)
        {
            MemoryStream stream = new MemoryStream();
            DataContractSerializer serializer = new DataContractSerializer(typeof(ProfileList));
            XmlWriter writer = XmlDictionaryWriter.CreateTextWriter(stream, System.Text.Encoding.UTF8);
            serializer.WriteObject(writer, profile);
            // Closing flushes the writer; reading the stream before this could see incomplete XML.
            writer.Close();

            // A fresh stream over the copied bytes starts reading at position zero, while the
            // written stream is left at its end.
            XmlReader reader = XmlDictionaryReader.CreateTextReader(new MemoryStream(stream.ToArray()), new XmlDictionaryReaderQuotas());
            // False skips checking the root element name against the contract.
            ProfileList loaded = (ProfileList)serializer.ReadObject(reader, false);
            reader.Close();
            return loaded;
        }

        [Fact]
        public void SavedProfileLoadsWhatTheUserChanged()
        {
            ProfileList profile = new ProfileList();
            profile.SynthesizerSelection = 3;
            profile.FrequencyDoublerEnabled = true;
            profile.LinkChannelsEnabled = true;
            profile.ReferenceOutputEnabled = true;
            profile.minfrequencyslider.Val = 20;
            profile.maxfrequencyslider.Val = 150;
            profile.FR1.ModLevelSelection = 2;
            profile.FR1.RampSelection = 1;
            profile.FR1.PinChannelSelection = 4;
            profile.PortE_P2 = true;
            profile.PortG_DIO5 = true;
            profile.Profile_Enable = true;
            profile.DACWiper2slider.Val = 77;
            profile.iHHSDACWiper1slider.Val = 12;
            profile.MCUDAC0Slider.Val = 4000;
            Channel channel = profile.Channels[2];
            channel.channelSelected = true;
            // These values carry many decimal digits, so a lossy double round trip would fail the
            // exact comparisons below.
            channel.Sliders[(int)Channel.SliderEnum.FrequencySlider].Val = 123.456789;
            channel.Sliders[(int)Channel.SliderEnum.CW7].Val = 55.5;
            channel.Sliders[(int)Channel.SliderEnum.OffsetFrequencySlider].Val = 0.000042;
            channel.differenceChannelSelector = (int)Channel.DifferenceChannelSelector.OffsetFromCh1;
            channel.differenceRangeSelector = (int)Channel.DifferenceRangeSelector.DiffRange1KHz;
            channel.isLinearSweep = true;
            channel.isLinearSweepEnabled = true;
            channel.SweepUpSteps = 1000;
            channel.SweepDownSteps = 7;
            channel.CFRSettings.AFPSelection = (int)Channel.AFPEnum.AFP_Frequency;
            channel.CFRSettings.DacScaleSelection = 2;
            channel.CFRSettings.SweepSelection = 1;
            channel.CFRSettings.SweepType = 1;

            ProfileList loaded = SaveAndLoad(profile);

            Assert.Equal(3u, loaded.SynthesizerSelection);
            Assert.True(loaded.FrequencyDoublerEnabled);
            Assert.True(loaded.LinkChannelsEnabled);
            Assert.True(loaded.ReferenceOutputEnabled);
            Assert.Equal(20, loaded.minfrequencyslider.Val);
            Assert.Equal(150, loaded.maxfrequencyslider.Val);
            Assert.Equal(2, loaded.FR1.ModLevelSelection);
            Assert.Equal(1, loaded.FR1.RampSelection);
            Assert.Equal(4, loaded.FR1.PinChannelSelection);
            Assert.True(loaded.PortE_P2);
            // This flag was never set and must stay false, so one port setting does not spill into
            // another.
            Assert.False(loaded.PortE_P1);
            Assert.True(loaded.PortG_DIO5);
            Assert.True(loaded.Profile_Enable);
            Assert.Equal(77, loaded.DACWiper2slider.Val);
            Assert.Equal(12, loaded.iHHSDACWiper1slider.Val);
            Assert.Equal(4000, loaded.MCUDAC0Slider.Val);
            Assert.Equal(4, loaded.Channels.Count);
            Channel back = loaded.Channels[2];
            Assert.True(back.channelSelected);
            // Only the edited channel keeps its selection after loading.
            Assert.False(loaded.Channels[1].channelSelected);
            // A loaded channel must still have all 21 sliders, or the SliderEnum indexes used
            // below would not reach their sliders.
            Assert.Equal(21, back.Sliders.Count);
            Assert.Equal(123.456789, back.Sliders[(int)Channel.SliderEnum.FrequencySlider].Val);
            Assert.Equal(55.5, back.Sliders[(int)Channel.SliderEnum.CW7].Val);
            Assert.Equal(0.000042, back.Sliders[(int)Channel.SliderEnum.OffsetFrequencySlider].Val);
            Assert.Equal((int)Channel.DifferenceChannelSelector.OffsetFromCh1, back.differenceChannelSelector);
            Assert.Equal((int)Channel.DifferenceRangeSelector.DiffRange1KHz, back.differenceRangeSelector);
            Assert.True(back.isLinearSweep);
            Assert.True(back.isLinearSweepEnabled);
            Assert.Equal(1000u, back.SweepUpSteps);
            Assert.Equal(7u, back.SweepDownSteps);
            Assert.Equal((int)Channel.AFPEnum.AFP_Frequency, back.CFRSettings.AFPSelection);
            Assert.Equal(2, back.CFRSettings.DacScaleSelection);
            Assert.Equal(1, back.CFRSettings.SweepSelection);
            Assert.Equal(1, back.CFRSettings.SweepType);
        }
    }
}
