using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Diagnostics;
using System.Timers;                    // Not the same as System.Threading.Timer;
using System.Threading;

namespace iHHSApplication
{
    #region MainWindow Class
    // MainWindow represents the GUI base window.
    public partial class MainWindow : Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((MainWindow)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
                    ((MainWindow)(target)).Closing += new System.ComponentModel.CancelEventHandler(this.Window_Closing);
                    return;

                case 2:
                    this.outerTabControl = ((System.Windows.Controls.TabControl)(target));
                    this.outerTabControl.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.outerTabControl_SelectionChanged);
                    return;

                case 3:
                    this.TargetSelection = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 4:
                    this.TargetSelectionGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 5:
                    this.SynthesizerLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 6:
                    this.SynthesizerComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.SynthesizerComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.SynthesizerComboBox_SelectionChanged);
                    this.SynthesizerComboBox.Loaded += new System.Windows.RoutedEventHandler(this.SynthesizerComboBox_Loaded);
                    return;

                case 7:
                    this.ModulationSelection = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 8:
                    this.ModulationSelectionGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 9:
                    this.ModLevelLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 10:
                    this.ModulationLevelComboBox = ((System.Windows.Controls.ComboBox)(target));
                    this.ModulationLevelComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ModulationLevelComboBox_SelectionChanged);
                    return;

                case 11:
                    this.RampSelectLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 12:
                    this.RampComboBox = ((System.Windows.Controls.ComboBox)(target));
                    this.RampComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.RampComboBox_SelectionChanged);
                    return;

                case 13:
                    this.PinChannelLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 14:
                    this.ProfilePinChannelAssignmentsComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.ProfilePinChannelAssignmentsComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ProfilePinChannelAssignmentsComboBox_SelectionChanged);
                    return;

                case 15:
                    this.FR1DefaultValueLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 16:
                    this.FR1DefaultValuetextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 17:
                    this.FR1ActualValueLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 18:
                    this.FR1ActualValuetextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 19:
                    this.FrequencyRangeConfig = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 20:
                    this.FrequencyRangeConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 21:
                    this.MinMHzlabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 22:
                    this.MaxMHzlabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 23:
                    this.MaxDDSFrequency = ((System.Windows.Controls.Label)(target));
                    return;

                case 24:
                    this.MinDDSFrequency = ((System.Windows.Controls.Label)(target));
                    return;

                case 25:
                    this.MinDDSFrequencySlider = ((System.Windows.Controls.Slider)(target));
                    this.MinDDSFrequencySlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.DDSFrequencySlider_ValueChanged);
                    return;

                case 26:
                    this.MaxDDSFrequencySlider = ((System.Windows.Controls.Slider)(target));
                    this.MaxDDSFrequencySlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.DDSFrequencySlider_ValueChanged);
                    return;

                case 27:
                    this.EnabledChannels = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 28:
                    this.ChanConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 29:
                    this.Ch0checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.Ch0checkBox.Checked += new System.Windows.RoutedEventHandler(this.Ch0checkBox_Checked);
                    this.Ch0checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.Ch0checkBox_Unchecked);
                    return;

                case 30:
                    this.Ch1checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.Ch1checkBox.Checked += new System.Windows.RoutedEventHandler(this.Ch1checkBox_Checked);
                    this.Ch1checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.Ch1checkBox_Unchecked);
                    return;

                case 31:
                    this.Ch2checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.Ch2checkBox.Checked += new System.Windows.RoutedEventHandler(this.Ch2checkBox_Checked);
                    this.Ch2checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.Ch2checkBox_Unchecked);
                    return;

                case 32:
                    this.Ch3checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.Ch3checkBox.Checked += new System.Windows.RoutedEventHandler(this.Ch3checkBox_Checked);
                    this.Ch3checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.Ch3checkBox_Unchecked);
                    return;

                case 33:
                    this.RefOutputcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 34:
                    this.FrequencyDoubler = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 35:
                    this.FrequencyDoulblerGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 36:
                    this.FrequencyDoublerCheckBox = ((System.Windows.Controls.CheckBox)(target));
                    this.FrequencyDoublerCheckBox.Checked += new System.Windows.RoutedEventHandler(this.FrequencyDoublerCheckBox_Checked);
                    this.FrequencyDoublerCheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.FrequencyDoublerCheckBox_Unchecked);
                    return;

                case 37:
                    this.LinkChannels = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 38:
                    this.LinkChannelsGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 39:
                    this.LinkChannelsCheckBox = ((System.Windows.Controls.CheckBox)(target));
                    this.LinkChannelsCheckBox.Checked += new System.Windows.RoutedEventHandler(this.LinkChannelsCheckBox_Checked);
                    this.LinkChannelsCheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.LinkChannelsCheckBox_Unchecked);
                    return;

                case 40:
                    this.FR2Default = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 41:
                    this.FR2DefaultGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 42:
                    this.FR2DefaultValueLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 43:
                    this.FR2DefaultValuetextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 44:
                    this.FR2ActualValueLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 45:
                    this.FR2ActualValuetextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 46:
                    this.DiffFreqGroupBox = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 47:
                    this.DiffFreqGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 48:
                    this.OffsetLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 49:
                    this.RangeLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 50:
                    this.label2 = ((System.Windows.Controls.Label)(target));
                    return;

                case 51:
                    this.Channel0DiffMasterComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.Channel0DiffMasterComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelDiffMasterComboBox_SelectionChanged);
                    return;

                case 52:
                    this.Channel0DiffRangeComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.Channel0DiffRangeComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelDiffRangeComboBox_SelectionChanged);
                    return;

                case 53:
                    this.label3 = ((System.Windows.Controls.Label)(target));
                    return;

                case 54:
                    this.Channel1DiffMasterComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.Channel1DiffMasterComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelDiffMasterComboBox_SelectionChanged);
                    return;

                case 55:
                    this.Channel1DiffRangeComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.Channel1DiffRangeComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelDiffRangeComboBox_SelectionChanged);
                    return;

                case 56:
                    this.label4 = ((System.Windows.Controls.Label)(target));
                    return;

                case 57:
                    this.Channel2DiffMasterComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.Channel2DiffMasterComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelDiffMasterComboBox_SelectionChanged);
                    return;

                case 58:
                    this.Channel2DiffRangeComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.Channel2DiffRangeComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelDiffRangeComboBox_SelectionChanged);
                    return;

                case 59:
                    this.label5 = ((System.Windows.Controls.Label)(target));
                    return;

                case 60:
                    this.Channel3DiffMasterComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.Channel3DiffMasterComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelDiffMasterComboBox_SelectionChanged);
                    return;

                case 61:
                    this.Channel3DiffRangeComboBox = ((System.Windows.Controls.ComboBox)(target));

                    this.Channel3DiffRangeComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelDiffRangeComboBox_SelectionChanged);
                    return;

                case 62:
                    this.ChannelTabItem = ((System.Windows.Controls.TabItem)(target));
                    return;

                case 63:
                    this.ChannelTabItemGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 64:
                    this.ChannelTabControl = ((System.Windows.Controls.TabControl)(target));

                    this.ChannelTabControl.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChannelTabControl_SelectionChanged);
                    this.ChannelTabControl.Loaded += new System.Windows.RoutedEventHandler(this.ChannelTabControl_Loaded);
                    return;

                case 88:
                    this.DDSIOTabItem = ((System.Windows.Controls.TabItem)(target));
                    return;

                case 89:
                    this.PortE = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 90:
                    this.PortEConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 91:
                    this.P3checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.P3checkBox.Checked += new System.Windows.RoutedEventHandler(this.P3checkBox_Checked);
                    this.P3checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.P3checkBox_Unchecked);
                    return;

                case 92:
                    this.P2checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.P2checkBox.Checked += new System.Windows.RoutedEventHandler(this.P2checkBox_Checked);
                    this.P2checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.P2checkBox_Unchecked);
                    return;

                case 93:
                    this.P1checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.P1checkBox.Checked += new System.Windows.RoutedEventHandler(this.P1checkBox_Checked);
                    this.P1checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.P1checkBox_Unchecked);
                    return;

                case 94:
                    this.P0checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.P0checkBox.Checked += new System.Windows.RoutedEventHandler(this.P0checkBox_Checked);
                    this.P0checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.P0checkBox_Unchecked);
                    return;

                case 95:
                    this.P_SelcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    this.P_SelcheckBox.Checked += new System.Windows.RoutedEventHandler(this.P_SelcheckBox_Checked);
                    this.P_SelcheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.P_SelcheckBox_Unchecked);
                    return;

                case 96:
                    this.INTcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 97:
                    this.MTLcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 98:
                    this.HRP4_iSAcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 99:
                    this.HRP3_iSAcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 100:
                    this.HRP2_iSAcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 101:
                    this.HRP1_iSAcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 102:
                    this.ReadPortEButton = ((System.Windows.Controls.Button)(target));

                    this.ReadPortEButton.Click += new System.Windows.RoutedEventHandler(this.ReadPortEButton_Click);
                    return;

                case 103:
                    this.StorePortEButton = ((System.Windows.Controls.Button)(target));

                    this.StorePortEButton.Click += new System.Windows.RoutedEventHandler(this.StorePortEButton_Click);
                    return;

                case 104:
                    this.PortD = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 105:
                    this.PortDConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 106:
                    this.Led4checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 107:
                    this.Led3checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 108:
                    this.GBiascheckBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 109:
                    this.Led2checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 110:
                    this.Led1checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 111:
                    this.IO3checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 112:
                    this.IO2checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 113:
                    this.IO1checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 114:
                    this.IO0checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 115:
                    this.ReadPortDButton = ((System.Windows.Controls.Button)(target));

                    this.ReadPortDButton.Click += new System.Windows.RoutedEventHandler(this.ReadPortDButton_Click);
                    return;

                case 116:
                    this.StorePortDButton = ((System.Windows.Controls.Button)(target));

                    this.StorePortDButton.Click += new System.Windows.RoutedEventHandler(this.StorePortDButton_Click);
                    return;

                case 117:
                    this.LedRectangle = ((System.Windows.Shapes.Rectangle)(target));
                    return;

                case 118:
                    this.GBiasLed = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 119:
                    this.Led1 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 120:
                    this.Led2 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 121:
                    this.Led3 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 122:
                    this.Led4 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 123:
                    this.UsbLed = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 124:
                    this.ADCInputs = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 125:
                    this.ADCInputsGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 126:
                    this.An_In = ((System.Windows.Controls.Label)(target));
                    return;

                case 127:
                    this.AD0progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 128:
                    this.AD0_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 129:
                    this.VDC = ((System.Windows.Controls.Label)(target));
                    return;

                case 130:
                    this.AD1progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 131:
                    this.AD1_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 132:
                    this.Ext_T = ((System.Windows.Controls.Label)(target));
                    return;

                case 133:
                    this.AD6progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 134:
                    this.AD6_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 135:
                    this.Int_T = ((System.Windows.Controls.Label)(target));
                    return;

                case 136:
                    this.AD7progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 137:
                    this.AD7_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 138:
                    this.ReadADCButton = ((System.Windows.Controls.Button)(target));

                    this.ReadADCButton.Click += new System.Windows.RoutedEventHandler(this.ReadADCButton_Click);
                    return;

                case 139:
                    this.AdcUnitsScaledRadioButton = ((System.Windows.Controls.RadioButton)(target));
                    return;

                case 140:
                    this.AdcUnitsHexRadioButton = ((System.Windows.Controls.RadioButton)(target));
                    return;

                case 141:
                    this.DACWiperConfig = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 142:
                    this.DACWiperConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 143:
                    this.LVL_0 = ((System.Windows.Controls.Label)(target));
                    return;

                case 144:
                    this.DACWiper0Slider = ((System.Windows.Controls.Slider)(target));
                    this.DACWiper0Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.DACWiper0Slider_ValueChanged);
                    return;

                case 145:
                    this.DACWiper0 = ((System.Windows.Controls.Label)(target));
                    return;

                case 146:
                    this.LVL_1 = ((System.Windows.Controls.Label)(target));
                    return;

                case 147:
                    this.DACWiper1Slider = ((System.Windows.Controls.Slider)(target));
                    this.DACWiper1Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.DACWiper1Slider_ValueChanged);
                    return;

                case 148:
                    this.DACWiper1 = ((System.Windows.Controls.Label)(target));
                    return;

                case 149:
                    this.LVL_2 = ((System.Windows.Controls.Label)(target));
                    return;

                case 150:
                    this.DACWiper2Slider = ((System.Windows.Controls.Slider)(target));
                    this.DACWiper2Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.DACWiper2Slider_ValueChanged);
                    return;

                case 151:
                    this.DACWiper2 = ((System.Windows.Controls.Label)(target));
                    return;

                case 152:
                    this.LVL_3 = ((System.Windows.Controls.Label)(target));
                    return;

                case 153:
                    this.DACWiper3Slider = ((System.Windows.Controls.Slider)(target));
                    this.DACWiper3Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.DACWiper3Slider_ValueChanged);
                    return;

                case 154:
                    this.DACWiper3 = ((System.Windows.Controls.Label)(target));
                    return;

                case 155:
                    this.ReadDACButton = ((System.Windows.Controls.Button)(target));

                    this.ReadDACButton.Click += new System.Windows.RoutedEventHandler(this.ReadDACButton_Click);
                    return;

                case 156:
                    this.StoreDACButton = ((System.Windows.Controls.Button)(target));

                    this.StoreDACButton.Click += new System.Windows.RoutedEventHandler(this.StoreDACButton_Click);
                    return;

                case 157:
                    this.iHHSIOTabItem = ((System.Windows.Controls.TabItem)(target));
                    return;

                case 158:
                    this.PortC = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 159:
                    this.PortCConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 160:
                    this.HRP1checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 161:
                    this.HRP2checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 162:
                    this.HRP3checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 163:
                    this.HRP4checkBox = ((System.Windows.Controls.CheckBox)(target));
                    return;

                case 164:
                    this.INT_TRIcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    this.INT_TRIcheckBox.Checked += new System.Windows.RoutedEventHandler(this.INT_TRIcheckBox_Checked);
                    this.INT_TRIcheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.INT_TRIcheckBox_Unchecked);
                    return;

                case 165:
                    this.ReadPortCButton = ((System.Windows.Controls.Button)(target));

                    this.ReadPortCButton.Click += new System.Windows.RoutedEventHandler(this.ReadPortCButton_Click);
                    return;

                case 166:
                    this.PortG = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 167:
                    this.PortGConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 168:
                    this.DIO0checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.DIO0checkBox.Checked += new System.Windows.RoutedEventHandler(this.DIO0checkBox_Checked);
                    this.DIO0checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.DIO0checkBox_Unchecked);
                    return;

                case 169:
                    this.DIO1checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.DIO1checkBox.Checked += new System.Windows.RoutedEventHandler(this.DIO1checkBox_Checked);
                    this.DIO1checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.DIO1checkBox_Unchecked);
                    return;

                case 170:
                    this.DIO2checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.DIO2checkBox.Checked += new System.Windows.RoutedEventHandler(this.DIO2checkBox_Checked);
                    this.DIO2checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.DIO2checkBox_Unchecked);
                    return;

                case 171:
                    this.DIO3checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.DIO3checkBox.Checked += new System.Windows.RoutedEventHandler(this.DIO3checkBox_Checked);
                    this.DIO3checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.DIO3checkBox_Unchecked);
                    return;

                case 172:
                    this.DIO4checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.DIO4checkBox.Checked += new System.Windows.RoutedEventHandler(this.DIO4checkBox_Checked);
                    this.DIO4checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.DIO4checkBox_Unchecked);
                    return;

                case 173:
                    this.DIO5checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.DIO5checkBox.Checked += new System.Windows.RoutedEventHandler(this.DIO5checkBox_Checked);
                    this.DIO5checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.DIO5checkBox_Unchecked);
                    return;

                case 174:
                    this.DIO6checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.DIO6checkBox.Checked += new System.Windows.RoutedEventHandler(this.DIO6checkBox_Checked);
                    this.DIO6checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.DIO6checkBox_Unchecked);
                    return;

                case 175:
                    this.DIO7checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.DIO7checkBox.Checked += new System.Windows.RoutedEventHandler(this.DIO7checkBox_Checked);
                    this.DIO7checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.DIO7checkBox_Unchecked);
                    return;

                case 176:
                    this.ReadPortGButton = ((System.Windows.Controls.Button)(target));

                    this.ReadPortGButton.Click += new System.Windows.RoutedEventHandler(this.ReadPortGButton_Click);
                    return;

                case 177:
                    this.PortF = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 178:
                    this.PortFConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 179:
                    this.iHHSGBiascheckBox = ((System.Windows.Controls.CheckBox)(target));

                    this.iHHSGBiascheckBox.Checked += new System.Windows.RoutedEventHandler(this.iHHSGBiascheckBox_Checked);
                    this.iHHSGBiascheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.iHHSGBiascheckBox_Unchecked);
                    return;

                case 180:
                    this.Ext_EncheckBox = ((System.Windows.Controls.CheckBox)(target));
                    this.Ext_EncheckBox.Checked += new System.Windows.RoutedEventHandler(this.ExtEncheckBox_Checked);
                    this.Ext_EncheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.ExtEncheckBox_Unchecked);
                    return;

                case 181:
                    this.MdMx0checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.MdMx0checkBox.Checked += new System.Windows.RoutedEventHandler(this.MdMx0checkBox_Checked);
                    this.MdMx0checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.MdMx0checkBox_Unchecked);
                    return;

                case 182:
                    this.MdMx1checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.MdMx1checkBox.Checked += new System.Windows.RoutedEventHandler(this.MdMx1checkBox_Checked);
                    this.MdMx1checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.MdMx1checkBox_Unchecked);
                    return;

                case 183:
                    this.ACR4checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.ACR4checkBox.Checked += new System.Windows.RoutedEventHandler(this.ACR4checkBox_Checked);
                    this.ACR4checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.ACR4checkBox_Unchecked);
                    return;

                case 184:
                    this.ACR5checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.ACR5checkBox.Checked += new System.Windows.RoutedEventHandler(this.ACR5checkBox_Checked);
                    this.ACR5checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.ACR5checkBox_Unchecked);
                    return;

                case 185:
                    this.ACR6checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.ACR6checkBox.Checked += new System.Windows.RoutedEventHandler(this.ACR6checkBox_Checked);
                    this.ACR6checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.ACR6checkBox_Unchecked);
                    return;

                case 186:
                    this.ACR7checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.ACR7checkBox.Checked += new System.Windows.RoutedEventHandler(this.ACR7checkBox_Checked);
                    this.ACR7checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.ACR7checkBox_Unchecked);
                    return;

                case 187:
                    this.ReadPortFButton = ((System.Windows.Controls.Button)(target));

                    this.ReadPortFButton.Click += new System.Windows.RoutedEventHandler(this.ReadPortFButton_Click);
                    return;

                case 188:
                    this.LEDs = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 189:
                    this.LEDsGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 190:
                    this.iHHSLedRectangle = ((System.Windows.Shapes.Rectangle)(target));
                    return;

                case 191:
                    this.LD1 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 192:
                    this.LD2 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 193:
                    this.LD3 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 194:
                    this.LD4 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 195:
                    this.LD5 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 196:
                    this.LD8 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 197:
                    this.PowerLD6 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 198:
                    this.GBiasLD7 = ((System.Windows.Shapes.Ellipse)(target));
                    return;

                case 199:
                    this.iHHSMCUDACWiperConfig = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 200:
                    this.iHHSMCUDACWiperConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 201:
                    this.iHHSD0 = ((System.Windows.Controls.Label)(target));
                    return;

                case 202:
                    this.iHHSMCUDACSlider = ((System.Windows.Controls.Slider)(target));
                    this.iHHSMCUDACSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.iHHSMCUDACSlider_ValueChanged);
                    return;

                case 203:
                    this.iHHSMCUDACWiper = ((System.Windows.Controls.Label)(target));
                    return;

                case 204:
                    this.ReadiHHSMCUDACButton = ((System.Windows.Controls.Button)(target));

                    this.ReadiHHSMCUDACButton.Click += new System.Windows.RoutedEventHandler(this.ReadiHHSMCUDACButton_Click);
                    return;

                case 205:
                    this.iHHSDACWiperConfig = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 206:
                    this.iHHSDACWiperConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 207:
                    this.iHHSLVL_0 = ((System.Windows.Controls.Label)(target));
                    return;

                case 208:
                    this.iHHSDACWiper0Slider = ((System.Windows.Controls.Slider)(target));
                    this.iHHSDACWiper0Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.iHHSDACWiper0Slider_ValueChanged);
                    return;

                case 209:
                    this.iHHSDACWiper0 = ((System.Windows.Controls.Label)(target));
                    return;

                case 210:
                    this.iHHSLVL_1 = ((System.Windows.Controls.Label)(target));
                    return;

                case 211:
                    this.iHHSDACWiper1Slider = ((System.Windows.Controls.Slider)(target));
                    this.iHHSDACWiper1Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.iHHSDACWiper1Slider_ValueChanged);
                    return;

                case 212:
                    this.iHHSDACWiper1 = ((System.Windows.Controls.Label)(target));
                    return;

                case 213:
                    this.iHHSLVL_2 = ((System.Windows.Controls.Label)(target));
                    return;

                case 214:
                    this.iHHSDACWiper2Slider = ((System.Windows.Controls.Slider)(target));
                    this.iHHSDACWiper2Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.iHHSDACWiper2Slider_ValueChanged);
                    return;

                case 215:
                    this.iHHSDACWiper2 = ((System.Windows.Controls.Label)(target));
                    return;

                case 216:
                    this.iHHSLVL_3 = ((System.Windows.Controls.Label)(target));
                    return;

                case 217:
                    this.iHHSDACWiper3Slider = ((System.Windows.Controls.Slider)(target));
                    this.iHHSDACWiper3Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.iHHSDACWiper3Slider_ValueChanged);
                    return;

                case 218:
                    this.iHHSDACWiper3 = ((System.Windows.Controls.Label)(target));
                    return;

                case 219:
                    this.ReadiHHSDACButton = ((System.Windows.Controls.Button)(target));

                    this.ReadiHHSDACButton.Click += new System.Windows.RoutedEventHandler(this.ReadiHHSDACButton_Click);
                    return;

                case 220:
                    this.StoreiHHSDACButton = ((System.Windows.Controls.Button)(target));

                    this.StoreiHHSDACButton.Click += new System.Windows.RoutedEventHandler(this.StoreiHHSDACButton_Click);
                    return;

                case 221:
                    this.DDSADCTabItem = ((System.Windows.Controls.TabItem)(target));
                    return;

                case 222:
                    this.iHHSADCInputs = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 223:
                    this.iHHSADCInputsGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 224:
                    this.ADC0 = ((System.Windows.Controls.Label)(target));
                    return;

                case 225:
                    this.ADC0progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 226:
                    this.ADC0_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 227:
                    this.ADC1 = ((System.Windows.Controls.Label)(target));
                    return;

                case 228:
                    this.ADC1progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 229:
                    this.ADC1_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 230:
                    this.ADC2 = ((System.Windows.Controls.Label)(target));
                    return;

                case 231:
                    this.ADC2progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 232:
                    this.ADC2_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 233:
                    this.ADC3 = ((System.Windows.Controls.Label)(target));
                    return;

                case 234:
                    this.ADC3progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 235:
                    this.ADC3_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 236:
                    this.ADC4 = ((System.Windows.Controls.Label)(target));
                    return;

                case 237:
                    this.ADC4progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 238:
                    this.ADC4_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 239:
                    this.ADC5 = ((System.Windows.Controls.Label)(target));
                    return;

                case 240:
                    this.ADC5progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 241:
                    this.ADC5_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 242:
                    this.ADC6 = ((System.Windows.Controls.Label)(target));
                    return;

                case 243:
                    this.ADC6progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 244:
                    this.ADC6_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 245:
                    this.ADC7 = ((System.Windows.Controls.Label)(target));
                    return;

                case 246:
                    this.ADC7progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 247:
                    this.ADC7_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 248:
                    this.ADC8 = ((System.Windows.Controls.Label)(target));
                    return;

                case 249:
                    this.ADC8progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 250:
                    this.ADC8_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 251:
                    this.ADC9 = ((System.Windows.Controls.Label)(target));
                    return;

                case 252:
                    this.ADC9progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 253:
                    this.ADC9_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 254:
                    this.ADC10 = ((System.Windows.Controls.Label)(target));
                    return;

                case 255:
                    this.ADC10progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 256:
                    this.ADC10_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 257:
                    this.ADC11 = ((System.Windows.Controls.Label)(target));
                    return;

                case 258:
                    this.ADC11progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 259:
                    this.ADC11_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 260:
                    this.ADC12 = ((System.Windows.Controls.Label)(target));
                    return;

                case 261:
                    this.ADC12progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 262:
                    this.ADC12_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 263:
                    this.ADC13 = ((System.Windows.Controls.Label)(target));
                    return;

                case 264:
                    this.ADC13progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 265:
                    this.ADC13_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 266:
                    this.ADC14 = ((System.Windows.Controls.Label)(target));
                    return;

                case 267:
                    this.ADC14progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 268:
                    this.ADC14_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 269:
                    this.ADC15 = ((System.Windows.Controls.Label)(target));
                    return;

                case 270:
                    this.ADC15progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 271:
                    this.ADC15_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 272:
                    this.ReadiHHSADCButton = ((System.Windows.Controls.Button)(target));

                    this.ReadiHHSADCButton.Click += new System.Windows.RoutedEventHandler(this.ReadiHHSADCButton_Click);
                    return;

                case 273:
                    this.iHHSAdcUnitsScaledRadioButton = ((System.Windows.Controls.RadioButton)(target));
                    return;

                case 274:
                    this.iHHSAdcUnitsHexRadioButton = ((System.Windows.Controls.RadioButton)(target));
                    return;

                case 275:
                    this.iSA240ADCTabItem = ((System.Windows.Controls.TabItem)(target));
                    return;

                case 276:
                    this.iSA240ADCInputs = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 277:
                    this.iSA240ADCInputsGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 278:
                    this.iSA240ADC0 = ((System.Windows.Controls.Label)(target));
                    return;

                case 279:
                    this.iSA240ADC0progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 280:
                    this.iSA240ADC0_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 281:
                    this.iSA240ADC1 = ((System.Windows.Controls.Label)(target));
                    return;

                case 282:
                    this.iSA240ADC1progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 283:
                    this.iSA240ADC1_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 284:
                    this.iSA240ADC2 = ((System.Windows.Controls.Label)(target));
                    return;

                case 285:
                    this.iSA240ADC2progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 286:
                    this.iSA240ADC2_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 287:
                    this.iSA240ADC3 = ((System.Windows.Controls.Label)(target));
                    return;

                case 288:
                    this.iSA240ADC3progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 289:
                    this.iSA240ADC3_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 290:
                    this.iSA240ADC4 = ((System.Windows.Controls.Label)(target));
                    return;

                case 291:
                    this.iSA240ADC4progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 292:
                    this.iSA240ADC4_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 293:
                    this.iSA240ADC5 = ((System.Windows.Controls.Label)(target));
                    return;

                case 294:
                    this.iSA240ADC5progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 295:
                    this.iSA240ADC5_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 296:
                    this.iSA240ADC6 = ((System.Windows.Controls.Label)(target));
                    return;

                case 297:
                    this.iSA240ADC6progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 298:
                    this.iSA240ADC6_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 299:
                    this.iSA240ADC7 = ((System.Windows.Controls.Label)(target));
                    return;

                case 300:
                    this.iSA240ADC7progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 301:
                    this.iSA240ADC7_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 302:
                    this.iSA240ADC8 = ((System.Windows.Controls.Label)(target));
                    return;

                case 303:
                    this.iSA240ADC8progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 304:
                    this.iSA240ADC8_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 305:
                    this.iSA240ADC9 = ((System.Windows.Controls.Label)(target));
                    return;

                case 306:
                    this.iSA240ADC9progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 307:
                    this.iSA240ADC9_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 308:
                    this.iSA240ADC10 = ((System.Windows.Controls.Label)(target));
                    return;

                case 309:
                    this.iSA240ADC10progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 310:
                    this.iSA240ADC10_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 311:
                    this.iSA240ADC11 = ((System.Windows.Controls.Label)(target));
                    return;

                case 312:
                    this.iSA240ADC11progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 313:
                    this.iSA240ADC11_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 314:
                    this.iSA240ADC12 = ((System.Windows.Controls.Label)(target));
                    return;

                case 315:
                    this.iSA240ADC12progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 316:
                    this.iSA240ADC12_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 317:
                    this.iSA240ADC13 = ((System.Windows.Controls.Label)(target));
                    return;

                case 318:
                    this.iSA240ADC13progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 319:
                    this.iSA240ADC13_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 320:
                    this.iSA240ADC14 = ((System.Windows.Controls.Label)(target));
                    return;

                case 321:
                    this.iSA240ADC14progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 322:
                    this.iSA240ADC14_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 323:
                    this.iSA240ADC15 = ((System.Windows.Controls.Label)(target));
                    return;

                case 324:
                    this.iSA240ADC15progressBar = ((System.Windows.Controls.ProgressBar)(target));
                    return;

                case 325:
                    this.iSA240ADC15_Value = ((System.Windows.Controls.Label)(target));
                    return;

                case 326:
                    this.ReadiSA240AdcButton = ((System.Windows.Controls.Button)(target));

                    this.ReadiSA240AdcButton.Click += new System.Windows.RoutedEventHandler(this.ReadiHHSADCButton_Click);
                    return;

                case 327:
                    this.iSA240AdcUnitsScaledRadioButton = ((System.Windows.Controls.RadioButton)(target));
                    return;

                case 328:
                    this.iSA240AdcUnitsHexRadioButton = ((System.Windows.Controls.RadioButton)(target));
                    return;

                case 329:
                    this.Bank0ImageFile = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 330:
                    this.Bank0ImageFileGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 331:
                    this.Bank0FileLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 332:
                    this.Bank0FileValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 333:
                    this.BrowseBank0FileButton = ((System.Windows.Controls.Button)(target));

                    this.BrowseBank0FileButton.Click += new System.Windows.RoutedEventHandler(this.BrowseBank0FileButton_Click);
                    return;

                case 334:
                    this.SendBank0ISTButton = ((System.Windows.Controls.Button)(target));

                    this.SendBank0ISTButton.Click += new System.Windows.RoutedEventHandler(this.SendBank0ISTButton_Click);
                    return;

                case 335:
                    this.ReadBank0Button = ((System.Windows.Controls.Button)(target));

                    this.ReadBank0Button.Click += new System.Windows.RoutedEventHandler(this.ReadBank0Button_Click);
                    return;

                case 336:
                    this.VerifyBank0Button = ((System.Windows.Controls.Button)(target));

                    this.VerifyBank0Button.Click += new System.Windows.RoutedEventHandler(this.VerifyBank0Button_Click);
                    return;

                case 337:
                    this.CheckBank0Button = ((System.Windows.Controls.Button)(target));

                    this.CheckBank0Button.Click += new System.Windows.RoutedEventHandler(this.CheckBank0Button_Click);
                    return;

                case 338:
                    this.ZeroBank0Button = ((System.Windows.Controls.Button)(target));

                    this.ZeroBank0Button.Click += new System.Windows.RoutedEventHandler(this.ZeroBank0Button_Click);
                    return;

                case 339:
                    this.SendBank0Button = ((System.Windows.Controls.Button)(target));

                    this.SendBank0Button.Click += new System.Windows.RoutedEventHandler(this.SendBank0Button_Click);
                    return;

                case 340:
                    this.RunBank0Button = ((System.Windows.Controls.Button)(target));

                    this.RunBank0Button.Click += new System.Windows.RoutedEventHandler(this.RunBank0Button_Click);
                    return;

                case 341:
                    this.Bank0LogTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 342:
                    this.Bank1ImageFile = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 343:
                    this.Bank1ImageFileGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 344:
                    this.Bank1FileLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 345:
                    this.Bank1FileValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 346:
                    this.BrowseBank1FileButton = ((System.Windows.Controls.Button)(target));

                    this.BrowseBank1FileButton.Click += new System.Windows.RoutedEventHandler(this.BrowseBank1FileButton_Click);
                    return;

                case 347:
                    this.SendBank1ISTButton = ((System.Windows.Controls.Button)(target));

                    this.SendBank1ISTButton.Click += new System.Windows.RoutedEventHandler(this.SendBank1ISTButton_Click);
                    return;

                case 348:
                    this.ReadBank1Button = ((System.Windows.Controls.Button)(target));

                    this.ReadBank1Button.Click += new System.Windows.RoutedEventHandler(this.ReadBank1Button_Click);
                    return;

                case 349:
                    this.VerifyBank1Button = ((System.Windows.Controls.Button)(target));

                    this.VerifyBank1Button.Click += new System.Windows.RoutedEventHandler(this.VerifyBank1Button_Click);
                    return;

                case 350:
                    this.CheckBank1Button = ((System.Windows.Controls.Button)(target));

                    this.CheckBank1Button.Click += new System.Windows.RoutedEventHandler(this.CheckBank1Button_Click);
                    return;

                case 351:
                    this.ZeroBank1Button = ((System.Windows.Controls.Button)(target));

                    this.ZeroBank1Button.Click += new System.Windows.RoutedEventHandler(this.ZeroBank1Button_Click);
                    return;

                case 352:
                    this.SendBank1Button = ((System.Windows.Controls.Button)(target));

                    this.SendBank1Button.Click += new System.Windows.RoutedEventHandler(this.SendBank1Button_Click);
                    return;

                case 353:
                    this.RunBank1Button = ((System.Windows.Controls.Button)(target));

                    this.RunBank1Button.Click += new System.Windows.RoutedEventHandler(this.RunBank1Button_Click);
                    return;

                case 354:
                    this.Bank1LogTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 355:
                    this.StopOutputButton = ((System.Windows.Controls.Button)(target));

                    this.StopOutputButton.Click += new System.Windows.RoutedEventHandler(this.StopOutputButton_Click);
                    return;

                case 356:
                    this.RefreshStatusButton = ((System.Windows.Controls.Button)(target));

                    this.RefreshStatusButton.Click += new System.Windows.RoutedEventHandler(this.RefreshStatusButton_Click);
                    return;

                case 357:
                    this.ImageStatus = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 358:
                    this.ImageStatusGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 359:
                    this.ImageInProgressLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 360:
                    this.ImageInProgressValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 361:
                    this.TachoCountLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 362:
                    this.TachoCountValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 363:
                    this.ImageOutputStatusLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 364:
                    this.ImageOutputStatusValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 365:
                    this.RepeatsLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 366:
                    this.RepeatsValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 367:
                    this.FpgaVersionLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 368:
                    this.FpgaVersionValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 369:
                    this.SOICountLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 370:
                    this.SOICountValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 371:
                    this.DAStateLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 372:
                    this.DAStateValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 373:
                    this.StatusUpdatesLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 374:
                    this.StatusUpdatesValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 375:
                    this.InputMemoryBankLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 376:
                    this.InputMemoryBankValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 377:
                    this.OutputMemoryBankLabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 378:
                    this.OutputMemoryBankValueTextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 379:
                    this.DDSDirectTabItem = ((System.Windows.Controls.TabItem)(target));
                    return;

                case 380:
                    this.DDSChannelTabControl = ((System.Windows.Controls.TabControl)(target));

                    this.DDSChannelTabControl.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.DDSChannelTabControl_SelectionChanged);
                    this.DDSChannelTabControl.Loaded += new System.Windows.RoutedEventHandler(this.DDSChannelTabControl_Loaded);
                    return;

                case 381:
                    this.ControlRegsGroupBox = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 382:
                    this.CSRlabel = ((System.Windows.Controls.Label)(target));
                    return;

                case 383:
                    this.CSRtextBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 384:
                    this.FR1label = ((System.Windows.Controls.Label)(target));
                    return;

                case 385:
                    this.FR1textBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 386:
                    this.FR2label = ((System.Windows.Controls.Label)(target));
                    return;

                case 387:
                    this.FR2textBox = ((System.Windows.Controls.TextBox)(target));
                    return;

                case 388:
                    this.ReadDDSControlRegsButton = ((System.Windows.Controls.Button)(target));

                    this.ReadDDSControlRegsButton.Click += new System.Windows.RoutedEventHandler(this.ReadDDSControlRegsButton_Click);
                    return;

                case 389:
                    this.RecalculateDDSControlRegsButton = ((System.Windows.Controls.Button)(target));

                    this.RecalculateDDSControlRegsButton.Click += new System.Windows.RoutedEventHandler(this.RecalculateDDSControlRegsButton_Click);
                    return;

                case 390:
                    this.EraseFlashButton = ((System.Windows.Controls.Button)(target));

                    this.EraseFlashButton.Click += new System.Windows.RoutedEventHandler(this.EraseFlashButton_Click);
                    return;

                case 391:
                    this.WriteButton = ((System.Windows.Controls.Button)(target));

                    this.WriteButton.Click += new System.Windows.RoutedEventHandler(this.SendDDSControlRegsButton_Click);
                    return;

                case 392:
                    this.StoreButton = ((System.Windows.Controls.Button)(target));

                    this.StoreButton.Click += new System.Windows.RoutedEventHandler(this.StoreDDSControlRegsButton_Click);
                    return;

                case 393:
                    this.MapComboBox = ((System.Windows.Controls.ComboBox)(target));
                    return;

                case 394:
                    this.MapButton = ((System.Windows.Controls.Button)(target));

                    this.MapButton.Click += new System.Windows.RoutedEventHandler(this.MapButton_Click);
                    return;

                case 395:
                    this.GBiasControl = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 396:
                    this.GBiasControlGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 397:
                    this.GBiasInhibitButton = ((System.Windows.Controls.Button)(target));

                    this.GBiasInhibitButton.Click += new System.Windows.RoutedEventHandler(this.GBiasInhibitButton_Click);
                    return;

                case 398:
                    this.GBiasEnableButton = ((System.Windows.Controls.Button)(target));

                    this.GBiasEnableButton.Click += new System.Windows.RoutedEventHandler(this.GBiasEnableButton_Click);
                    return;

                case 399:
                    this.PortEBits = ((System.Windows.Controls.GroupBox)(target));
                    return;

                case 400:
                    this.PortEBitsConfigGrid = ((System.Windows.Controls.Grid)(target));
                    return;

                case 401:
                    this.PortEBit0checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.PortEBit0checkBox.Checked += new System.Windows.RoutedEventHandler(this.P0checkBox_Checked);
                    this.PortEBit0checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.P0checkBox_Unchecked);
                    return;

                case 402:
                    this.PortEBit1checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.PortEBit1checkBox.Checked += new System.Windows.RoutedEventHandler(this.P1checkBox_Checked);
                    this.PortEBit1checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.P1checkBox_Unchecked);
                    return;

                case 403:
                    this.PortEBit2checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.PortEBit2checkBox.Checked += new System.Windows.RoutedEventHandler(this.P2checkBox_Checked);
                    this.PortEBit2checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.P2checkBox_Unchecked);
                    return;

                case 404:
                    this.PortEBit3checkBox = ((System.Windows.Controls.CheckBox)(target));
                    this.PortEBit3checkBox.Checked += new System.Windows.RoutedEventHandler(this.P3checkBox_Checked);
                    this.PortEBit3checkBox.Unchecked += new System.Windows.RoutedEventHandler(this.P3checkBox_Unchecked);
                    return;

                case 405:
                    this.PortEBitP_SelcheckBox = ((System.Windows.Controls.CheckBox)(target));
                    this.PortEBitP_SelcheckBox.Checked += new System.Windows.RoutedEventHandler(this.P_SelcheckBox_Checked);
                    this.PortEBitP_SelcheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.P_SelcheckBox_Unchecked);
                    return;

                case 406:
                    this.P_SelEnablecheckBox = ((System.Windows.Controls.CheckBox)(target));
                    this.P_SelEnablecheckBox.Checked += new System.Windows.RoutedEventHandler(this.P_SelEnablecheckBox_Checked);
                    this.P_SelEnablecheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.P_SelEnablecheckBox_Unchecked);
                    return;

                case 407:
                    this.ResetButton = ((System.Windows.Controls.Button)(target));

                    this.ResetButton.Click += new System.Windows.RoutedEventHandler(this.ResetButton_Click);
                    return;

                case 408:
                    this.SaveToFileButton = ((System.Windows.Controls.Button)(target));

                    this.SaveToFileButton.Click += new System.Windows.RoutedEventHandler(this.SaveToFileButton_Click);
                    return;

                case 409:
                    this.LoadFromFileButton = ((System.Windows.Controls.Button)(target));

                    this.LoadFromFileButton.Click += new System.Windows.RoutedEventHandler(this.LoadFromFileButton_Click);
                    return;

                case 410:
                    this.label1 = ((System.Windows.Controls.Label)(target));
                    return;

                default:
                    this._contentLoaded = true;
                    return;
            }
        }
    }
    #endregion // MainWindow Class
}
