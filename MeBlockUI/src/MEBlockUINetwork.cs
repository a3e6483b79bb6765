/*
 * Pings the address and, only on a reply, opens an AMT connection from the ME block and requests
 * the FQDN; a missed ping throws instead.
 */
using System;
using Intel.Manageability;
using Amt;
using Utils;

namespace MeBlockUI
{
    class MeBlockUINetwork
    {
        public static void GetCoreVersionThread(string ipAddress, ConfigMe.DataStructure.Blocks.MeBlock meBlock)
        {
            if (Pinger.SendPing(ipAddress))
            {
                // The using block disposes the connection even if the FQDN request throws.
                using (var amtInstance = AMTInstanceFactory.CreateEX(meBlock.GetConnectionEx(ipAddress, false)))
                {
                    amtInstance.GeneralInfo.GetFQDN(FQDN.None);
                }
            }
            else
                throw new Exception("Failed To connect and retrieve FQDN");
        }
    }
}
