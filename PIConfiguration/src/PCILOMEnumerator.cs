using System;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;


namespace PIConfiguration
{
    /// <summary>
    /// Define the PCIe Type
    /// </summary>
    public enum PhysicalConnectionType
    {
        /// <summary>
        /// The values are numbered from 0 in declaration order, so they match the firmware's
        /// numeric codes only while this order is kept.
        /// </summary>
        Integrated_LAN_NIC = 0,
        Discrete_LAN_NIC,
        LAN_Thunderbolt_Dock,
        Wireless_LAN,
        Reserved
    };

    /// <summary>
    /// define the bus that the Lom connection is on - not in use
    /// </summary>
    public enum PhysicalNICMedium
    {
        /// <summary>
        /// SMBUS is 0 and PCIe is 1, so the order must not change.
        /// </summary>
        SMBUS = 0,
        PCIe,
        Reserved
    };
}
