/*
 * Creates a user-initiated remote-access trigger on the Intel AMT device and binds it to a
 * Management Presence Server built from AccessInfo, Port, CnStr and the credentials. Exec resolves
 * the permission from the UserPermission text, opens an AMT instance over ConfigMeBlock's
 * connection and calls CreateTrigger, logging one action line either way. Empty credentials fall
 * back to ConfigMeBlock's default user, so ConfigMeBlock must be set before they are read. Any
 * exception, including an unknown permission name, is logged and turns into a false result.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Intel.Manageability.RemoteAccess;
using Intel.Manageability.Exceptions;
using Intel.Manageability;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Amt;

namespace PICira
{
    [TestBlock(Name = "AddUserInitiatedTriggerToNewMpServer", Description = "Adds a Management Presence Server to the Intel(R) AMT subsystem")]    
    public class TBAddUserInitiatedTriggerToNewMpServer : ITestBlock
    {
        public string AccessInfo { get; set; }
        public string CnStr { get; set; }
        public ushort Port { get; set; }
        public uint TunnelLifeTime { get; set; }
        public string UserPermission { get; set; }
        private string _userName;
        /// <summary>
        /// Null or empty falls back to the default ME user, so assigning an empty string behaves
        /// like never assigning it; reading it needs ConfigMeBlock to be non-null.
        /// </summary>
        public string UserName
        {
            get
            {
                if (String.IsNullOrEmpty(_userName))
                {
                    return ConfigMeBlock.MeUsers.DefaultUser.UserName;
                }
                else
                {
                    return _userName;
                }
            }
            set
            {
                _userName = value;
            }
        }
        private string _password;
        /// <summary>
        /// Same fallback rule as UserName, returning the default user's password.
        /// </summary>
        public string Password
        {
            get
            {
                if (String.IsNullOrEmpty(_password))
                {
                    return ConfigMeBlock.MeUsers.DefaultUser.Password;
                }
                else
                {
                    return _password;
                }
            }
            set
            {
                _password = value;
            }
        }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        public bool Exec(ref IResultLogger logger)
        {    
            // The single MPS is wrapped in one pair, and that same pair object fills both slots of
            // the list handed to CreateTrigger.
            MPSPair pair = new MPSPair(new MPS(AccessInfo, Port, UserName, Password, CnStr));
            MPSList mps = new MPSList(pair, pair);
            try
            {
                UserInitiatedPermission enUserPermission = UserInitiatedPermission.SpecificRequestyRedirectionSessionTimedOut;
                if (!String.IsNullOrEmpty(UserPermission))
                {
                    // Enum.Parse matches member names case-sensitively and also accepts numeric
                    // text; an unknown name throws and ends in the catch below.
                    enUserPermission = (UserInitiatedPermission)Enum.Parse(typeof(UserInitiatedPermission), UserPermission);
                }
                
                using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    instance.RemoteAccess.CreateTrigger(new UserInitiatedTrigger( TunnelLifeTime, enUserPermission),
                        mps);
                    logger.LogActionAndResult("Adding MPS and UserInitiated Trigger","Succeeded");
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}
