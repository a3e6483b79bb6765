/*
 * One user's credentials and role: name, password, authentication type, user type, and whether it
 * is the default user of its UserCollection.
 */
using System;

namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class UserInfo
    {
        /// <summary>
        /// Values are explicit; an unassigned Authentication is DIGEST, the zero member.
        /// </summary>
        public enum AuthenticationType { DIGEST = 0, KERBEROS = 1, KERBEROS_GROUP = 2, OpenAnyway = 3 };

        #region Members

        private AuthenticationType _authentication;
        private string _password;
        private string _userName;
        private bool _isDefault;
        private UserType _userType;
        #endregion

        #region CTOR

        /// <summary>
        /// New users are not the default and are ADMIN; UserName and Password start null.
        /// </summary>
        public UserInfo()
        {
            _isDefault = false;
            _userType = UserType.ADMIN;
        }
        #endregion

        #region GET SET

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public AuthenticationType Authentication
        {
            get { return _authentication; }
            set { _authentication = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// UserCollection sets and clears this flag when choosing or searching for the default
        /// user.
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }

        public UserType UserType
        {
            get { return _userType; }
            set { _userType = value; }
        }
        #endregion

    }
}
