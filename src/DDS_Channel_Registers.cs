/*
 * Holds one set of 32-bit register values as 22 unsigned fields, each starting at zero, and
 * exposes each through a public property. Every setter stores the value and then calls
 * OnPropertyChanged with the property's own name, so any listener subscribed to PropertyChanged,
 * such as a data-bound view, learns which register changed. No setter checks or masks its input,
 * so the whole uint range is accepted, and no order of calls is required.
 */
using System;
using System.ComponentModel;

namespace iHHSApplication
{
    /// <summary>
    /// Implementing INotifyPropertyChanged lets binding code subscribe to the single
    /// PropertyChanged event instead of polling all 22 properties.
    /// </summary>
    public class DDS_Channel_Registers : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start at zero, so a fresh instance reports 0 for every register until its
        /// setter runs.
        /// </summary>
        uint _CFR_Reg = 0;
        uint _CFTW0_Reg = 0;
        uint _CPOW0_Reg = 0;
        uint _ACR_Reg = 0;
        uint _LSRR_Reg = 0;
        uint _RDW_Reg = 0;
        uint _FDW_Reg = 0;
        uint _CW1_Reg = 0;
        uint _CW2_Reg = 0;
        uint _CW3_Reg = 0;
        uint _CW4_Reg = 0;
        uint _CW5_Reg = 0;
        uint _CW6_Reg = 0;
        uint _CW7_Reg = 0;
        uint _CW8_Reg = 0;
        uint _CW9_Reg = 0;
        uint _CW10_Reg = 0;
        uint _CW11_Reg = 0;
        uint _CW12_Reg = 0;
        uint _CW13_Reg = 0;
        uint _CW14_Reg = 0;
        uint _CW15_Reg = 0;

        /// <summary>
        /// Each setter assigns first and notifies second, so a handler that reads the property back
        /// sees the new value; assigning the same value again still raises the event because
        /// nothing compares old and new.
        /// </summary>
        public uint CFR_Reg 
        { 
            get { return _CFR_Reg; }
            set { 
                _CFR_Reg = value; 
                // The string must match the property name exactly, since listeners use it to
                // decide which property to reread; renaming a property without changing this
                // string leaves listeners unaware of its changes.
                OnPropertyChanged("CFR_Reg"); 
            } 
        }
        public uint CFTW0_Reg 
        {
            get { return _CFTW0_Reg; }
            set 
            { 
                _CFTW0_Reg = value; 
                OnPropertyChanged("CFTW0_Reg"); 
            } 
        }
        public uint CPOW0_Reg 
        {
            get { return _CPOW0_Reg; }
            set 
            { 
                _CPOW0_Reg = value; 
                OnPropertyChanged("CPOW0_Reg"); 
            } 
        }
        public uint ACR_Reg 
        { 
            get { return _ACR_Reg; }
            set { 
                _ACR_Reg = value; 
                OnPropertyChanged("ACR_Reg"); 
            } 
        }
        public uint LSRR_Reg 
        { 
            get { return _LSRR_Reg; }
            set { 
                _LSRR_Reg = value; 
                OnPropertyChanged("LSRR_Reg"); 
            } 
        }
        public uint RDW_Reg 
        { 
            get { return _RDW_Reg; }
            set { 
                _RDW_Reg = value; 
                OnPropertyChanged("RDW_Reg"); 
            } 
        }
        public uint FDW_Reg 
        { 
            get { return _FDW_Reg; }
            set { 
                _FDW_Reg = value; 
                OnPropertyChanged("FDW_Reg"); 
            } 
        }
        /// <summary>
        /// CW1_Reg through CW15_Reg follow the same store-then-notify pattern as the properties
        /// above, each with its own field.
        /// </summary>
        public uint CW1_Reg 
        { 
            get { return _CW1_Reg; }
            set { 
                _CW1_Reg = value; 
                OnPropertyChanged("CW1_Reg"); 
            } 
        }
        public uint CW2_Reg 
        { 
            get { return _CW2_Reg; }
            set 
            { 
                _CW2_Reg = value; 
                OnPropertyChanged("CW2_Reg"); 
            } 
        }
        public uint CW3_Reg 
        { 
            get { return _CW3_Reg; }
            set 
            { 
                _CW3_Reg = value; 
                OnPropertyChanged("CW3_Reg"); 
            } 
        }
        public uint CW4_Reg 
        { 
            get { return _CW4_Reg; }
            set { 
                _CW4_Reg = value; 
                OnPropertyChanged("CW4_Reg"); 
            } 
        }
        public uint CW5_Reg 
        { 
            get { return _CW5_Reg; }
            set 
            { 
                _CW5_Reg = value; 
                OnPropertyChanged("CW5_Reg"); 
            } 
        }
        public uint CW6_Reg 
        { 
            get { return _CW6_Reg; }
            set 
            { 
                _CW6_Reg = value; 
                OnPropertyChanged("CW6_Reg"); 
            } 
        }
        public uint CW7_Reg 
        { 
            get { return _CW7_Reg; }
            set 
            { 
                _CW7_Reg = value; 
                OnPropertyChanged("CW7_Reg"); 
            } 
        }
        public uint CW8_Reg 
        { 
            get { return _CW8_Reg; }
            set 
            { 
                _CW8_Reg = value; 
                OnPropertyChanged("CW8_Reg"); 
            } 
        }
        public uint CW9_Reg 
        { 
            get { return _CW9_Reg; }
            set 
            { 
                _CW9_Reg = value; 
                OnPropertyChanged("CW9_Reg"); 
            } 
        }
        public uint CW10_Reg 
        { 
            get { return _CW10_Reg; }
            set 
            { 
                _CW10_Reg = value; 
                OnPropertyChanged("CW10_Reg"); 
            } 
        }
        public uint CW11_Reg 
        { 
            get { return _CW11_Reg; }
            set 
            { 
                _CW11_Reg = value; 
                OnPropertyChanged("CW11_Reg"); 
            } 
        }
        public uint CW12_Reg 
        { 
            get { return _CW12_Reg; }
            set 
            { 
                _CW12_Reg = value; 
                OnPropertyChanged("CW12_Reg"); 
            } 
        }
        public uint CW13_Reg 
        { 
            get { return _CW13_Reg; }
            set 
            { 
                _CW13_Reg = value; 
                OnPropertyChanged("CW13_Reg"); 
            } 
        }
        public uint CW14_Reg 
        { 
            get { return _CW14_Reg; }
            set 
            { 
                _CW14_Reg = value; 
                OnPropertyChanged("CW14_Reg"); 
            } 
        }
        /// <summary>
        /// Adding a register means adding a field, a property and a matching name string in the
        /// same way.
        /// </summary>
        public uint CW15_Reg 
        { 
            get { return _CW15_Reg; }
            set 
            { 
                _CW15_Reg = value; 
                OnPropertyChanged("CW15_Reg"); 
            } 
        }

        /// <summary>
        /// Stays null until something subscribes, which OnPropertyChanged checks before invoking.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String name)
        {
            // Copying the delegate into a local before the null test means a subscriber removed on
            // another thread between the test and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            // With no subscribers the change goes unreported; otherwise each handler gets this
            // instance as sender and the property name, for example "CW3_Reg" after CW3_Reg is
            // set.
            if (handler != null) { handler(this, new PropertyChangedEventArgs(name)); }
        }
    }
}
