/*
 * A list of users that tracks one default user. SetDefaultUser marks a user by position and clears
 * the flag on the rest. DefaultUser returns the cached choice, or searches the IsDefault flags,
 * leaving at most one of them set.
 */
using System;
using System.Collections.Generic;

namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class UserCollection : List<UserInfo>
    {
        #region Members

        private UserInfo _defaultUser;
        private const string INDEX_ERROR_MESSAGE = "Invalid index for setting default user.\nNo User in position {0} exists.";
        private const string NO_DEFALUT_ERROR_MESSAGE = "No default user exist in the users collection";
        #endregion

        #region CTOR
        public UserCollection()
        { 
            _defaultUser = null;
        }
        #endregion

        #region Methods

        public void SetDefaultUser(int index)
        {
            // Throws when index is not below Count; for example, index 2 with two users throws,
            // and the parameterless overload throws on an empty list.
            if (Count < index + 1)
            {
                throw new Exception(String.Format(INDEX_ERROR_MESSAGE, index));
            }
            foreach (UserInfo user in this)
            {
                // IndexOf returns the first reference-equal entry, since UserInfo does not
                // override Equals.
                if (IndexOf(user) == index)
                {
                    user.IsDefault = true;
                    _defaultUser = user; 
                }
                else
                {
                    user.IsDefault = false;        
                }
            }
        }

        public void SetDefaultUser()
        {
            SetDefaultUser(0);
        }
        #endregion


        #region Get/Set

        public UserInfo DefaultUser
        {
            get
            {
                // Throws through SearchForDefaultUser when nothing is cached and no user is
                // flagged.
                return (_defaultUser ?? (SearchForDefaultUser()));
            }
        }

        /// <summary>
        /// Turns the exception from DefaultUser into false, giving a check that does not throw.
        /// </summary>
        public bool HasDefaultUser
        {
            get
            {
                try
                {
                    return DefaultUser != null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The first flagged user wins and is cached; every later one has IsDefault cleared, so
        /// reading DefaultUser can change the flags.
        /// </summary>
        private UserInfo SearchForDefaultUser()
        {
            bool defaultWasFound = false;

            foreach (UserInfo user in this)
            {
                if (user.IsDefault && !defaultWasFound)
                {
                    _defaultUser = user;
                    defaultWasFound = true;
                }
                else
                {
                    user.IsDefault = false;
                }
            }

            if (!defaultWasFound)
            {
                throw new Exception(NO_DEFALUT_ERROR_MESSAGE);
            }

            return _defaultUser;
        }
        #endregion
    }
}
