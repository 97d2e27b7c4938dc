/*
 * Holds the data models for synthesizer hardware: a description of each synthesizer model,
 * per-channel settings with their sliders, and DDS register values. Every class implements
 * INotifyPropertyChanged, and most setters raise the event with the property's own name so data
 * bindings can follow changes; ID, function and some name setters store silently. DataContract and
 * DataMember attributes pick which members are written or read by a DataContract serializer, and
 * under which names; unmarked properties live only at run time. A Channel owns a collection of
 * SliderData and a CFRn_Channel_Register, and these are serialized as nested objects inside the
 * channel.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Ports;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Timers;
using System.Windows;
using System.Windows.Controls;


namespace iHHSApplication
{
    /// <summary>
    /// Only Name, Enabled and HasFrequencyDoubler are persisted, under the keys "SynthesizerName",
    /// "SynthesizerEnabled" and "SliderEnabled". ID, channel functions, frequency limits and the
    /// ISA/IHHS flags must be set again after loading.
    /// </summary>
    [DataContract(Name = "Synthesizer", Namespace = "iHHS")]
    public class Synthesizer : INotifyPropertyChanged
    {
        public enum Synthesizers
        {
            Generic,
            iSA_SF1,
            iSA_SF1e,
            iSA_SF2,
            iSA_SF2e,
            iSPA_SF1,
            iSPA_SF1a,
            iSPA_SF1b,
            iSPA_SF1c,
            iSPA_SF1d,
            iSPA_SF1e,
            iSPA_SF2,
            iSPA_SF2e,
            iSPA_MF4,
            iHHS_4,
            iHHS_4e,
            iHSA_4,
            iHSA_4e,
            iSA241_4,
            iSA243_4,
            iSA251_4,
            iSA254_4,
            iSA4060_2,
            /// <summary>
            /// The entries before this one run from 0 to 22, so this value is 23, the number of
            /// real synthesizer entries. It does not name a model.
            /// </summary>
            NumOfSynthesizers
        };

        /// <summary>
        /// UnusedOutput is 0, so each channel function on a newly built Synthesizer starts as
        /// UnusedOutput until a setter changes it.
        /// </summary>
        public enum ChannelFunctions
        {
            UnusedOutput,
            MainOutput,
            ReferenceOutput
        }

        private Synthesizers _id;
        private string _name;
        private ChannelFunctions _Channel0Function;
        private ChannelFunctions _Channel1Function;
        private ChannelFunctions _Channel2Function;
        private ChannelFunctions _Channel3Function;
        private bool _HasFrequencyDoubler;
        private float _MinFrequencyMHz;
        private float _MaxFrequencyMHz;
        private bool _Enabled;
        private bool _IsISA;
        private bool _IsIHHS;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The ID and the four channel-function setters only store the value and raise no
        /// PropertyChanged. A binding reading them will not refresh if they change after it has
        /// read them.
        /// </summary>
        public Synthesizers SynthesizerID
        {
            get { return _id; }
            set { _id = value; }
        }
        public ChannelFunctions Channel0Function
        {
            get { return _Channel0Function; }
            set { _Channel0Function = value; }
        }
        public ChannelFunctions Channel1Function
        {
            get { return _Channel1Function; }
            set { _Channel1Function = value; }
        }
        public ChannelFunctions Channel2Function
        {
            get { return _Channel2Function; }
            set { _Channel2Function = value; }
        }
        public ChannelFunctions Channel3Function
        {
            get { return _Channel3Function; }
            set { _Channel3Function = value; }
        }

        [DataMember(Name = "SynthesizerName")]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// The setter does not compare MinFrequencyMHz with MaxFrequencyMHz, so nothing here keeps
        /// Min at or below Max. Neither limit is persisted.
        /// </summary>
        public float MinFrequencyMHz
        {
            get { return _MinFrequencyMHz; }
            set
            {
                _MinFrequencyMHz = value;
                OnPropertyChanged("MinFrequencyMHz");
            }
        }
        public float MaxFrequencyMHz
        {
            get { return _MaxFrequencyMHz; }
            set
            {
                _MaxFrequencyMHz = value;
                OnPropertyChanged("MaxFrequencyMHz");
            }
        }
        [DataMember(Name = "SynthesizerEnabled")]
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                _Enabled = value;
                OnPropertyChanged("Enabled");
            }
        }
        /// <summary>
        /// This flag is stored under the key "SliderEnabled", not under its property name. Files
        /// must use that key for it to round-trip.
        /// </summary>
        [DataMember(Name = "SliderEnabled")]
        public bool HasFrequencyDoubler
        {
            get { return _HasFrequencyDoubler; }
            set
            {
                _HasFrequencyDoubler = value;
                OnPropertyChanged("HasFrequencyDoubler");
            }
        }
        /// <summary>
        /// IsISA and IsIHHS are separate flags that the class never derives from SynthesizerID.
        /// Both may be true or both false unless the code that sets them keeps them consistent.
        /// </summary>
        public bool IsISA
        {
            get { return _IsISA; }
            set
            {
                _IsISA = value;
                OnPropertyChanged("IsISA");
            }
        }

        public bool IsIHHS
        {
            get { return _IsIHHS; }
            set
            {
                _IsIHHS = value;
                OnPropertyChanged("IsIHHS");
            }
        }

        /// <summary>
        /// The handler is copied to a local first so that a subscriber removed on another thread
        /// between the null check and the call cannot leave a null delegate to invoke.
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


    /// <summary>
    /// Only Name, Val, SmallChange, TickFrequency, LargeChange and Enabled are persisted. The ID,
    /// channel, bounds, visibility, units and format string are run-time only.
    /// </summary>
    [DataContract(Name = "SliderData", Namespace = "iHHS")]
    public class SliderData : INotifyPropertyChanged
    {
        private int _id;
        private int _channel;
        private string _name;
        private double _Min;
        private double _Max;
        private double _Val;
        private double _SmallChange;
        private double _LargeChange;
        private double _TickFrequency;
        private bool _Enabled;
        private string _Units;
        private string _FormatString;
        private bool _IsVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// SliderID and Channel store silently without raising PropertyChanged, and neither is
        /// persisted.
        /// </summary>
        public int SliderID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }
        [DataMember(Name = "SliderName")]
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// None of the setters checks Val against Min and Max, or Min against Max. A value outside
        /// the range is stored as given.
        /// </summary>
        public double Min
        {
            get { return _Min; }
            set { _Min = value; OnPropertyChanged("Min"); }
        }
        public double Max
        {
            get { return _Max; }
            set { _Max = value; OnPropertyChanged("Max"); }
        }
        /// <summary>
        /// Val is saved while Min and Max are not. A deserialized slider therefore gets its Val
        /// back with both bounds still zero until other code assigns them.
        /// </summary>
        [DataMember(Name = "SliderValue")]
        public double Val
        {
            get { return _Val; }
            set { _Val = value; OnPropertyChanged("Val"); }
        }

        [DataMember(Name = "SmallChange")]
        public double SmallChange
        {
            get { return _SmallChange; }
            set { _SmallChange = value; OnPropertyChanged("SmallChange"); }
        }

        [DataMember(Name = "TickFrequency")]
        public double TickFrequency
        {
            get { return _TickFrequency; }
            set { _TickFrequency = value; OnPropertyChanged("TickFrequency"); }
        }
        [DataMember(Name = "LargeChange")]
        public double LargeChange
        {
            get { return _LargeChange; }
            set { _LargeChange = value; OnPropertyChanged("LargeChange"); }
        }

        /// <summary>
        /// The JSON key "SliderEnabled" is also used by Synthesizer for its frequency-doubler flag.
        /// The two live on different contract types, so they do not clash.
        /// </summary>
        [DataMember(Name = "SliderEnabled")]
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; OnPropertyChanged("Enabled"); }
        }

        /// <summary>
        /// IsVisible, Units and FormatString raise change notifications but are not persisted.
        /// </summary>
        public bool IsVisible
        {
            get { return _IsVisible; }
            set { _IsVisible = value; OnPropertyChanged("IsVisible"); }
        }

        public string Units
        {
            get { return _Units; }
            set { _Units = value; OnPropertyChanged("Units"); }
        }
        public string FormatString
        {
            get { return _FormatString; }
            set { _FormatString = value; OnPropertyChanged("FormatString"); }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if( handler != null )
            {
                handler( this, new PropertyChangedEventArgs( name ) );
            }
        }
    }


    /// <summary>
    /// This is the persisted per-channel state: selection, enable, difference selectors, sweep
    /// settings, CFR register settings and sliders. ID, availability, the reference and master
    /// channel numbers and the differential flag are not persisted.
    /// </summary>
    [DataContract(Name = "Channel", Namespace = "iHHS")]
    public class Channel : INotifyPropertyChanged
    {
        /// <summary>
        /// The values run from 0 to 5: four channel offsets, then DiffNotSelected at 4 and
        /// ReferenceFrequency at 5.
        /// </summary>
        public enum DifferenceChannelSelector
        {
            OffsetFromCh0,
            OffsetFromCh1,
            OffsetFromCh2,
            OffsetFromCh3,
            DiffNotSelected,
            ReferenceFrequency
        }

        /// <summary>
        /// NoRange is 0 and the ranges follow from 1 to 6, so a zero selector means no range.
        /// </summary>
        public enum DifferenceRangeSelector
        {
            NoRange,
            DiffRange10Hz,
            DiffRange100Hz,
            DiffRange1KHz,
            DiffRange10KHz,
            DiffRange100KHz,
            DiffRange1MHz
        }

        /// <summary>
        /// The values are set explicitly from 0 to 3, so an int holding them keeps the same meaning
        /// even if entries are reordered.
        /// </summary>
        public enum AFPEnum
        {
            AFP_None = 0,
            AFP_Amplitude = 1,
            AFP_Frequency = 2,
            AFP_Phase = 3
        }

        private int _id;
        private string _name;
        private bool _channelAvailable;
        private bool _channelSelected;
        private bool _channelEnable;
        private int _associatedReferenceChannel;
        private bool _isLinearSweep;
        private bool _isLinearSweepEnabled;
        private UInt32 _sweepUpSteps;
        private UInt32 _sweepDownSteps;
        
        private bool _differentialFrequencyEnable;
        private int _masterFrequencyChannel;
        /// <summary>
        /// Both selectors are stored as plain ints, so the type system does not tie them to the
        /// enums above. If this one is read as DifferenceChannelSelector, its default 0 is
        /// OffsetFromCh0 rather than DiffNotSelected.
        /// </summary>
        private int _differenceChannelSelector;
        private int _differenceRangeSelector;

        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// ID and Name store without raising PropertyChanged, so a later rename is not seen by
        /// existing bindings.
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [DataMember(Name = "ChannelName")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [DataMember(Name = "channelSelected")]
        public bool channelSelected
        {
            get { return _channelSelected; }
            set
            {
                _channelSelected = value;
                OnPropertyChanged("channelSelected");
            }
        }
        [DataMember(Name = "ChannelEnable")]
        public bool channelEnable
        {
            get { return _channelEnable; }
            set
            {
                _channelEnable = value;
                OnPropertyChanged("channelEnable");
            }
        }
        /// <summary>
        /// channelAvailable raises notifications like the persisted flags around it but is not a
        /// DataMember, so it starts false on a deserialized channel.
        /// </summary>
        public bool channelAvailable
        {
            get { return _channelAvailable; }
            set
            {
                _channelAvailable = value;
                OnPropertyChanged("channelAvailable");
            }
        }
        /// <summary>
        /// Any int is accepted here, including values outside 0 to 5; it is saved under
        /// "DifferenceChannelSelector".
        /// </summary>
        [DataMember(Name = "DifferenceChannelSelector")]
        public int differenceChannelSelector
        {
            get { return _differenceChannelSelector; }
            set
            {
                _differenceChannelSelector = value;
                OnPropertyChanged("differenceChannelSelector");
            }
        }
        [DataMember(Name = "DifferenceRangeSelector")]
        public int differenceRangeSelector
        {
            get { return _differenceRangeSelector; }
            set
            {
                _differenceRangeSelector = value;
                OnPropertyChanged("differenceRangeSelector");
            }
        }

        /// <summary>
        /// associatedReferenceChannel, differentialFrequencyEnable and masterFrequencyChannel
        /// notify on change but are not persisted. After loading they are 0 or false until set.
        /// </summary>
        public int associatedReferenceChannel
        {
            get { return _associatedReferenceChannel; }
            set
            {
                _associatedReferenceChannel = value;
                OnPropertyChanged("associatedReferenceChannel");
            }
        }
        public bool differentialFrequencyEnable
        {
            get { return _differentialFrequencyEnable; }
            set
            {
                _differentialFrequencyEnable = value;
                OnPropertyChanged("differentialFrequencyEnable");
            }
        }

        public int masterFrequencyChannel
        {
            get { return _masterFrequencyChannel; }
            set
            {
                _masterFrequencyChannel = value;
                OnPropertyChanged("masterFrequencyChannel");
            }
        }
        
        [DataMember(Name = "isLinearSweep")]
        public bool isLinearSweep
        {
            get { return _isLinearSweep; }
            set
            {
                _isLinearSweep = value;
                OnPropertyChanged("isLinearSweep");
            }
        }
        [DataMember(Name = "isLinearSweepEnabled")]
        public bool isLinearSweepEnabled
        {
            get { return _isLinearSweepEnabled; }
            set
            {
                _isLinearSweepEnabled = value;
                OnPropertyChanged("isLinearSweepEnabled");
            }
        }
        /// <summary>
        /// The step counts are unsigned 32-bit values from 0 to 4294967295. Negative numbers cannot
        /// be stored, and a JSON value outside that range fails to deserialize.
        /// </summary>
        [DataMember(Name = "SweepUpSteps")]
        public UInt32 SweepUpSteps
        {
            get { return _sweepUpSteps; }
            set
            {
                _sweepUpSteps = value;
                OnPropertyChanged("SweepUpSteps");
            }
        }
        [DataMember(Name = "SweepDownSteps")]
        public UInt32 SweepDownSteps
        {
            get { return _sweepDownSteps; }
            set
            {
                _sweepDownSteps = value;
                OnPropertyChanged("SweepDownSteps");
            }
        }

        /// <summary>
        /// This auto-property has no initializer and raises no notification. It is null on a new
        /// Channel and after loading data that lacks "CFRRegisterSettings".
        /// </summary>
        [DataMember(Name = "CFRRegisterSettings")]
        public CFRn_Channel_Register CFRSettings { get; set; }
        /// <summary>
        /// Replacing the whole collection raises no PropertyChanged, so bindings to the old
        /// collection keep it. Adding or removing items raises the collection's own
        /// CollectionChanged instead.
        /// </summary>
        [DataMember(Name = "ChannelSliders")]
        public ObservableCollection<SliderData> Sliders
        {
            get { return _sliders; }
            set
            { 
                _sliders = value;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// The initializer runs when a Channel is built with new. DataContract deserialization
        /// skips constructors and field initializers, so a loaded channel without "ChannelSliders"
        /// has a null Sliders.
        /// </summary>
        private ObservableCollection<SliderData> _sliders = new ObservableCollection<SliderData>();

        /// <summary>
        /// The named sliders take the values 0 to 20, so NumberOfSliders is 21.
        /// </summary>
        public enum SliderEnum
        {
            FrequencySlider = 0,
            AmplitudeSlider = 1,
            PhaseSlider = 2,
            CW1 = 3,
            CW2 = 4,
            CW3 = 5,
            CW4 = 6,
            CW5 = 7,
            CW6 = 8,
            CW7 = 9,
            CW8 = 10,
            CW9 = 11,
            CW10 = 12,
            CW11 = 13,
            CW12 = 14,
            CW13 = 15,
            CW14 = 16,
            CW15 = 17,
            RSRR = 18,
            FSRR = 19,
            OffsetFrequencySlider = 20,
            NumberOfSliders
        };
    }

    /// <summary>
    /// The contract name is the plural "DDSChannels", while the members use the singular key
    /// "ChannelName" and the key "ChannelRegisters".
    /// </summary>
    [DataContract(Name = "DDSChannels", Namespace = "iHHS")]
    public class DDSChannel : INotifyPropertyChanged
    {

        private int _id;
        private string _name;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ID is not persisted, and neither ID nor Name raises PropertyChanged on change.
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [DataMember(Name = "ChannelName")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }        

        /// <summary>
        /// This auto-property starts as null and is filled only by assignment or by deserializing
        /// "ChannelRegisters".
        /// </summary>
        [DataMember(Name = "ChannelRegisters")]
        public DDS_Channel_Registers Channel_Registers { get; set; }            

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// This class carries no DataContract attribute. If a DataContract serializer handles it, all
    /// its public read-write properties are written under their own names, CSR_Reg, FR1_Reg and
    /// FR2_Reg.
    /// </summary>
    public class DDS_Control_Registers : INotifyPropertyChanged
    {
        private UInt32 _CSR_Reg;
        private UInt32 _FR1_Reg;
        private UInt32 _FR2_Reg;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each register is a full unsigned 32-bit word; the setters store it unchanged and raise a
        /// notification with the property's name.
        /// </summary>
        public UInt32 CSR_Reg
        {
            get { return _CSR_Reg; }
            set
            {
                _CSR_Reg = value;
                OnPropertyChanged("CSR_Reg");
            }
        }

        public UInt32 FR1_Reg
        {
            get { return _FR1_Reg; }
            set
            {
                _FR1_Reg = value;
                OnPropertyChanged("FR1_Reg");
            }
        }

        public UInt32 FR2_Reg
        {
            get { return _FR2_Reg; }
            set
            {
                _FR2_Reg = value;
                OnPropertyChanged("FR2_Reg");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// Default has Order 0 while the other members have no Order. DataContract serialization writes
    /// unordered members first, alphabetically, so the order is ModLevel, PPC, "RU/RD" and then
    /// Default.
    /// </summary>
    [DataContract(Name = "FR1_Control_Register", Namespace = "iHHS")]
    public class FR1_Control_Register : INotifyPropertyChanged
    {
        private UInt32 _Default;
        private int _ModLevelSelection;
        private int _RampSelection;
        private int _PinChannelSelection;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Default is the whole 32-bit register word, and the three int selections sit beside it as
        /// separate members; this class does not combine them.
        /// </summary>
        [DataMember(Name = "Default", Order = 0)]
        public UInt32 Default
        {
            get { return _Default; }
            set
            {
                _Default = value;
                OnPropertyChanged("Default");
            }
        }

        [DataMember(Name = "ModLevel")]
        public int ModLevelSelection
        {
            get { return _ModLevelSelection; }
            set
            {
                _ModLevelSelection = value;
                OnPropertyChanged("ModLevelSelection");
            }
        }

        /// <summary>
        /// The key "RU/RD" contains a slash, so any file read into this type must spell it exactly
        /// that way.
        /// </summary>
        [DataMember(Name = "RU/RD")]
        public int RampSelection
        {
            get { return _RampSelection; }
            set
            {
                _RampSelection = value;
                OnPropertyChanged("RampSelection");
            }
        }

        [DataMember(Name = "PPC")]
        public int PinChannelSelection
        {
            get { return _PinChannelSelection; }
            set
            {
                _PinChannelSelection = value;
                OnPropertyChanged("PinChannelSelection");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// Only the 32-bit Default word is held and persisted for this register.
    /// </summary>
    [DataContract(Name = "FR2_Control_Register", Namespace = "iHHS")]
    public class FR2_Control_Register : INotifyPropertyChanged
    {
        private UInt32 _Default;
        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = "Default")]
        public UInt32 Default
        {
            get { return _Default; }
            set
            {
                _Default = value;
                OnPropertyChanged("Default");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// Every member has an explicit Order from 0 to 5. The serialized order is therefore Channel,
    /// Default, AFP, DacScale, SweepSelection and SweepType, whatever the alphabetical order.
    /// </summary>
    [DataContract(Name = "CFRn_Channel_Register", Namespace = "iHHS")]
    public class CFRn_Channel_Register : INotifyPropertyChanged
    {
        private UInt32 _Default;

        private int _AFPSelection;
        private int _DacScaleSelection;
        private int _SweepSelection;
        private int _SweepType;

        /// <summary>
        /// Channel is a plain auto-property that raises no PropertyChanged, unlike the other
        /// members.
        /// </summary>
        [DataMember(Name = "Channel", Order = 0)]
        public UInt32 Channel { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = "Default", Order = 1)]
        public UInt32 Default
        {
            get { return _Default; }
            set
            {
                _Default = value;
                OnPropertyChanged("Default");
            }
        }

        /// <summary>
        /// AFPSelection is an int, so it is not limited to the 0 to 3 values of Channel.AFPEnum;
        /// any int is stored and saved under "AFP".
        /// </summary>
        [DataMember(Name = "AFP", Order = 2)]
        public int AFPSelection
        {
            get { return _AFPSelection; }
            set
            {
                _AFPSelection = value;
                OnPropertyChanged("AFPSelection");
            }
        }

        [DataMember(Name = "DacScale", Order = 3)]
        public int DacScaleSelection
        {
            get { return _DacScaleSelection; }
            set
            {
                _DacScaleSelection = value;
                OnPropertyChanged("DacScaleSelection");
            }
        }

        [DataMember(Name = "SweepSelection", Order = 4)]
        public int SweepSelection
        {
            get { return _SweepSelection; }
            set
            {
                _SweepSelection = value;
                OnPropertyChanged("SweepSelection");
            }
        }

        [DataMember(Name = "SweepType", Order = 5)]
        public int SweepType
        {
            get { return _SweepType; }
            set
            {
                _SweepType = value;
                OnPropertyChanged("SweepType");
            }
        }

        /// <summary>
        /// The handler is read once into a local so that the null check and the call use the same
        /// delegate even if subscribers change in between.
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
