/*
 * Creates, looks up, deletes and edits local Windows shares through WMI's Win32_Share class. The
 * static Create overloads invoke Win32_Share.Create and return its ReturnValue cast to
 * SHARE_STATUS_CODE; the write-access and full-control variants then attach a security descriptor
 * granting Everyone access via SetShareInfo, and the full-control one first deletes same-named
 * shares. GetShare scans all instances by name ignoring case, and Exists, Delete(name) and the
 * creating constructors build on it. An instance wraps one Win32_Share ManagementObject in
 * win32Share, which Delete, the setters and the read-only properties all use.
 */
using System;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using Utils.Exceptions;

namespace OSUtils
{
    public class WindowsShare
    {
        /// <summary>
        /// Mask to represent file access perimissions. https://msdn.microsoft.com/en-us/library/windows/desktop/gg465369(v=vs.85).aspx
        /// </summary>
        public enum SHARE_ACCESS_MASK : uint
        {
            /// <summary>
            /// Include the file and subfolder names if reading the directory.
            /// </summary>
            FILE_LIST_DIRECTORY = 1U,

            /// <summary>
            /// Write a file to the directory.
            /// </summary>
            FILE_ADD_FILE = 2U,

            /// <summary>
            /// Create a subdirectory.
            /// </summary>
            FILE_ADD_SUBDIRECTORY = 4U,

            /// <summary>
            /// Read the extended attributes.
            /// </summary>
            FILE_READ_EA = 8U,

            /// <summary>
            /// Write the extended attributes.
            /// </summary>
            FILE_WRITE_EA = 16U,

            /// <summary>
            /// Traverse the folder.
            /// </summary>
            FILE_TRAVERSE = 32U,

            /// <summary>
            /// Delete a file within a share.
            /// </summary>
            FILE_DELETE_CHILD = 64U,

            /// <summary>
            /// Include the file attributes if reading the file.
            /// </summary>
            FILE_READ_ATTRIBUTES = 128U,

            /// <summary>
            /// Change the file attributes.
            /// </summary>
            FILE_WRITE_ATTRIBUTES = 256U,

            /// <summary>
            /// Delete the file.
            /// </summary>
            DELETE = 65536U,

            /// <summary>
            /// Read the access ACLs.
            /// </summary>
            READ_CONTROL = 131072U, // 0x00020000

            /// <summary>
            /// Modify the access ACLs.
            /// </summary>
            WRITE_DAC = 262144U,

            /// <summary>
            /// Change the file's owner in the security descriptor.
            /// </summary>
            WRITE_OWNER = 524288U, // 0x00080000

            /// <summary>
            /// Use the object for synchronization.
            /// </summary>
            SYNCHRONIZE = 1048576U, // 0x00100000
        }

        //https://msdn.microsoft.com/en-us/library/windows/desktop/aa389389(v=vs.85).aspx
        public enum SHARE_STATUS_CODE : uint
        {
            /// <summary>
            /// Create and Delete results are cast straight from the WMI ReturnValue, so a code not
            /// listed here still arrives as an unnamed value; callers treat only SUCCESS as
            /// success, except CreateWindowsShare, which also stops on DUPLICATE_SHARE.
            /// </summary>
            SUCCESS = 0U,
            ACCESS_DENIED = 2U,
            UNKNOWN_FAILURE = 8U,
            INVALID_NAME = 9U,
            INVALID_LEVEL = 10U,
            INVALID_PARAMETER = 21U,
            DUPLICATE_SHARE = 22U,
            REDIRECTED_PATH = 23U,
            UNKNOWN_DEVICE_OR_DIRECTORY = 24U,
            NET_NAME_NOT_FOUND = 25U,
        }

        /// <summary>
        /// Sent to WMI as its uint value. Each admin type is its base type plus 2147483648, e.g.
        /// IPC_ADMIN = 3 + 2147483648 = 2147483651.
        /// </summary>
        public enum SHARE_TYPE : uint
        {
            DISK_DRIVE = 0U,
            PRINT_QUEUE = 1U,
            DEVICE = 2U,
            IPC = 3U,
            DISK_DRIVE_ADMIN = 2147483648U,
            PRINT_QUEUE_ADMIN = 2147483649U,
            DEVICE_ADMIN = 2147483650U,
            IPC_ADMIN = 2147483651U,
        }

        /// <summary>
        /// Only Write has an effect: the access-level Create adds an access-allowed entry for
        /// Everyone when given Write, while Read leaves the share's default permissions.
        /// </summary>
        public enum AccessLevel
        {
            Read,
            Write
        }

        /// <summary>
        /// The one WMI Win32_Share instance every instance member reads or invokes on; it must be
        /// non-null before Delete, the setters or the properties are used, and the creating
        /// constructors leave it null if GetShare finds no match after creation.
        /// </summary>
        public ManagementObject win32Share;

        /// <summary>
        /// Creates the share with a connection limit and wraps it; any status other than SUCCESS
        /// becomes an exception, which is rethrown with e.ToString(), so the stack trace is part of
        /// the added message.
        /// </summary>
        public WindowsShare(string path, string name, SHARE_TYPE type, uint maximumAllowed, string description, out SHARE_STATUS_CODE statusCode)
        {
            try
            {
                statusCode = WindowsShare.Create(path, name, type, maximumAllowed, description);
                if (statusCode != SHARE_STATUS_CODE.SUCCESS)
                {
                    throw new Exception(
                        string.Format("Create share error: {0} .",
                        statusCode.ToString()));
                }

                // Looked up by name after creation, since Create returns only a status and not the
                // new instance.
                this.win32Share = WindowsShare.GetShare(name);
            }
            catch (Exception e)
            {
                throw e.AddMessage(string.Format("Failed to create WindowsShare object due to the following:\n" + e.ToString()));
            }
        }

        /// <summary>
        /// Repeats the access-level Create until it returns SUCCESS or DUPLICATE_SHARE or timeout
        /// seconds have passed; DUPLICATE_SHARE is returned to the caller, not thrown. Attempts
        /// follow one another without any pause.
        /// </summary>
        public static SHARE_STATUS_CODE CreateWindowsShare(string path, string name, SHARE_TYPE type, string description, int timeout, AccessLevel access = AccessLevel.Read)
        {
            SHARE_STATUS_CODE statusCode = WindowsShare.SHARE_STATUS_CODE.UNKNOWN_FAILURE;
            DateTime startTime = DateTime.Now;
            bool isTimeout = false;

            while (isTimeout == false && statusCode != SHARE_STATUS_CODE.SUCCESS && statusCode != SHARE_STATUS_CODE.DUPLICATE_SHARE)
            {
                // The deadline is tested before each attempt, so at least one Create always runs
                // and one more runs after the deadline. With timeout 0, the first pass sets
                // isTimeout, calls Create once, and if that returns ACCESS_DENIED the loop ends
                // and the TimeoutException below is thrown.
                isTimeout = (DateTime.Now.Subtract(startTime).TotalSeconds) >= timeout;
                statusCode = WindowsShare.Create(path, name, type, description, access);
            }

            // isTimeout alone is not enough because the attempt made after the deadline may still
            // have succeeded.
            if (isTimeout && statusCode != SHARE_STATUS_CODE.SUCCESS && statusCode != SHARE_STATUS_CODE.DUPLICATE_SHARE)
            {
                throw new TimeoutException(
                    string.Format("Unable to create share name {0} for path {1}.\nTimeout of {2} seconds was reached.\nStatus code recevied {3}",
name,
path,
timeout,
statusCode));
            }

            return statusCode;
        }

        /// <summary>
        /// Same as the limit-taking constructor but creates through the access-level Create, and
        /// the added message carries only e.Message.
        /// </summary>
        public WindowsShare(string path, string name, SHARE_TYPE type, string description, out SHARE_STATUS_CODE statusCode, AccessLevel access = AccessLevel.Read)
        {
            try
            {
                statusCode = WindowsShare.Create(path, name, type, description, access);
                if (statusCode != SHARE_STATUS_CODE.SUCCESS)
                {
                    throw new Exception(
                        string.Format("Create share error: {0} .",
                        statusCode.ToString()));
                }

                this.win32Share = WindowsShare.GetShare(name);
            }
            catch (Exception e)
            {
                throw e.AddMessage(string.Format("Failed to create WindowsShare object due to the following:\n" + e.Message));
            }
        }


        /// <summary>
        /// Wraps an existing Win32_Share object without checking it; Delete(name) and the bulk
        /// deletes use this to call Delete on shares they found.
        /// </summary>
        public WindowsShare(ManagementObject win32Share)
        {
            this.win32Share = win32Share;
        }

        /// <summary>
        /// Create local share without a password. New share creation will not destroy old ones. 
        /// For example, creating different shares using one path. 
        /// </summary>
        public static SHARE_STATUS_CODE Create(string path, string name, SHARE_TYPE type, string description, AccessLevel access = AccessLevel.Read)
        {
            // WMI class names are case-insensitive, so WIN32_Share here and Win32_Share below name
            // the same class; the ManagementClass is disposed when the method returns.
            using (ManagementClass mc = new ManagementClass("WIN32_Share"))
            {
                ManagementBaseObject inParams = mc.GetMethodParameters("Create");

                inParams["Path"] = path;
                inParams["Name"] = name;
                inParams["Type"] = (uint)type;
                inParams["Description"] = description;

                ManagementBaseObject createOut = mc.InvokeMethod("Create", inParams, null);
                SHARE_STATUS_CODE statusCode = (WindowsShare.SHARE_STATUS_CODE)createOut.Properties["ReturnValue"].Value;
                // Returning here on failure means the permission step below runs only on a share
                // that was just created.
                if (statusCode != SHARE_STATUS_CODE.SUCCESS)
                {
                    return statusCode;
                }

                if (access == AccessLevel.Write)
                {
                    byte[] sidArray;

                    // Resolves the Everyone account to its SID; Win32_Trustee takes the SID as a
                    // byte array, so the binary form is copied out below.
                    SecurityIdentifier everyone = (SecurityIdentifier)new NTAccount("Everyone").Translate(typeof(SecurityIdentifier));
                    if (everyone != null)
                    {
                        sidArray = new byte[everyone.BinaryLength];
                        everyone.GetBinaryForm(sidArray, 0);

                        // Builds trustee, then ACE, then descriptor: the trustee names Everyone by
                        // SID, the ACE grants the fixed mask as access-allowed and inherits to
                        // files and subfolders, and the descriptor holds that ACE as its only DACL
                        // entry.
                        ManagementObject trustee = null;
                        trustee = new ManagementClass(new ManagementPath("Win32_Trustee"), null);
                        trustee["SID"] = sidArray;
                        trustee["Name"] = "Everyone";

                        ManagementObject ace = null;
                        ace = new ManagementClass(new ManagementPath("Win32_Ace"), null);
                        ace["AccessMask"] = (2032127);
                        ace["Trustee"] = trustee;
                        ace["AceType"] = AceType.AccessAllowed;
                        ace["AceFlags"] = AceFlags.ObjectInherit | AceFlags.ContainerInherit;

                        ManagementObject security = new ManagementClass(new ManagementPath("Win32_SecurityDescriptor"), null);
                        security["ControlFlags"] = 4; // acl present
                        security["DACL"] = new object[] { ace };

                        ManagementClass shareClass = null;
                        using (shareClass = new ManagementClass("Win32_Share"))
                        {
                            ManagementObject shareObject = null;
                            // Binds to the newly created share by the key path
                            // Win32_Share.Name='<name>'.
                            using (shareObject = new ManagementObject(shareClass.Path.ToString() + ".Name='" + name + "'"))
                            {
                                // Arguments are passed by position as Int32.MaxValue, the same
                                // description and the descriptor; the call's result is not read,
                                // so the method's return value reflects only the Create step.
                                shareObject.InvokeMethod("SetShareInfo", new Object[] { Int32.MaxValue, description, security });
                            }
                        }
                    }
                }

                // Re-reads Create's ReturnValue, which is SUCCESS here because any other value
                // returned earlier.
                return (WindowsShare.SHARE_STATUS_CODE)createOut.Properties["ReturnValue"].Value;
            }
        }

        /// <summary>
        /// Create local share with Full Control access for Everyone. If a share with the name
        /// is already present, then the share will be deleted before creating the new one.
        /// </summary>
        public static SHARE_STATUS_CODE CreateWithFullControl(string path, string name, SHARE_TYPE type, string description)
        {
            // Exists matches names without regard to case, while DeleteAllSharesWithName compares
            // them exactly, so a share whose name differs only in case is found but not removed,
            // and the Create call then reports its own status.
            if (WindowsShare.Exists(name))
            {
                DeleteAllSharesWithName(name);
            }
            using (ManagementClass mc = new ManagementClass("WIN32_Share"))
            {
                ManagementBaseObject inParams = mc.GetMethodParameters("Create");

                inParams["Path"] = path;
                inParams["Name"] = name;
                inParams["Type"] = (uint)type;
                inParams["Description"] = description;
                // MaximumAllowed, Password and Access are set to null explicitly rather than left
                // as GetMethodParameters supplied them.
                inParams["MaximumAllowed"] = null;
                inParams["Password"] = null;
                inParams["Access"] = null;

                ManagementBaseObject createOut = mc.InvokeMethod("Create", inParams, null);
                SHARE_STATUS_CODE statusCode = (WindowsShare.SHARE_STATUS_CODE)createOut.Properties["ReturnValue"].Value;
                if (statusCode != SHARE_STATUS_CODE.SUCCESS)
                {
                    return statusCode;
                }

                byte[] sidArray;

                SecurityIdentifier everyone = (SecurityIdentifier)new NTAccount("Everyone").Translate(typeof(SecurityIdentifier));
                if (everyone != null)
                {
                    sidArray = new byte[everyone.BinaryLength];
                    everyone.GetBinaryForm(sidArray, 0);
                }
                else
                {
                    // Reached after the share has already been created, so the share stays in
                    // place with default permissions while the caller gets this status.
                    return SHARE_STATUS_CODE.UNKNOWN_DEVICE_OR_DIRECTORY;
                }

                ManagementObject trustee = null;
                trustee = new ManagementClass(new ManagementPath("Win32_Trustee"), null);
                trustee["SID"] = sidArray;
                trustee["Name"] = "Everyone";

                ManagementObject ace = null;
                ace = new ManagementClass(new ManagementPath("Win32_Ace"), null);
                ace["AccessMask"] = (2032127);
                ace["Trustee"] = trustee;
                ace["AceType"] = AceType.AccessAllowed;
                ace["AceFlags"] = AceFlags.ObjectInherit | AceFlags.ContainerInherit;

                ManagementObject security = new ManagementClass(new ManagementPath("Win32_SecurityDescriptor"), null);
                security["ControlFlags"] = 4; // acl present
                security["DACL"] = new object[] { ace };

                ManagementClass shareClass = null;
                using (shareClass = new ManagementClass("Win32_Share"))
                {
                    ManagementObject shareObject = null;
                    using (shareObject = new ManagementObject(shareClass.Path.ToString() + ".Name='" + name + "'"))
                    {
                        // The descriptor replaces the share's permissions with the single Everyone
                        // entry; the SetShareInfo result is not checked.
                        shareObject.InvokeMethod("SetShareInfo", new Object[] { Int32.MaxValue, description, security });
                    }
                }

                return (WindowsShare.SHARE_STATUS_CODE)createOut.Properties["ReturnValue"].Value;
            }
        }

        /// <summary>
        /// Creates a share with a connection limit and no permission changes, returning WMI's
        /// status unchanged.
        /// </summary>
        public static SHARE_STATUS_CODE Create(string path, string name, SHARE_TYPE type, uint maximumAllowed, string description)
        {
            using (ManagementClass mc = new ManagementClass("WIN32_Share"))
            {
                ManagementBaseObject inParams = mc.GetMethodParameters("Create");

                inParams["Path"] = path;
                inParams["Name"] = name;
                inParams["Type"] = (uint)type;
                inParams["Description"] = description;

                inParams["MaximumAllowed"] = maximumAllowed;

                ManagementBaseObject createOut = mc.InvokeMethod("Create", inParams, null);
                return (WindowsShare.SHARE_STATUS_CODE)(createOut.Properties["ReturnValue"].Value);
            }
        }

        /// <summary>
        /// Deletes the wrapped share through WMI's Delete method and returns its status; win32Share
        /// must be non-null.
        /// </summary>
        public SHARE_STATUS_CODE Delete()
        {
            ManagementBaseObject deleteOut = win32Share.InvokeMethod("Delete", null, null);
            return (WindowsShare.SHARE_STATUS_CODE)(deleteOut.Properties["ReturnValue"].Value);
        }

        /// <summary>
        /// A missing share raises an exception instead of returning a status; otherwise GetShare
        /// runs a second time to fetch the object to delete.
        /// </summary>
        public static SHARE_STATUS_CODE Delete(string name)
        {
            try
            {
                if (!WindowsShare.Exists(name))
                {
                    throw new Exception(
                        string.Format("Share  {0} does not exist.",
                        name));
                }

                return new WindowsShare(WindowsShare.GetShare(name)).Delete();
            }
            catch (Exception e)
            {
                // Rethrows through AddMessage with the full e.ToString() text, covering both the
                // missing-share exception and WMI failures.
                throw e.AddMessage(string.Format("Failed to create WindowsShare object due to the following:\n" + e.ToString()));
            }
        }

        /// <summary>
        /// Scans every Win32_Share instance and deletes each whose name equals name exactly; no
        /// match is a no-op, and the first failed delete throws, leaving later matches in place.
        /// </summary>
        public static void DeleteAllSharesWithName(string name)
        {
            try
            {
                WindowsShare.SHARE_STATUS_CODE status;
                WindowsShare windowsShare;

                using (System.Management.ManagementClass mc = new System.Management.ManagementClass("WIN32_Share"))
                {
                    foreach (System.Management.ManagementObject win32Share in mc.GetInstances())
                    {
                        // Reads the key "name" in lower case; WMI property names ignore case, so
                        // this is the Name property.
                        if ((string)win32Share["name"] == name)
                        {
                            windowsShare = new WindowsShare(win32Share);
                            status = windowsShare.Delete();
                            if (status != SHARE_STATUS_CODE.SUCCESS)
                            {
                                throw new Exception(
                                    string.Format("Unable to delete share, '{0}', due to error: {1}.",
                                    windowsShare.Name,
                                    status));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e.AddMessage(string.Format("Failed to create WindowsShare object due to the following:\n" + e.ToString()));
            }
        }

        /// <summary>
        /// Same scan keyed on Path, compared as an exact string, so the given path must match the
        /// stored form character for character, including case and trailing separators.
        /// </summary>
        public static void DeleteAllSharesOnPath(string path)
        {
            try
            {
                WindowsShare.SHARE_STATUS_CODE status;
                WindowsShare windowsShare;

                using (System.Management.ManagementClass mc = new System.Management.ManagementClass("WIN32_Share"))
                {
                    foreach (System.Management.ManagementObject win32Share in mc.GetInstances())
                    {
                        if ((string)win32Share["Path"] == path)
                        {
                            windowsShare = new WindowsShare(win32Share);
                            status = windowsShare.Delete();
                            if (status != SHARE_STATUS_CODE.SUCCESS)
                            {
                                throw new Exception(
                                    string.Format("Unable to delete share, '{0}', due to error: {1}.",
                                    windowsShare.Name,
                                    status));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e.AddMessage(string.Format("Failed to create WindowsShare object due to the following:\n" + e.ToString()));
            }
        }

        /// <summary>
        /// Compares names ignoring case and returns the first match, or null when none exists;
        /// Exists, Delete(name) and the creating constructors all depend on this lookup.
        /// </summary>
        public static ManagementObject GetShare(string name)
        {
            using (System.Management.ManagementClass mc = new System.Management.ManagementClass("WIN32_Share"))
            {
                foreach (System.Management.ManagementObject share in mc.GetInstances())
                {
                    if (String.Compare((string)share["Name"], name, true) == 0)
                    {
                        return share;
                    }
                }
            }

            return null;
        }

        public static Boolean Exists(string name)
        {
            return WindowsShare.GetShare(name) != null;
        }

        #region Setters

        /// <summary>
        /// Fetches SetShareInfo's parameters from the wrapped share and sets only MaximumAllowed,
        /// then returns WMI's status.
        /// </summary>
        public SHARE_STATUS_CODE SetMaximumAllowed(uint maximumAllowed)
        {
            using (System.Management.ManagementClass mc = new System.Management.ManagementClass("WIN32_Share"))
            {
                ManagementBaseObject inParams = win32Share.GetMethodParameters("SetShareInfo");
                inParams["MaximumAllowed"] = maximumAllowed;

                ManagementBaseObject setShareInfoOut = win32Share.InvokeMethod("SetShareInfo", inParams, null);
                return (WindowsShare.SHARE_STATUS_CODE)(setShareInfoOut.Properties["ReturnValue"].Value);
            }
        }

        /// <summary>
        /// Same as SetMaximumAllowed but sets only Description.
        /// </summary>
        public SHARE_STATUS_CODE SetDescription(string description)
        {
            using (System.Management.ManagementClass mc = new System.Management.ManagementClass("WIN32_Share"))
            {
                ManagementBaseObject inParams = win32Share.GetMethodParameters("SetShareInfo");
                inParams["Description"] = description;

                ManagementBaseObject setShareInfoOut = win32Share.InvokeMethod("SetShareInfo", inParams, null);
                return (WindowsShare.SHARE_STATUS_CODE)(setShareInfoOut.Properties["ReturnValue"].Value);
            }
        }
        #endregion

        #region Proposed functions

        /// <summary>
        ///  Retrieves the access rights to the share held by the user or application.
        /// </summary>
        public UInt32 AccessMask
        {
            get
            {
                ManagementBaseObject getAccessMask;
                // GetAccessMask is a WMI method, so the mask comes from its ReturnValue rather
                // than from a property.
                getAccessMask = win32Share.InvokeMethod("GetAccessMask", null, null);
                return (UInt32)getAccessMask.Properties["ReturnValue"].Value;
            }
        }

        /// <summary>
        /// Indicates whether an unlimited number of connections to the shared resource can be made.  
        /// </summary>
        public Boolean AllowMaximum
        {
            // Unboxing casts like this one throw if WMI reports the property as null.
            get { return (Boolean)win32Share["AllowMaximum"]; }
        }

        /// <summary>
        /// Retrieves a short textual description of the object.
        /// </summary>
        public String Caption
        {
            get { return (String)win32Share["Caption"]; }
        }

        /// <summary>
        /// Retrieves a textual description of the shared resource. 
        /// </summary>
        public String Description
        {
            get { return (String)win32Share["Description"]; }
        }

        /// <summary>
        ///  Retrieves the maximum number of simultaneous connections that can be made to the shared resource.
        /// </summary>
        public UInt32 MaximumAllowed
        {
            // Unboxed from the property value, so a null MaximumAllowed throws here.
            get { return (UInt32)win32Share["MaximumAllowed"]; }
        }

        /// <summary>
        /// Retrieves the name of the shared resource. 
        /// </summary>
        public String Name
        {
            get { return (String)win32Share["Name"]; }
        }

        /// <summary>
        ///  Retrieves the local path of the shared resource. A null reference ("Nothing" in Visual Basic) indicates the path is not known.
        /// </summary>
        public String Path
        {
            get { return (String)win32Share["Path"]; }
        }

        /// <summary>
        /// Retrieves the name for the status of the object. 
        /// </summary>
        public String Status
        {
            get { return (String)win32Share["Status"]; }
        }

        /// <summary>
        /// Retrieves the shared resource type. 
        /// </summary>
        public SHARE_TYPE Type
        {
            // Stored as uint by WMI and cast to SHARE_TYPE, so an admin share reads back as one of
            // the _ADMIN values.
            get { return (SHARE_TYPE)win32Share["Type"]; }
        }

        #endregion
    }
}
