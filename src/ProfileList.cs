/*
 * Holds one profile of synthesizer settings as an object that views can bind to and that can be
 * saved and loaded: frequency limits, slider values for frequency, amplitude, phase and DAC
 * wipers, control-register objects, four channels and many port bit flags. Members marked
 * DataMember are written and read by the DataContractSerializer under the element names and Order
 * values given. Members without that attribute are not, including the detection flags, the
 * synthesizer catalogue, ControlRegisters and the two public fields. The properties backed by
 * private fields store the value and then raise PropertyChanged through OnPropertyChanged, so
 * bound views refresh. The three detection and selection setters also recompute ShowiSA240ADCTab.
 * The constructor fills every collection and default value and builds a fixed catalogue of
 * synthesizer models.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace iHHSApplication
{
    /// <summary>
    /// The contract name and namespace, not the class name, become the root element name and
    /// namespace in serialized files. Changing them stops existing files from loading, while
    /// renaming the class does not. The DataContractSerializer writes members in ascending Order
    /// and does not run the constructor or field initializers when it reads. As a result, members
    /// without DataMember hold their type defaults right after deserialization: null for
    /// Synthesizers and ControlRegisters, and false for the flags.
    /// </summary>
    [DataContract(Name = "ProfileList", Namespace = "iHHS")]
    public class ProfileList : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only through OnPropertyChanged. Auto-properties such as Min_Frequency_MHz, the
        /// sliders, FR1, FR2 and the collections send no notification when the object they hold is
        /// replaced.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private UInt32 _SynthesizerSelection;

        /// <summary>
        /// Serialized under the element name TargetSynthesizer. The setter raises PropertyChanged
        /// on every assignment, even when the value is unchanged. No setter in this class compares
        /// the old and new values before notifying.
        /// </summary>
        [DataMember(Name = "TargetSynthesizer", Order = 1)]
        public UInt32 SynthesizerSelection
        {
            get { return _SynthesizerSelection; }
            set
            {
                _SynthesizerSelection = value;
                OnPropertyChanged("SynthesizerSelection");
            }
        }

        /// <summary>
        /// Set to 10 and 200 by the constructor, the same range the two frequency sliders use. No
        /// code in this class ties these numbers to the sliders after construction.
        /// </summary>
        [DataMember(Name = "MinFrequencyMHz", Order = 2)]
        public Single Min_Frequency_MHz { get; set; }

        [DataMember(Name = "MaxFrequencyMHz", Order = 3)]
        public Single Max_Frequency_MHz { get; set; }

        /// <summary>
        /// Serialized as MinFrequency and MaxFrequency, so the element names in a file differ from
        /// the property names. Renaming the properties keeps the format, but changing these Name
        /// values does not.
        /// </summary>
        [DataMember(Name = "MinFrequency", Order = 4)]
        public SliderData minfrequencyslider { get; set; }

        [DataMember(Name = "MaxFrequency", Order = 5)]
        public SliderData maxfrequencyslider { get; set; }

        /// <summary>
        /// FR1 and FR2 are created and given their Default words in the constructor. Replacing
        /// either object raises no PropertyChanged.
        /// </summary>
        [DataMember(Name = "FR1Register", Order = 6)]
        public FR1_Control_Register FR1 { get; set; }

        [DataMember(Name = "FR2Register", Order = 7)]
        public FR2_Control_Register FR2 { get; set; }

        private bool _myUsbDeviceDetected;
        /// <summary>
        /// Has no DataMember, so USB detection is runtime state only and is never stored in a
        /// profile file.
        /// </summary>
        public bool myUsbDeviceDetected
        {
            get { return _myUsbDeviceDetected; }
            set
            {
                _myUsbDeviceDetected = value;
                OnPropertyChanged("myUsbDeviceDetected");
            }
        }

        private bool _iSA240DeviceSelected = false;
        /// <summary>
        /// Event order example: with iSADeviceDetected already true, assigning true here raises
        /// iSA240DeviceSelected first. It then sets the tab flag to true, which raises
        /// ShowiSA240ADCTab.
        /// </summary>
        public bool iSA240DeviceSelected
        {
            // OnPropertyChanged fires before ShowiSA240ADCTab is recomputed, so handlers of this
            // change still see the old tab value.
            set
            {
                // The field is written before the event, so a handler that reads
                // iSA240DeviceSelected gets the new value.
                _iSA240DeviceSelected = value;
                OnPropertyChanged("iSA240DeviceSelected");
                ShowiSA240ADCTab = ((_iSADeviceDetected) & (_iSA240DeviceSelected));
            }
            get
            {
                return _iSA240DeviceSelected;
            }
        }

        private bool _iSADeviceDetected = false;
        public bool iSADeviceDetected
        {
            set
            {
                // Stored before notifying, so a handler reading iSADeviceDetected sees the new
                // detection state.
                _iSADeviceDetected = value;
                OnPropertyChanged("iSADeviceDetected");
                // Recomputed on every assignment, including the initial false.
                ShowiSA240ADCTab = ((_iSADeviceDetected) & (_iSA240DeviceSelected));
            }
            get
            {
                return _iSADeviceDetected;
            }
        }

        private bool _iHHSDeviceDetected = false;
        public bool iHHSDeviceDetected
        {
            set
            {
                // The stored iHHS value does not enter the tab expression below. Assigning it
                // re-raises ShowiSA240ADCTab with a result taken only from the other two flags.
                _iHHSDeviceDetected = value;
                OnPropertyChanged("iHHSDeviceDetected");
                // All three setters use the same rule: both iSA detection and iSA240 selection
                // must be true. The non-short-circuit & gives the same result as && here.
                ShowiSA240ADCTab = ((_iSADeviceDetected) & (_iSA240DeviceSelected));
            }
            get
            {
                return _iHHSDeviceDetected;
            }
        }

        private bool _ShowiSA240ADCTab = false;
        /// <summary>
        /// The setter is public, but a value assigned here lasts only until the next assignment to
        /// iSA240DeviceSelected, iSADeviceDetected or iHHSDeviceDetected. Each of those overwrites
        /// it with the AND of the two iSA flags. It raises its own change event even when the
        /// recomputed value equals the old one.
        /// </summary>
        public bool ShowiSA240ADCTab
        {
            set
            {
                _ShowiSA240ADCTab = value;
                OnPropertyChanged("ShowiSA240ADCTab");
            }
            get
            {
                return _ShowiSA240ADCTab;
            }
        }

        private bool _validBank0ImageFile = false;
        /// <summary>
        /// The bank 0 and bank 1 image-file validity flags are not serialized and start false. A
        /// bound view learns of changes only through PropertyChanged.
        /// </summary>
        public bool validBank0ImageFile
        {
            get { return _validBank0ImageFile; }
            set
            {
                _validBank0ImageFile = value;
                OnPropertyChanged("validBank0ImageFile");
            }
        }

        private bool _validBank1ImageFile = false;
        public bool validBank1ImageFile
        {
            get { return _validBank1ImageFile; }
            set
            {
                _validBank1ImageFile = value;
                OnPropertyChanged("validBank1ImageFile");
            }
        }

        /// <summary>
        /// Rebuilt by the constructor for each new instance and has no DataMember, so a profile
        /// file never carries the catalogue.
        /// </summary>
        public ObservableCollection<Synthesizer> Synthesizers { get; set; }

        /// <summary>
        /// Channels and DDSChannels are filled in parallel by the constructor, four entries each
        /// with IDs 0 to 3, so index i in either collection describes the same channel number.
        /// ObservableCollection notifies on Add and Remove, not on changes inside an item.
        /// </summary>
        [DataMember(Name = "Channels", Order = 9)]
        public ObservableCollection<Channel> Channels { get; set; }

        [DataMember(Name = "DDSChannels", Order = 10)]
        public ObservableCollection<DDSChannel> DDSChannels { get; set; }

        /// <summary>
        /// The four wiper sliders use Orders 11 to 14 and span 0 to 255.
        /// </summary>
        [DataMember(Name = "DACWiper0", Order = 11)]
        public SliderData DACWiper0slider { get; set; }

        [DataMember(Name = "DACWiper1", Order = 12)]
        public SliderData DACWiper1slider { get; set; }

        [DataMember(Name = "DACWiper2", Order = 13)]
        public SliderData DACWiper2slider { get; set; }

        [DataMember(Name = "DACWiper3", Order = 14)]
        public SliderData DACWiper3slider { get; set; }

        /// <summary>
        /// Orders 100 to 104 put these five sliders after every member with a lower Order. That
        /// includes the PortD and PortE flags at 15 to 23 declared further down, because the
        /// serializer sorts by Order, not by position in the source.
        /// </summary>
        [DataMember(Name = "MCUDAC0Wiper", Order = 100)]
        public SliderData MCUDAC0Slider { get; set; }

        [DataMember(Name = "iHHSDACWiper0", Order = 101)]
        public SliderData iHHSDACWiper0slider { get; set; }

        [DataMember(Name = "iHHSDACWiper1", Order = 102)]
        public SliderData iHHSDACWiper1slider { get; set; }

        [DataMember(Name = "iHHSDACWiper2", Order = 103)]
        public SliderData iHHSDACWiper2slider { get; set; }

        [DataMember(Name = "iHHSDACWiper3", Order = 104)]
        public SliderData iHHSDACWiper3slider { get; set; }

        /// <summary>
        /// Each port flag follows one pattern: a backing field, a DataMember with only an Order,
        /// and a setter that stores then notifies. These DataMembers give no Name, so the element
        /// names are the property names, and renaming one of these properties changes the file
        /// format.
        /// </summary>
        private bool _PortD_IO1;
        [DataMember(Order = 15)]
        public bool PortD_IO1
        {
            get
            {
                return _PortD_IO1;
            }
            set
            {
                _PortD_IO1 = value;
                OnPropertyChanged("PortD_IO1");
            }
        }

        private bool _PortD_IO2;
        [DataMember(Order = 16)]
        public bool PortD_IO2
        {
            get
            {
                return _PortD_IO2;
            }
            set
            {
                _PortD_IO2 = value;
                OnPropertyChanged("PortD_IO2");
            }
        }

        private bool _PortD_IO3;
        [DataMember(Order = 17)]
        public bool PortD_IO3
        {
            get
            {
                return _PortD_IO3;
            }
            set
            {
                _PortD_IO3 = value;
                OnPropertyChanged("PortD_IO3");
            }
        }

        private bool _PortD_IO4;
        [DataMember(Order = 18)]
        public bool PortD_IO4
        {

            get
            {
                return _PortD_IO4;
            }
            set
            {
                _PortD_IO4 = value;
                OnPropertyChanged("PortD_IO4");
            }
        }

        /// <summary>
        /// Order 119 writes Profile_Enable after the PortC flags (111 to 115) and before the PortG
        /// flags (120 to 127). It is still declared between the PortD and PortE flags.
        /// </summary>
        private bool _Profile_Enable;
        [DataMember(Order = 119)]
        public bool Profile_Enable
        {
            get
            {
                return _Profile_Enable;
            }
            set
            {
                _Profile_Enable = value;
                OnPropertyChanged("Profile_Enable");
            }
        }

        /// <summary>
        /// The PortE flags occupy Orders 19 to 23, directly after PortD at 15 to 18.
        /// </summary>
        private bool _PortE_PSel;
        [DataMember(Order = 19)]
        public bool PortE_PSel
        {
            get
            {
                return _PortE_PSel;
            }
            set
            {
                _PortE_PSel = value;
                OnPropertyChanged("PortE_PSel");
            }
        }

        private bool _PortE_P0;
        [DataMember(Order = 20)]
        public bool PortE_P0
        {
            get
            {
                return _PortE_P0;
            }
            set
            {
                _PortE_P0 = value;
                OnPropertyChanged("PortE_P0");
            }
        }

        private bool _PortE_P1;
        [DataMember(Order = 21)]
        public bool PortE_P1
        {
            get
            {
                return _PortE_P1;
            }
            set
            {
                _PortE_P1 = value;
                OnPropertyChanged("PortE_P1");
            }
        }

        private bool _PortE_P2;
        [DataMember(Order = 22)]
        public bool PortE_P2
        {
            get
            {
                return _PortE_P2;
            }
            set
            {
                _PortE_P2 = value;
                OnPropertyChanged("PortE_P2");
            }
        }

        private bool _PortE_P3;
        [DataMember(Order = 23)]
        public bool PortE_P3
        {
            get
            {
                return _PortE_P3;
            }
            set
            {
                _PortE_P3 = value;
                OnPropertyChanged("PortE_P3");
            }
        }

        /// <summary>
        /// LinkMasterChannel and SelectedSynthesizer are public fields. They raise no
        /// PropertyChanged and, without DataMember, are neither written nor read by the serializer.
        /// They start at 0 and at the default value of the enum type.
        /// </summary>
        public int LinkMasterChannel;

        public Synthesizer.Synthesizers SelectedSynthesizer;

        /// <summary>
        /// ReferenceOutputEnabled, FrequencyDoublerEnabled and LinkChannelsEnabled use Orders 30,
        /// 40 and 50 and start false. They are stored as given, with no check here against the
        /// chosen model's HasFrequencyDoubler or channel functions.
        /// </summary>
        private bool _ReferenceOutputEnabled = false;
        [DataMember(Order = 30)]
        public bool ReferenceOutputEnabled
        {
            get { return _ReferenceOutputEnabled; }
            set
            {
                _ReferenceOutputEnabled = value;
                OnPropertyChanged("ReferenceOutputEnabled");
            }
        }

        private bool _FrequencyDoublerEnabled = false;
        [DataMember(Order = 40)]
        public bool FrequencyDoublerEnabled
        {
            get { return _FrequencyDoublerEnabled; }
            set
            {
                _FrequencyDoublerEnabled = value;
                OnPropertyChanged("FrequencyDoublerEnabled");
            }
        }

        private bool _LinkChannelsEnabled = false;
        [DataMember(Order = 50)]
        public bool LinkChannelsEnabled
        {
            get { return _LinkChannelsEnabled; }
            set
            {
                _LinkChannelsEnabled = value;
                OnPropertyChanged("LinkChannelsEnabled");
            }
        }

        /// <summary>
        /// The PortC flags use Orders 111 to 115 in declaration order.
        /// </summary>
        private bool _PortC_HRP1;
        [DataMember(Order = 111)]
        public bool PortC_HRP1
        {
            get
            {
                return _PortC_HRP1;
            }
            set
            {
                _PortC_HRP1 = value;
                OnPropertyChanged("PortC_HRP1");
            }
        }

        private bool _PortC_HRP2;
        [DataMember(Order = 112)]
        public bool PortC_HRP2
        {
            get
            {
                return _PortC_HRP2;
            }
            set
            {
                _PortC_HRP2 = value;
                OnPropertyChanged("PortC_HRP2");
            }
        }

        private bool _PortC_HRP3;
        [DataMember(Order = 113)]
        public bool PortC_HRP3
        {
            get
            {
                return _PortC_HRP3;
            }
            set
            {
                _PortC_HRP3 = value;
                OnPropertyChanged("PortC_HRP3");
            }
        }

        private bool _PortC_HRP4;
        [DataMember(Order = 114)]
        public bool PortC_HRP4
        {
            get
            {
                return _PortC_HRP4;
            }
            set
            {
                _PortC_HRP4 = value;
                OnPropertyChanged("PortC_HRP4");
            }
        }

        private bool _PortC_INT_TRI;
        [DataMember(Order = 115)]
        public bool PortC_INT_TRI
        {
            get
            {
                return _PortC_INT_TRI;
            }
            set
            {
                _PortC_INT_TRI = value;
                OnPropertyChanged("PortC_INT_TRI");
            }
        }

        /// <summary>
        /// PortG DIO0 to DIO7 use Orders 120 to 127, one per flag in index order.
        /// </summary>
        private bool _PortG_DIO0;
        [DataMember(Order = 120)]
        public bool PortG_DIO0
        {
            get
            {
                return _PortG_DIO0;
            }
            set
            {
                _PortG_DIO0 = value;
                OnPropertyChanged("PortG_DIO0");
            }
        }

        private bool _PortG_DIO1;
        [DataMember(Order = 121)]
        public bool PortG_DIO1
        {
            get
            {
                return _PortG_DIO1;
            }
            set
            {
                _PortG_DIO1 = value;
                OnPropertyChanged("PortG_DIO1");
            }
        }

        private bool _PortG_DIO2;
        [DataMember(Order = 122)]
        public bool PortG_DIO2
        {
            get
            {
                return _PortG_DIO2;
            }
            set
            {
                _PortG_DIO2 = value;
                OnPropertyChanged("PortG_DIO2");
            }
        }

        private bool _PortG_DIO3;
        [DataMember(Order = 123)]
        public bool PortG_DIO3
        {
            get
            {
                return _PortG_DIO3;
            }
            set
            {
                _PortG_DIO3 = value;
                OnPropertyChanged("PortG_DIO3");
            }
        }

        private bool _PortG_DIO4;
        [DataMember(Order = 124)]
        public bool PortG_DIO4
        {
            get
            {
                return _PortG_DIO4;
            }
            set
            {
                _PortG_DIO4 = value;
                OnPropertyChanged("PortG_DIO4");
            }
        }

        private bool _PortG_DIO5;
        [DataMember(Order = 125)]
        public bool PortG_DIO5
        {
            get
            {
                return _PortG_DIO5;
            }
            set
            {
                _PortG_DIO5 = value;
                OnPropertyChanged("PortG_DIO5");
            }
        }

        private bool _PortG_DIO6;
        [DataMember(Order = 126)]
        public bool PortG_DIO6
        {
            get
            {
                return _PortG_DIO6;
            }
            set
            {
                _PortG_DIO6 = value;
                OnPropertyChanged("PortG_DIO6");
            }
        }

        private bool _PortG_DIO7;
        [DataMember(Order = 127)]
        public bool PortG_DIO7
        {
            get
            {
                return _PortG_DIO7;
            }
            set
            {
                _PortG_DIO7 = value;
                OnPropertyChanged("PortG_DIO7");
            }
        }

        /// <summary>
        /// The PortF flags use Orders 130 to 137, the highest in the class, so they are written
        /// last.
        /// </summary>
        private bool _PortF_G_BIAS;
        [DataMember(Order = 130)]
        public bool PortF_G_BIAS
        {
            get
            {
                return _PortF_G_BIAS;
            }
            set
            {
                _PortF_G_BIAS = value;
                OnPropertyChanged("PortF_G_BIAS");
            }
        }

        private bool _PortF_EXT_EN;
        [DataMember(Order = 131)]
        public bool PortF_EXT_EN
        {
            get
            {
                return _PortF_EXT_EN;
            }
            set
            {
                _PortF_EXT_EN = value;
                OnPropertyChanged("PortF_EXT_EN");
            }
        }

        private bool _PortF_MdMX0;
        [DataMember(Order = 132)]
        public bool PortF_MdMX0
        {
            get
            {
                return _PortF_MdMX0;
            }
            set
            {
                _PortF_MdMX0 = value;
                OnPropertyChanged("PortF_MdMX0");
            }
        }

        private bool _PortF_MdMX1;
        [DataMember(Order = 133)]
        public bool PortF_MdMX1
        {
            get
            {
                return _PortF_MdMX1;
            }
            set
            {
                _PortF_MdMX1 = value;
                OnPropertyChanged("PortF_MdMX1");
            }
        }

        private bool _PortF_ACR4;
        [DataMember(Order = 134)]
        public bool PortF_ACR4
        {
            get
            {
                return _PortF_ACR4;
            }
            set
            {
                _PortF_ACR4 = value;
                OnPropertyChanged("PortF_ACR4");
            }
        }

        private bool _PortF_ACR5;
        [DataMember(Order = 135)]
        public bool PortF_ACR5
        {
            get
            {
                return _PortF_ACR5;
            }
            set
            {
                _PortF_ACR5 = value;
                OnPropertyChanged("PortF_ACR5");
            }
        }

        private bool _PortF_ACR6;
        [DataMember(Order = 136)]
        public bool PortF_ACR6
        {
            get
            {
                return _PortF_ACR6;
            }
            set
            {
                _PortF_ACR6 = value;
                OnPropertyChanged("PortF_ACR6");
            }
        }

        private bool _PortF_ACR7;
        [DataMember(Order = 137)]
        public bool PortF_ACR7
        {
            get
            {
                return _PortF_ACR7;
            }
            set
            {
                _PortF_ACR7 = value;
                OnPropertyChanged("PortF_ACR7");
            }
        }

        /// <summary>
        /// Created once by the constructor. Like Synthesizers, it is not stored in a profile file.
        /// </summary>
        public DDS_Control_Registers ControlRegisters { get; set; }

        //Constructor ------------------------------------------------------------
        public ProfileList()
        {
            // These defaults match the Min and Max of the two frequency sliders below, which start
            // at the two ends of the range: Val 10 and Val 200.
            Min_Frequency_MHz = 10;
            Max_Frequency_MHz = 200;

            //create sliders for min and max frequencies
            minfrequencyslider = new SliderData { SliderID = 1, Name = "MinFrequency", Min = 10, Max = 200, Val = 10, Enabled = true };
            maxfrequencyslider = new SliderData { SliderID = 2, Name = "MaxFrequency", Min = 10, Max = 200, Val = 200, Enabled = true };

            //create sliders for 4 PGA gain values
            DACWiper0slider = new SliderData { Name = "DACwiper0", Min = 0, Max = 255, Val = 0, Enabled = true };
            DACWiper1slider = new SliderData { Name = "DACwiper1", Min = 0, Max = 255, Val = 0, Enabled = true };
            DACWiper2slider = new SliderData { Name = "DACwiper2", Min = 0, Max = 255, Val = 0, Enabled = true };
            DACWiper3slider = new SliderData { Name = "DACwiper3", Min = 0, Max = 255, Val = 0, Enabled = true };

            // MCUDAC0 spans 0 to 4095, which is 4096 positions, against 0 to 255 for the wiper
            // sliders.
            MCUDAC0Slider = new SliderData { Name = "MCUDAC0wiper", Min = 0, Max = 4095, Val = 0, Enabled = true };
            iHHSDACWiper0slider = new SliderData { Name = "iHHSDACwiper0", Min = 0, Max = 255, Val = 0, Enabled = true };
            iHHSDACWiper1slider = new SliderData { Name = "iHHSDACwiper1", Min = 0, Max = 255, Val = 0, Enabled = true };
            iHHSDACWiper2slider = new SliderData { Name = "iHHSDACwiper2", Min = 0, Max = 255, Val = 0, Enabled = true };
            iHHSDACWiper3slider = new SliderData { Name = "iHHSDACwiper3", Min = 0, Max = 255, Val = 0, Enabled = true };

            // Each register object gets a fixed Default word right after creation. FR1's
            // mod-level, ramp and pin-channel selections are then set to 0.
            FR1 = new FR1_Control_Register();
            FR1.Default = 0x00D00000;
            FR1.ModLevelSelection = 0;
            FR1.RampSelection = 0;
            FR1.PinChannelSelection = 0;

            FR2 = new FR2_Control_Register();
            FR2.Default = 0x00002000;

            ControlRegisters = new DDS_Control_Registers();

            // Both collections start new and empty, so the loop alone decides their contents: four
            // entries each.
            Channels = new ObservableCollection<Channel>();
            DDSChannels = new ObservableCollection<DDSChannel>();
            // For i from 0 to 3, each pass builds one Channel with 21 sliders and CFR settings,
            // plus one matching DDSChannel. Names carry a leading space, for example " Channel 2".
            for (int i = 0; i < 4; i++)
            {
                // Each channel starts with linear sweep off and one step in each sweep direction.
                Channel tmpchannel = new Channel
                {
                    ID = i,
                    Name = " Channel " + i.ToString(),
                    isLinearSweep = false,
                    isLinearSweepEnabled = false,
                    SweepUpSteps = 1,
                    SweepDownSteps = 1,
                    differenceChannelSelector = 4,
                    differenceRangeSelector = 0
                };

                // Slider IDs run 0 to 20 in the order added: FREQ 0, AMPL 1, PHASE 2, CW1 to CW15,
                // then RSRR 18, FSRR 19 and Offset 20. FREQ spans 10 to 200 MHz with a 0.001 small
                // step, and its format string shows up to six decimals.
                tmpchannel.Sliders.Add(new SliderData { SliderID = 0, Channel = i, Name = "FREQ", Units = "(MHz)", FormatString = "##0.######", Min = 10, Max = 200, Val = 10, SmallChange = 0.001, LargeChange = 0.1, TickFrequency = 10, Enabled = true });
                tmpchannel.Sliders.Add(new SliderData { SliderID = 1, Channel = i, Name = "AMPL", Units = "(%)", FormatString = "##0.00", Min = 0, Max = 100, Val = 0, SmallChange = 0.01, LargeChange = 1, Enabled = true });
                tmpchannel.Sliders.Add(new SliderData { SliderID = 2, Channel = i, Name = "PHASE", Units = "(°)", FormatString = "##0.00", Min = 0, Max = 360, Val = 0, SmallChange = 0.01, LargeChange = 1, Enabled = true });
                // SliderID = 3 + (j - 1), so j = 1 gives 3 and j = 15 gives 17. The CW sliders
                // exactly fill the IDs between PHASE and RSRR. A different loop bound would
                // collide with the fixed ID 18 or leave a gap before it.
                for (int j = 1; j <= 15; j++)
                {
                    tmpchannel.Sliders.Add(new SliderData { SliderID = 3 + (j - 1), Channel = i, Name = "CW" + j.ToString(), Min = 0, Max = 200, Val = 0, SmallChange = 0.01, LargeChange = 0.1, Enabled = true });
                }
                tmpchannel.Sliders.Add(new SliderData { SliderID = 18, Channel = i, Name = "RSRR", Units = "", FormatString = "##0", Min = 0, Max = 255, Val = 0, SmallChange = 1, LargeChange = 10, Enabled = true });
                tmpchannel.Sliders.Add(new SliderData { SliderID = 19, Channel = i, Name = "FSRR", Units = "", FormatString = "##0", Min = 0, Max = 255, Val = 0, SmallChange = 1, LargeChange = 10, Enabled = true });
                // Offset spans 0 to 0.0001 with a 0.000001 small change, giving 100 small steps
                // across the range.
                tmpchannel.Sliders.Add(new SliderData { SliderID = 20, Channel = i, Name = "Offset", Units = "(Hz)", FormatString = "##0.000000", Min = 0, Max = 0.0001, Val = 0, SmallChange = 0.000001, LargeChange = 0.00001, Enabled = true });

                // Each channel's CFR register object records its channel number as an unsigned
                // value and starts from a zero Default word.
                tmpchannel.CFRSettings = new CFRn_Channel_Register
                {
                    Channel = (uint)i,
                    Default = 0x00000000,
                    AFPSelection = 3, //AMP: ARC and FTW; //0 = AMP: DRG and FTW, ARC and PHR; //3 = AMP: ARC and FTW
                    DacScaleSelection = 3,
                    SweepSelection = 1,
                    SweepType = 1
                };

                // The channel is added only after its sliders and CFR settings are set, so a
                // CollectionChanged handler receives a fully built Channel.
                Channels.Add(tmpchannel);

                // The DDS channel copies the ID and name of the Channel built in the same pass and
                // gets its own register object.
                DDSChannel tmpDDSchannel = new DDSChannel { ID = i, Name = " Channel " + i.ToString() };
                tmpDDSchannel.Channel_Registers = new DDS_Channel_Registers();
                DDSChannels.Add(tmpDDSchannel); //Define channel register list
            }
            // This second pass runs after all four channels exist and sets AFPSelection to 0 on
            // each. A new profile therefore ends with 0, not the 3 given in the initializer above.
            for (int i = 0; i < 4; i++)
            {
                Channels[i].CFRSettings.AFPSelection = 0; //AMP: DRG and FTW, ARC and PHR; //0 = AMP: DRG and FTW, ARC and PHR; //3 = AMP: ARC and FTW
            }

            // The catalogue holds 23 models in a fixed order. Each has a function for channels 0
            // to 3, a doubler flag, ISA and IHHS family flags, and a frequency range. Generic uses
            // all four channels as main outputs and has both family flags false.
            Synthesizers = new ObservableCollection<Synthesizer>();
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.Generic, Name = "Generic", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = false, IsIHHS = false, MinFrequencyMHz = 10, MaxFrequencyMHz = 200, Enabled = true });
            // iSA-SF1 routes the main signal to channel 2 and a reference to channel 3, leaving
            // channels 0 and 1 unused. The SF1e variants move the reference to channel 1 and leave
            // channel 3 unused.
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA_SF1, Name = "iSA-SF1", Channel0Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel1Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 20, MaxFrequencyMHz = 200, Enabled = true });
            // Models with HasFrequencyDoubler set list higher ranges, such as 40 to 400 MHz here
            // against 20 to 200 for iSA-SF1.
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA_SF1e, Name = "iSA-SF1e", Channel0Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel1Function = Synthesizer.ChannelFunctions.ReferenceOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.UnusedOutput, HasFrequencyDoubler = true, IsISA = true, IsIHHS = false, MinFrequencyMHz = 40, MaxFrequencyMHz = 400, Enabled = true });
            // The SF2 models use channels 1 and 2 as main outputs and channels 0 and 3 as
            // references.
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA_SF2, Name = "iSA-SF2", Channel0Function = Synthesizer.ChannelFunctions.ReferenceOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 20, MaxFrequencyMHz = 200, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA_SF2e, Name = "iSA-SF2e", Channel0Function = Synthesizer.ChannelFunctions.ReferenceOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = true, IsISA = true, IsIHHS = false, MinFrequencyMHz = 40, MaxFrequencyMHz = 400, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_SF1, Name = "iSPA-SF1", Channel0Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel1Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 20, MaxFrequencyMHz = 200, Enabled = true });
            // The iSPA-SF1 a to d variants share the SF1 channel layout and differ only in ID,
            // name and frequency range, for example 30 to 60 MHz for SF1a.
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_SF1a, Name = "iSPA-SF1a", Channel0Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel1Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 30, MaxFrequencyMHz = 60, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_SF1b, Name = "iSPA-SF1b", Channel0Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel1Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 60, MaxFrequencyMHz = 100, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_SF1c, Name = "iSPA-SF1c", Channel0Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel1Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 80, MaxFrequencyMHz = 130, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_SF1d, Name = "iSPA-SF1d", Channel0Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel1Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 125, MaxFrequencyMHz = 175, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_SF1e, Name = "iSPA-SF1e", Channel0Function = Synthesizer.ChannelFunctions.UnusedOutput, Channel1Function = Synthesizer.ChannelFunctions.ReferenceOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.UnusedOutput, HasFrequencyDoubler = true, IsISA = true, IsIHHS = false, MinFrequencyMHz = 150, MaxFrequencyMHz = 300, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_SF2, Name = "iSPA-SF2", Channel0Function = Synthesizer.ChannelFunctions.ReferenceOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 20, MaxFrequencyMHz = 200, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_SF2e, Name = "iSPA-SF2e", Channel0Function = Synthesizer.ChannelFunctions.ReferenceOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.ReferenceOutput, HasFrequencyDoubler = true, IsISA = true, IsIHHS = false, MinFrequencyMHz = 40, MaxFrequencyMHz = 400, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSPA_MF4, Name = "iSPA_MF4", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 60, MaxFrequencyMHz = 160, Enabled = true });
            // iHHS_4, iHHS_4e, iHSA_4 and iHSA_4e set IsIHHS but not IsISA and use all four
            // channels as main outputs. Within each plain or e pair, the iHHS and iHSA entries
            // differ only in ID and name.
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iHHS_4, Name = "iHHS_4", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = false, IsIHHS = true, MinFrequencyMHz = 20, MaxFrequencyMHz = 200, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iHHS_4e, Name = "iHHS_4e", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = true, IsISA = false, IsIHHS = true, MinFrequencyMHz = 40, MaxFrequencyMHz = 400, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iHSA_4, Name = "iHSA_4", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = false, IsIHHS = true, MinFrequencyMHz = 20, MaxFrequencyMHz = 200, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iHSA_4e, Name = "iHSA_4e", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = true, IsISA = false, IsIHHS = true, MinFrequencyMHz = 40, MaxFrequencyMHz = 400, Enabled = true });
            // These models have Min equal to Max, a single fixed frequency such as 40.68 MHz. The
            // F suffix makes each value a float literal.
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA241_4, Name = "iSA241_4", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 40.68F, MaxFrequencyMHz = 40.68F, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA243_4, Name = "iSA243_4", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 42.7F, MaxFrequencyMHz = 42.7F, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA251_4, Name = "iSA251_4", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 50.9F, MaxFrequencyMHz = 50.9F, Enabled = true });
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA254_4, Name = "iSA254_4", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 54F, MaxFrequencyMHz = 54F, Enabled = true });
            // iSA4060_2 is the only entry whose minimum is 0 MHz; its range is 0 to 70.
            Synthesizers.Add(new Synthesizer { SynthesizerID = Synthesizer.Synthesizers.iSA4060_2, Name = "iSA4060_2", Channel0Function = Synthesizer.ChannelFunctions.MainOutput, Channel1Function = Synthesizer.ChannelFunctions.MainOutput, Channel2Function = Synthesizer.ChannelFunctions.MainOutput, Channel3Function = Synthesizer.ChannelFunctions.MainOutput, HasFrequencyDoubler = false, IsISA = true, IsIHHS = false, MinFrequencyMHz = 0, MaxFrequencyMHz = 70, Enabled = true });
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so a subscriber removed on
        /// another thread between the check and the call cannot cause a NullReferenceException. The
        /// name is a plain string, so renaming a property without updating its literal sends
        /// notifications under the old name.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
