/*
 * Creates a user-initiated remote-access trigger on the Intel AMT device and attaches it to one
 * Management Presence Server. Exec resolves the permission from the UserPermission text, with a
 * fixed default, opens an AMT instance from ConfigMeBlock's connection, and passes the trigger and
 * a single MPS built from AccessInfo, Port, the credentials and CnStr to CreateTrigger. Empty
 * credentials fall back to ConfigMeBlock's default user. Any exception is logged as a failure and
 * Exec returns false.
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
    [TestBlock(Name = "AddUserInitiatedTriggerToNewMpServerOld", Description = "Adds a Management Presence Server to the Intel(R) AMT subsystem")]    
    public class TBAddUserInitiatedTriggerToNewMpServerOld : ITestBlock
    {
        public string AccessInfo { get; set; }
        public string CnStr { get; set; }
        public ushort Port { get; set; }
        public uint TunnelLifeTime { get; set; }
        public string UserPermission { get; set; }
        private string _userName;
        /// <summary>
        /// Returns the default ME user's name whenever the stored value is null or empty, so
        /// ConfigMeBlock must be set before this is read.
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
            try
            {
                // Used when UserPermission is null or empty; otherwise the parsed name replaces
                // it, and a name that does not parse throws into the catch.
                UserInitiatedPermission enUserPermission = UserInitiatedPermission.SpecificRequestyRedirectionSessionTimedOut;
                if (!String.IsNullOrEmpty(UserPermission))
                {
                    enUserPermission = (UserInitiatedPermission)Enum.Parse(typeof(UserInitiatedPermission), UserPermission);
                }
                
                using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    // The MPS object is passed directly, not inside a pair or list; the success
                    // line below is logged only if CreateTrigger returns without throwing, before
                    // the instance is disposed.
                    instance.RemoteAccess.CreateTrigger(new UserInitiatedTrigger( TunnelLifeTime, enUserPermission),
                     new MPS(AccessInfo, Port, UserName, Password, CnStr));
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
