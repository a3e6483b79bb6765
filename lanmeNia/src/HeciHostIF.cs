using System;
using System.Collections.Generic;
using HeciDriver;
using static lanmeNia.AMTHIMessages;

namespace lanmeNia
{
    /// <summary>
    /// Host interface to the firmware over HECI: each call connects to one firmware client, sends
    /// one request and converts the reply. Each message type converts itself to and from bytes.
    /// </summary>
    public static class HeciHostIF
    {
        public interface IMessage
        {
            void SetMessage(byte[] message, uint startIndex);

            byte[] GetMessage();

            uint GetMessageLength();
        }

        public const string ICC_CLIENT_GUID = "42B3CE2F-BD9F-485A-96AE-26406230B1FF";
        public const uint GET_CONFIGURATION_INFO_REQUEST_ID = 0x04000067;
        public const uint GET_LOCAL_SYSTEM_ACCOUNT_REQUEST_ID = 0x04000068;
        public const uint GET_CONFIG_SERVER_DATA_REQUEST_ID = 0x04000069;
        public const uint GET_UNCONFIGURE_ON_RTC_CLEAR_STATE_REQUEST_ID = 0x0400006A;
        public const uint PTHI_RESPONSE_BIT = 0x00800000;
        public const uint ICC_API_VERSION = 0x00030000;
        private const int LOCAL_SYSTEM_ACCOUNT_RESERVED_LENGTH = 40;

        public static GET_CONFIGURATION_INFO_RESPONSE GetConfigurationInfo()
        {
            return new GET_CONFIGURATION_INFO_RESPONSE(PthiCall(new GET_CONFIGURATION_INFO_REQUEST(PthiHeader(GET_CONFIGURATION_INFO_REQUEST_ID, 0))));
        }

        public static GET_CONFIG_SERVER_DATA_RESPONSE GetConfigServerData()
        {
            return new GET_CONFIG_SERVER_DATA_RESPONSE(PthiCall(new GET_CONFIG_SERVER_DATA_REQUEST(PthiHeader(GET_CONFIG_SERVER_DATA_REQUEST_ID, 0))));
        }

        public static GET_LOCAL_SYSTEM_ACCOUNT_RESPONSE GetLocalSystemAccount()
        {
            return new GET_LOCAL_SYSTEM_ACCOUNT_RESPONSE(PthiCall(new GET_LOCAL_SYSTEM_ACCOUNT_REQUEST(
                PthiHeader(GET_LOCAL_SYSTEM_ACCOUNT_REQUEST_ID, LOCAL_SYSTEM_ACCOUNT_RESERVED_LENGTH), new byte[LOCAL_SYSTEM_ACCOUNT_RESERVED_LENGTH])));
        }

        public static CFG_ENUMERATEHASHHANDLES_RESPONSE GetHashHandles()
        {
            return new CFG_ENUMERATEHASHHANDLES_RESPONSE(PthiCall(new CFG_REQUEST(PthiHeader(CFG_ENUMERATEHASHHANDLES_REQUEST_ID, 0))));
        }

        public static CFG_GETCERTIFICATEHASH_RESPONSE GetCertificateHashEntry(uint handle)
        {
            return new CFG_GETCERTIFICATEHASH_RESPONSE(PthiCall(new CFG_GETCERTIFICATEHASH_REQUEST(PthiHeader(CFG_GETCERTIFICATEHASHENTRY_REQUEST_ID, sizeof(uint)), handle)));
        }

        /// <summary>Stops a provisioning that is in progress.</summary>
        public static CFG_RESPONSE StopConfiguration()
        {
            return new CFG_RESPONSE(PthiCall(new CFG_REQUEST(PthiHeader(CFG_STOPCONFIGURATION_REQUEST_ID, 0))));
        }

        /// <summary>Returns the firmware to the unprovisioned state.</summary>
        public static CFG_RESPONSE UnProvision()
        {
            return new CFG_RESPONSE(PthiCall(new CFG_UNPROVISION_REQUEST(PthiHeader(CFG_Unprovision_REQUEST_ID, sizeof(uint)), CFG_PROVISIONING_MODE.NONE)));
        }

        /// <summary>0 when clearing the RTC unconfigures the firmware, 1 when that is disabled.</summary>
        public static uint GetUnconfigureOnRTCClearDisableState()
        {
            byte[] reply = PthiCall(new CFG_REQUEST(PthiHeader(GET_UNCONFIGURE_ON_RTC_CLEAR_STATE_REQUEST_ID, 0)));
            CFG_RESPONSE response = new CFG_RESPONSE(reply);
            if (response.Status != AMT_STATUS.SUCCESS)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_UNEXPECTED_RESPONSE, "Firmware status " + response.Status);
            }
            return (uint)Utility.ConvertBytesToUInt(reply, response.GetMessageLength(), sizeof(uint));
        }

        public static FWUMessages.FWU_GET_INFO_MSG_REPLY FWU_GetInfoMsgReply()
        {
            byte[] reply = Call(FWUMessages.FW_UPDATE_CLIENT_GUID, new FWUMessages.ME_GET_FW_UPDATE_INFO_REQUEST(FWUMessages.ME_GET_FW_UPDATE_INFO_REQUEST_MessageID));
            return new FWUMessages.FWU_GET_INFO_MSG_REPLY(reply);
        }

        public static ICCClientMessages.GET_Profile_RESPONSE ICC_Get_Profile()
        {
            var header = new ICCClientMessages.ICC_MESSAGE_HEADER(ICC_API_VERSION, ICCClientMessages.ICC_COMMAND_ID.ICC_GET_PROFILE_COMMAND,
                ICCClientMessages.ICC_STATUS.SUCCESS, 0, new ICCClientMessages.ICC_CMD_FLAGS(0));
            return new ICCClientMessages.GET_Profile_RESPONSE(Call(ICC_CLIENT_GUID, new ICCClientMessages.GET_Profile_REQUEST(header)));
        }

        /// <summary>The firmware capabilities and enabled-features rules, as two MKHI_SKU.</summary>
        public static List<MKHIMessages.MKHI_SKU> MKHI_GetFwCapabilities()
        {
            // Entry 0: the features the firmware is capable of; entry 1: those enabled.
            return new List<MKHIMessages.MKHI_SKU> { MkhiRule(MKHIMessages.FW_CAPABILITIES_RULE_ID), MkhiRule(MKHIMessages.FW_FEATURE_STATE_RULE_ID) };
        }

        private static MKHIMessages.MKHI_SKU MkhiRule(uint ruleId)
        {
            byte[] request = Concat(new MKHIMessages.MKHI_MESSAGE_HEADER(MKHIMessages.MKHI_FWCAPS_GROUP_ID, MKHIMessages.FWCAPS_GET_RULE_CMD).GetMessage(),
                BitConverter.GetBytes(ruleId));
            byte[] reply = MkhiCall(request);
            // The reply data are the rule id (4 bytes), the data length (1 byte) and the rule data.
            if (reply.Length < 13 || reply[8] < 4)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_UNEXPECTED_RESPONSE, "Short firmware capabilities reply.");
            }
            return new MKHIMessages.MKHI_SKU(BitConverter.ToUInt32(reply, 9));
        }

        /// <summary>The BIOS boot state (MKHIMessages.FWU_BIOS_BOOT_STATE) that the firmware holds since the BIOS's END_OF_POST.</summary>
        public static uint MKHI_GetEndOfPostReply()
        {
            byte[] reply = MkhiCall(new MKHIMessages.MKHI_MESSAGE_HEADER(MKHIMessages.MKHI_GEN_GROUP_ID, MKHIMessages.GEN_GET_BIOS_BOOT_STATE_CMD).GetMessage());
            if (reply.Length < 8)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_UNEXPECTED_RESPONSE, "Short BIOS boot state reply.");
            }
            return BitConverter.ToUInt32(reply, 4);
        }

        /// <summary>Asks the firmware to do a global reset at the next host reset.</summary>
        public static void SendGlobalResetHECI()
        {
            MkhiCall(new MKHIMessages.MKHI_MESSAGE_HEADER(MKHIMessages.MKHI_GEN_GROUP_ID, MKHIMessages.GEN_GLOBAL_RESET_CMD).GetMessage());
        }

        private static PTHI_MESSAGE_HEADER PthiHeader(uint command, uint length)
        {
            return new PTHI_MESSAGE_HEADER(new PTHI_VERSION(1, 1), 0, new COMMAND_FMT(command), length);
        }

        private static byte[] PthiCall(IMessage request)
        {
            byte[] requestBytes = request.GetMessage();
            PTHI_MESSAGE_HEADER sent = new PTHI_MESSAGE_HEADER(requestBytes);
            byte[] reply = Call(AMT_DEVICE_CONFIGURATION_CLIENT_GUID, requestBytes);
            PTHI_MESSAGE_HEADER received = new PTHI_MESSAGE_HEADER(reply);
            if (received.Command.Value != (sent.Command.Value | PTHI_RESPONSE_BIT))
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_UNEXPECTED_RESPONSE,
                    String.Format("Reply command 0x{0:X8} does not answer request 0x{1:X8}.", received.Command.Value, sent.Command.Value));
            }
            return reply;
        }

        private static byte[] MkhiCall(byte[] request)
        {
            MKHIMessages.MKHI_MESSAGE_HEADER sent = new MKHIMessages.MKHI_MESSAGE_HEADER(request, 0);
            byte[] reply = Call(MKHIMessages.MKHI_CLIENT_GUID, request);
            MKHIMessages.MKHI_MESSAGE_HEADER received = new MKHIMessages.MKHI_MESSAGE_HEADER(reply, 0);
            if (!received.IsResponse || received.GroupId != sent.GroupId || received.Command != sent.Command)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_UNEXPECTED_RESPONSE, String.Format("Reply 0x{0:X8} does not answer request 0x{1:X8}.", received.Value, sent.Value));
            }
            if (received.Result != 0)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_UNEXPECTED_RESPONSE, "Firmware result 0x" + received.Result.ToString("X2"));
            }
            return reply;
        }

        private static byte[] Call(string clientGuid, IMessage request)
        {
            return Call(clientGuid, request.GetMessage());
        }

        private static byte[] Call(string clientGuid, byte[] request)
        {
            HeciDevice device;
            try
            {
                device = new HeciDevice(new Guid(clientGuid));
            }
            catch (Exception e)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CLIENT_INIT_FAILED, e.Message);
            }
            using (device)
            {
                if (request.Length > device.MaxMessageLength)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_BUFFER_SIZE_INSUFFICIENT, request.Length + " bytes to send.");
                }
                try
                {
                    device.Write(request);
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_MSG_TRANSMISSION_SEND_ERROR, e.Message);
                }
                try
                {
                    return device.Read();
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_MSG_TRANSMISSION_RECV_ERROR, e.Message);
                }
            }
        }

        private static byte[] Concat(byte[] first, byte[] second)
        {
            byte[] all = new byte[first.Length + second.Length];
            Array.Copy(first, all, first.Length);
            Array.Copy(second, 0, all, first.Length, second.Length);
            return all;
        }
    }
}
