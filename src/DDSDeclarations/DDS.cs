/*
 * Holds the constants and buffer classes that describe how the host talks to the device over USB
 * HID. The constants give the byte offsets inside each report, the flag and device codes, the port
 * bit masks, the control message codes and the DDS register numbers. The nested classes give
 * fixed-size byte arrays for the two report kinds and an in-memory image of the DDS registers for
 * the control block and each channel. Nothing here sends data or keeps state beyond these
 * definitions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;

namespace DDSDeclarations
{
    /// <summary>
    /// Serves as a container only: all members are constants or nested types, so nothing needs an
    /// instance of DDS.
    /// </summary>
    public class DDS
    {
        // iSA USB_HID parameters
        internal const int iSA240_UsagePage = 0xFF02;   // doesn't matter, can be any value
        // iHHS USB-HID parameters
        internal const int iHHS_IO_UsagePage = 0xFF03;          //All in and out pipes only
        /// <summary>
        /// Both usage pages fall in the HID vendor-defined range 0xFF00 to 0xFFFF, which lets the
        /// IO pipe and the image pipe be told apart by usage page.
        /// </summary>
        internal const int iHHS_Image_UsagePage = 0xFF04;       //Image transfer interface only for fast speed transfers
        /// <summary>
        /// Interface numbers run 0 to 2, so they can index an array sized by
        /// Number_Of_iHHS_Interfaces.
        /// </summary>
        internal const int iHHS_Image_Interface = 0;
        internal const int iHHS_Control_Interface = 1;
        internal const int iHHS_IO_Interface = 2;
        internal const int Number_Of_iHHS_Interfaces = 3;
        internal const int MAX_HID_BUFFERS = 512;               // Maximum number of buffers

        /// <summary>
        /// These pick byte 1 and byte 0 of a two-byte value.
        /// </summary>
        internal const int MSB = 0x01;
        internal const int LSB = 0x00;

        //////////////////////////////////
        //
        // iHHS_HID_IO_Report_t report format
        //
        //////////////////////////////////

        internal const int iHHS_IO_REPORT_LENGTH    = 263;

        /// <summary>
        /// Offsets into the IO report buffer. A 16-bit length or address is split into its low and
        /// high bytes: a length of 300 (0x012C) puts 0x2C at LENGTH_LOW and 0x01 at LENGTH_HI. Data
        /// starts at offset 7, so the 263-byte report leaves 256 data bytes.
        /// </summary>
        internal const int REPORT_ID                = 0;      // Report format is "OUT" only
        internal const int HEADER                   = 1;
        internal const int PATTERN_MAP              = 2;
        internal const int LENGTH_LOW               = 3;
        internal const int LENGTH_HI                = 4;
        internal const int ADDR_LOW                 = 5;
        internal const int ADDR_HI                  = 6;
        internal const int DATA_0                   = 7;
        internal const int DATA_1                   = 8;

        /// <summary>
        /// The flag values sit in bits 5 to 7, above DEVICE_BITS (0x1F), so a flag can be ORed with
        /// a device code without overlap: a read of the analogs gives 0x80 | 0x03 = 0x83.
        /// STORE_FLASH_FLAG is zero, so storing is simply the absence of NOT_STORE_FLASH_FLAG.
        /// </summary>
        internal const int READ_READ_FLAG           = 0x80;
        internal const int ERASE_FLASH_FLAG         = 0x40;
        internal const int NOT_STORE_FLASH_FLAG     = 0x20;
        internal const int STORE_FLASH_FLAG         = 0x00;

        internal const int DEVICE_BITS              = 0x1F;

        /// <summary>
        /// Several device codes share a value (port D and port F are both 0x04, port E and port G
        /// both 0x05), so the code alone does not tell these ports apart.
        /// </summary>
        internal const int DEVICE_AD9959            = 0x00; // must be even #
        internal const int DEVICE_AD5252            = 0x01; // must be odd #
        internal const int DEVICE_EEPROM            = 0x02; // must be even #
        internal const int DEVICE_ANALOGS           = 0x03; // must be odd #
        internal const int DEVICE_PORT_D            = 0x04; // must be even #
        internal const int DEVICE_PORT_E            = 0x05; // must be odd #
        internal const int DEVICE_PORT_F            = 0x04; // must be even #(same as iSA but not really used)
        internal const int DEVICE_PORT_G            = 0x05; // must be odd # (same as iSA but not really used)
        internal const int DEVICE_PORT_C            = 0x06; // must be even # and not really used
        internal const int DEVICE_MCU_DAC           = 0x07; // must be odd # and not really used


        /// <summary>
        /// Channel codes step by 0x10, putting the channel number 0 to 3 in bits 4 and 5.
        /// </summary>
        internal const int DEVICE_AD9959_CH0        = 0x00;
        internal const int DEVICE_AD9959_CH1        = 0x10;
        internal const int DEVICE_AD9959_CH2        = 0x20;
        internal const int DEVICE_AD9959_CH3        = 0x30;

        internal const int WIPER0                   = 0x00;
        internal const int WIPER1                   = 0x01;
        internal const int WIPER2                   = 0x02;
        internal const int WIPER3                   = 0x03;

        /// <summary>
        /// Sixteen ADC channels, numbered 0 to 15.
        /// </summary>
        internal const int NO_OF_ADC_CHANNELS       = 0x10;

        internal const int IO1                      = 0x0001;
        internal const int IO2                      = 0x0002;
        internal const int IO3                      = 0x0004;
        internal const int IO4                      = 0x0008;

        internal const int GBIAS_iSA                = 0x0800;
        internal const int LED1                     = 0x1000;
        internal const int LED2                     = 0x2000;
        internal const int LED3                     = 0x4000;
        internal const int LED4                     = 0x8000;

        /// <summary>
        /// Masks gather the bits that belong to each port: PORT_D_MASK works out to 0xF80C, so bits
        /// outside it such as IO1 and IO2 are left out of the mask.
        /// </summary>
        internal const int PORT_D_MASK              = (IO3 | IO4 | GBIAS_iSA | LED1 | LED2 | LED3 | LED4);

        internal const int P_SEL                    = 0x0080;
        internal const int M_P0                     = 0x0200;
        internal const int M_P1                     = 0x0800;
        internal const int M_P2                     = 0x2000;
        internal const int M_P3                     = 0x4000;

        /// <summary>
        /// Works out to 0x6A80.
        /// </summary>
        internal const int PORT_E_MASK              = (P_SEL | M_P0 | M_P1 | M_P2 | M_P3);

        internal const int INT                      = 0x0020;
        internal const int MTL                      = 0x0010;
        internal const int HRP4_iSA                 = 0x0008;
        internal const int HRP3_iSA                 = 0x0004;
        internal const int HRP2_iSA                 = 0x0002;
        internal const int HRP1_iSA                 = 0x0001;

        internal const int GBIAS_iHHS               = 0x0001;
        internal const int EXT_EN                   = 0x0002;
        internal const int MdMx0                    = 0x0004;
        internal const int MdMx1                    = 0x0800;
        internal const int ACR4                     = 0x1000;
        internal const int ACR5                     = 0x2000;
        internal const int ACR6                     = 0x4000;
        internal const int ACR7                     = 0x8000;

        /// <summary>
        /// Works out to 0xB807 from the bits listed.
        /// </summary>
        internal const int PORT_F_MASK              = (GBIAS_iHHS | EXT_EN | MdMx0 | MdMx1 | ACR4 | ACR5 | ACR7);

        internal const int DIO0                     = 0x0001;
        internal const int DIO1                     = 0x0002;
        internal const int DIO2                     = 0x0004;
        internal const int DIO3                     = 0x0008;
        internal const int DIO4                     = 0x0010;
        internal const int DIO5                     = 0x0020;
        internal const int DIO6                     = 0x0040;
        internal const int DIO7                     = 0x0080;

        /// <summary>
        /// Covers the whole low byte, 0x00FF.
        /// </summary>
        internal const int PORT_G_MASK              = (DIO0 | DIO1 | DIO2 | DIO3 | DIO4 | DIO5 | DIO6 | DIO7);

        internal const int INT_TRIG                 = 0x0100;
        internal const int EDL                      = 0x0080;
        internal const int HRP4_iHHS                = 0x2000;
        internal const int HRP3_iHHS                = 0x1000;
        internal const int HRP2_iHHS                = 0x0800;
        internal const int HRP1_iHHS                = 0x0400;

        /// <summary>
        /// Works out to 0x3C80: EDL plus the four HRP bits in bits 10 to 13.
        /// </summary>
        internal const int PORT_C_IP_MASK           = (EDL | HRP4_iHHS | HRP3_iHHS | HRP2_iHHS | HRP1_iHHS);

        internal const int DAC0                     = 0x00;

        internal const int MAX_DMA_KB_TRANSFER_SIZE = 480; //must be a factor of 2048!!!!
        internal const int MAX_DMA_KB_UPLOAD_SIZE   = 480; //must be a factor of 2048!!!!

        //////////////////////////////////////
        //
        // iHHS_HID_Control_Report_t
        //
        //////////////////////////////////////
        internal const int MESSAGE_TYPE                         = 0x01;

        /// <summary>
        /// Message codes are read at offset 1 (MESSAGE_TYPE). The 513-byte report leaves 512 bytes
        /// after the byte at offset 0.
        /// </summary>
        internal const int iHHS_CONTROL_REPORT_LENGTH           = 513;

        // control message types
        internal const int SETUP_IMAGE_TRANSFER                 = 0x01;
        /// <summary>
        /// Codes are numbered one after another from 0x01 to 0x10, then jump to 0x14.
        /// </summary>
        internal const int iHHS_IO_ACK                          = 0x02;
        internal const int IMAGE_TRANSFER_DONE                  = 0x03;
        internal const int SENDING_IMAGE_SEQUENCE_TABLE         = 0x04;
        internal const int REQUEST_IMAGE_SEQUENCE_TABLE         = 0x05;
        internal const int REQUEST_IMAGE_STATUS                 = 0x06;
        /// <summary>
        /// Requesting and sending image status share code 0x06, so the same value is used in both
        /// directions.
        /// </summary>
        internal const int SENDING_IMAGE_STATUS                 = 0x06;
        internal const int SEND_OUTPUT_CONTROL                  = 0x07;
        internal const int iHHS_CONTROL_ERROR                   = 0x08;
        internal const int iHHS_OUTPUT_BANK_SELECT              = 0x09;
        internal const int SELECT_BANK_AND_START                = 0x0A;
        internal const int PROFILE_PIN_CONTROL                  = 0x0B;
        internal const int RESET_FPGA                           = 0x0C;
        internal const int SEND_INITIAL_SEQUENCE_STRING         = 0x0D;
        internal const int SEND_SEQUENCE_NUMBERING_TABLE        = 0x0E;
        internal const int SEND_ARM                             = 0x0F;
        internal const int RESET_CHECKSUM                       = 0x10;
        internal const int SEND_NEXT_IMAGE_REPORT               = 0x14;

        // control_error codes
        internal const int IS_OK                                = 0x0;
        /// <summary>
        /// Status codes: zero means success and one means failure.
        /// </summary>
        internal const int IS_NOT_OK                            = 0x1;

        // image transfer modes
        internal const int NO_TRANSFER_ACTIVE                   = 0x0;
        /// <summary>
        /// Transfer modes are plain values, not bit flags, so only one mode is chosen at a time.
        /// </summary>
        internal const int DOWNLOAD_IMAGE                       = 0x1;
        internal const int UPLOAD_IMAGE                         = 0x2;
        internal const int DOWNLOAD_HEADER                      = 0x3;    // header is 86 bytes
        internal const int UPLOAD_HEADER                        = 0x4;    // header is 36 bytes
        internal const int CANCEL_IMAGE_TRANSFER                = 0x5;
        internal const int UPLOAD_IMAGE_ONE_RECORD_AT_A_TIME    = 0x0C;

        /// <summary>
        /// Banks are zero-based, so a valid bank index is below NUM_IMAGE_BANKS (2).
        /// </summary>
        internal const int BANK_1                               = 0x00;
        internal const int BANK_2                               = 0x01;
        internal const int NUM_IMAGE_BANKS                      = 0x02;

        // operation control word bits
        internal const int OP_CONTROL_STOP_TRIGGER              = 0x0001;
        /// <summary>
        /// Each control word value is a separate bit, so they can be ORed together. Stop requests
        /// sit in the low byte and run requests in the high byte.
        /// </summary>
        internal const int OP_CONTROL_STOP_IMMEDIATE            = 0x0002;
        internal const int OP_CONTROL_RUN_IMMEDIATE             = 0x0100;
        internal const int OP_CONTROL_EXT_RUN_TRIGGER           = 0x0200;
        internal const int OP_CONTROL_USER_RUN_TRIGGER          = 0x0400;

        // main loop output state values
        internal const int OUTPUT_STATE_IS_IDLE                 = 0x0001;
        /// <summary>
        /// Output states are one-hot bits, 1, 2, 4 and 8, so each can be tested with a bitwise AND.
        /// </summary>
        internal const int OUTPUT_STATE_IS_PENDING              = 0x0002;
        internal const int OUTPUT_STATE_IS_RUN                  = 0x0004;
        internal const int OUTPUT_STATE_IS_WAITING              = 0x0008;

        /////////////////////////////////////////////////////////////
        //
        // AD9959 control word table masks and values
        //
        /////////////////////////////////////////////////////////////

        internal const int SA_AD9959_REG_BITS                   = 0x00FF;
        /// <summary>
        /// In a control word table entry, the register number sits in the low byte and the channel
        /// in the top nibble of a 16-bit word. Every register number below, 0x00 to 0x18, fits
        /// within SA_AD9959_REG_BITS.
        /// </summary>
        internal const int SA_AD9959_CH_BITS                    = 0xF000;


        /// <summary>
        /// Registers 0x00 to 0x02 are the three control registers (NUM_DDS_CTRL_REGISTERS).
        /// Registers 0x03 to 0x18 are the 22 per-channel registers (NUM_DDS_CHAN_REGISTERS), which
        /// gives 25 in all.
        /// </summary>
        internal const int Reg_CSR                              = 0x00;
        internal const int Reg_FR1                              = 0x01;
        internal const int Reg_FR2                              = 0x02;
        internal const int Reg_CFR                              = 0x03;
        internal const int Reg_CFTW0                            = 0x04;
        internal const int Reg_CPOW0                            = 0x05;
        internal const int Reg_ACR                              = 0x06;
        internal const int Reg_LSRR                             = 0x07;
        internal const int Reg_RDW                              = 0x08;
        internal const int Reg_FDW                              = 0x09;
        internal const int Reg_CW1                              = 0x0A;
        internal const int Reg_CW2                              = 0x0B;
        internal const int Reg_CW3                              = 0x0C;
        internal const int Reg_CW4                              = 0x0D;
        internal const int Reg_CW5                              = 0x0E;
        internal const int Reg_CW6                              = 0x0F;
        internal const int Reg_CW7                              = 0x10;
        internal const int Reg_CW8                              = 0x11;
        internal const int Reg_CW9                              = 0x12;
        internal const int Reg_CW10                             = 0x13;
        internal const int Reg_CW11                             = 0x14;
        internal const int Reg_CW12                             = 0x15;
        internal const int Reg_CW13                             = 0x16;
        internal const int Reg_CW14                             = 0x17;
        internal const int Reg_CW15                             = 0x18;

        /// <summary>
        /// Each value is log2 of the level count minus one: two levels give 0 and sixteen levels
        /// give 3.
        /// </summary>
        internal const Byte TwoLevelModulation                  = 0x00;
        internal const Byte FourLevelModulation                 = 0x01;
        internal const Byte EightLevelModulation                = 0x02;
        internal const Byte SixteenLevelModulation              = 0x03;

        internal const Byte RU_RD_Disabled                      = 0x00;
        internal const Byte RU_RD_P2andP3                       = 0x01;
        internal const Byte RU_RD_P3only                        = 0x02;
        internal const Byte RU_RD_SDIO                          = 0x03;

        /// <summary>
        /// These values do not follow the order of the scale size (half is 1, quarter is 2), so a
        /// scale must be chosen by name and not worked out from its position in the list.
        /// </summary>
        internal const Byte EighthScale                         = 0x00;
        internal const Byte QuarterScale                        = 0x02;
        internal const Byte HalfScale                           = 0x01;
        internal const Byte FullScale                           = 0x03;

        internal const Byte SweepInactive                       = 0x00;
        internal const Byte SweepActive                         = 0x01;

        internal const Byte WithDwell                           = 0x00;
        internal const Byte NoDwell                             = 0x01;

        internal const Byte NoModulation                        = 0x00;
        internal const Byte AmplitudeMod                        = 0x01;
        internal const Byte FrequencyMod                        = 0x02;
        internal const Byte PhaseMod                            = 0x03;

        /// <summary>
        /// Setting bit 7 of a register number marks the transfer as a read: reading Reg_ACR (0x06)
        /// gives 0x86.
        /// </summary>
        internal const int READ_TRANSFER_BIT                    = 0x80;

        /// <summary>
        /// The enable bit for channel n is 0x10 shifted left by n: channel 2 gives 0x40. The low
        /// nibble is left for the mode bits under CSR_3_WIRE_MODE_MASK.
        /// </summary>
        internal const int CSR_CHANNEL3_ENABLE                  = 0x80;
        internal const int CSR_CHANNEL2_ENABLE                  = 0x40;
        internal const int CSR_CHANNEL1_ENABLE                  = 0x20;
        internal const int CSR_CHANNEL0_ENABLE                  = 0x10;
        internal const int CSR_3_WIRE_MODE_MASK                 = 0x0F;
        internal const int CSR_3_WIRE_MODE_MSB_FIRST            = 0x02;

        /// <summary>
        /// These counts hold together: 3 control registers plus 22 channel registers make the 25 in
        /// NUM_DDS_REGISTERS.
        /// </summary>
        internal const int NUM_DDS_CTRL_REGISTERS               = 3;
        internal const int NUM_DDS_CHANNELS                     = 4;
        internal const int NUM_DDS_CHAN_REGISTERS               = 22;
        internal const int NUM_DDS_REGISTERS                    = 25;
        internal const int NUM_DDS_CONTROL_WORDS                = 15;     // includes CFTW0 & CFPW0
        ///////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////// END OF REPEATED SECTION FROM iHHS.h
        ///////////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////////

        /////////////////////////////////////////////////////////////
        //
        // iHHS report structure made into C# classes
        //
        /////////////////////////////////////////////////////////////

        public class iHHS_IO_Report_t
        {
              /// <summary>
              /// Zero-filled on creation and sized to the full IO report, so it covers every offset
              /// from REPORT_ID through the 256 data bytes.
              /// </summary>
              public byte[] u8 = new byte[iHHS_IO_REPORT_LENGTH];
        };

        /// <summary>
        /// Buffer for one control report. It is zero-filled, and the message type goes at offset 1.
        /// </summary>
        public class iHHS_Report_t
        {
            /// <summary>
            /// 513 bytes, matching iHHS_CONTROL_REPORT_LENGTH.
            /// </summary>
            public byte[] u8 = new byte[iHHS_CONTROL_REPORT_LENGTH];
        };

        /// <summary>
        /// Image of the three control registers, 0x00 to 0x02, one uint each.
        /// </summary>
        public class DDS_Control_Registers
        {
            public uint     CSR_Reg;
            public uint     FR1_Reg;
            public uint     FR2_Reg;
        }

        /// <summary>
        /// Image of one channel's registers. The fields follow register numbers 0x03 (CFR) through
        /// 0x18 (CW15), 22 fields matching NUM_DDS_CHAN_REGISTERS.
        /// </summary>
        public class DDS_Channel_Registers
        {
            public uint     CFR_Reg;
            public uint     CFTW0_Reg;
            public uint     CPOW0_Reg;
            public uint     ACR_Reg;
            public uint     LSRR_Reg;
            public uint     RDW_Reg;
            public uint     FDW_Reg;
            public uint     CW1_Reg;
            public uint     CW2_Reg;
            public uint     CW3_Reg;
            public uint     CW4_Reg;
            public uint     CW5_Reg;
            public uint     CW6_Reg;
            public uint     CW7_Reg;
            public uint     CW8_Reg;
            public uint     CW9_Reg;
            public uint     CW10_Reg;
            public uint     CW11_Reg;
            public uint     CW12_Reg;
            public uint     CW13_Reg;
            public uint     CW14_Reg;
            public uint     CW15_Reg;
        }

        /// <summary>
        /// Full register image for the chip: one control block plus one entry per channel.
        /// </summary>
        public class DDS_Registers
        {
            /// <summary>
            /// Created along with the containing object, so it is never null on a new instance.
            /// </summary>
            public DDS_Control_Registers control = new DDS_Control_Registers ();
            /// <summary>
            /// Creating the array only allocates four null references. Each DDS_Channel_Registers
            /// must be created before its fields are used, or access throws NullReferenceException.
            /// </summary>
            public DDS_Channel_Registers[] channel = new DDS_Channel_Registers[NUM_DDS_CHANNELS];
        }
    }
}
