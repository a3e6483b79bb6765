/*
 * Describes one command as a hex ID string, a client name and optional parameters for the manager
 * to resolve and invoke, and lists the client names.
 */
using System;
using System.Collections.Generic;

namespace EasyHiWrapper
{
    public class HiCommand
    {
        public HiCommand(string commandId, string client, Dictionary<string, object> parameters = null)
        {
            CommandID = commandId;
            Client = client;
            Parameters = parameters;
        }

        /// <summary>
        /// Substring(2) skips a prefix such as "0x", so "0x10" becomes 16; an ID shorter than two
        /// characters throws.
        /// </summary>
        public uint IntCommandID { get { return Convert.ToUInt32(CommandID.Substring(2), 16); } }

        public string CommandID { get; set; }

        public string Client { get; set; }

        public Dictionary<string, object> Parameters { get; set; }

    }

    public enum HiClient {
        AMTHI,
        WD,
        SMI,
        ASF,
        HWT,
        FWU,
        NFC,
        NFC_INFO,
        MECP,
        MKHI,
        MRC,
        GEN
    }
}
