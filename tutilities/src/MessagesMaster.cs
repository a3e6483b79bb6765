using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using ixvotec;

namespace tutilities
{
    /// <summary>
    /// A utility class for creating windows message
    /// for printing ERROR, WARNING, INFORMATION ( ASTERISK ),
    /// and QUESTIONS.
    /// </summary>
    public class MessagesMaster
    {
        /** @brief  Verifying a written & read register

            @param [in,out] m   m stream.
            @param  readData    Information describing the read.
            @param  expectedData    Information describing the expected.
            @param  address Information describing the read data.
            @param  infoMsg true to information message.

            @return True if the read data differ from the expected data, false otherwise.
        **/
        public static Boolean WriteReadRegisterVerify(ixvotec.ixvotec m, int readData, int expectedData, int address, Boolean infoMsg)
        {
            // Returns true on a mismatch, so callers treat true as failure. When the values match,
            // nothing is logged unless infoMsg is set.
            Boolean isError = false;
            try
            {
                if (readData != expectedData)
                {
                    // x8 prints the raw bits as at least 8 hex digits, so a negative int appears
                    // in two's complement, for example -1 as ffffffff.
                    m.wterror(String.Format("Data verification error! Read data = {0:x8} , Expected data = {1:x8} , Address = {2:x8}", readData, expectedData, address));
                    isError = true;
                }
                else
                {
                    if (infoMsg)
                    {
                        m.wtinfo(String.Format("Data verification pass! Address = {0:x8}", address));
                    }
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// A method use to verify a register's data
        /// after some process which wrote and read data to and from the given register
        /// </summary>
        /// <param name="m">m stream</param>
        /// <param name="readData">a read data from a register</param>
        /// <param name="expectedData">an expected data which was supposed to be read from the register</param>
        /// <param name="address">a address to which the data had been written and read from</param>
        /// <param name="regName">a name of the validated register</param>
        /// <returns></returns>
        public static Boolean WriteReadRegisterVerify(ixvotec.ixvotec m, int readData, int expectedData, int address, String regName, Boolean infoMsg)
        {
            // Same rule as the overload above, with regName added to both messages.
            Boolean isError = false;
            try
            {
                if (readData != expectedData)
                {
                    m.wterror(String.Format("Data verification error! Register Name: {0} , Read data = {1:x8} , Expected data = {2:x8} , Address = {3:x8}", regName, readData, expectedData, address));
                    isError = true;
                }
                else
                {
                    if (infoMsg)
                    {
                        m.wtinfo(String.Format("Data verification pass! Register Name: {0} , Address = {1:x8}", regName, address));
                    }
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Unsigned variant with a 64-bit address. x8 sets only a minimum width, so an address
        /// above 0xffffffff prints with more digits, for example 0x100000000 as 100000000.
        /// </summary>
        public static Boolean WriteReadRegisterVerify(ixvotec.ixvotec m, uint readData, uint expectedData, ulong address, String regName, Boolean infoMsg)
        {
            Boolean isError = false;
            try
            {
                if (readData != expectedData)
                {
                    m.wterror(String.Format("Data verification error! Register Name: {0} , Read data = {1:x8} , Expected data = {2:x8} , Address = {3:x8}", regName, readData, expectedData, address));
                    isError = true;
                }
                else
                {
                    if (infoMsg)
                    {
                        m.wtinfo(String.Format("Data verification pass! Register Name: {0} , Address = {1:x8}", regName, address));
                    }
                }

                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// A method use to verify a register's data
        /// after some process which wrote and read data to and from the given register
        /// </summary>
        /// <param name="m">m stream</param>
        /// <param name="readData">a read data from a register</param>
        /// <param name="expectedData">an expected data which was supposed to be read from the register</param>
        /// <returns></returns>
        public static Boolean WriteReadRegisterVerify(ixvotec.ixvotec m, int readData, int expectedData)
        {
            // Only a mismatch is logged here; this overload has no pass message.
            Boolean isError = false;
            try
            {
                if (readData != expectedData)
                {
                    m.wterror(String.Format("Data verification error! Read data = {0:x8} , Expected data = {1:x8}", readData, expectedData));
                    isError = true;
                }
                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// A method use to verify a register's data
        /// after some process which wrote and read data to and from the given register
        /// </summary>
        /// <param name="m">m stream</param>
        /// <param name="readData">a read data from a register</param>
        /// <param name="expectedData">an expected data which was supposed to be read from the register</param>
        /// <param name="regName">a name of the register that is being verified</param>
        /// <returns></returns>
        public static Boolean WriteReadRegisterVerify(ixvotec.ixvotec m, int readData, int expectedData, String regName, Boolean infoMsg)
        {
            // Same rule as the named overloads, but without an address in the messages.
            Boolean isError = false;
            try
            {
                if (readData != expectedData)
                {
                    m.wterror(String.Format("Data verification error! Register Name: {0} , Read data = {1:x8} , Expected data = {2:x8}", regName, readData, expectedData));
                    isError = true;
                }
                else
                {
                    if (infoMsg)
                    {
                        m.wtinfo(String.Format("Data verification pass! Register Name: {0} ", regName));
                    }
                }
                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// verify that a given device has a right version
        /// </summary>
        /// <param name="m"></param>
        /// <param name="readVersion"></param>
        /// <param name="expectedVersion"></param>
        /// <param name="devID"></param>
        /// <returns></returns>
        public static Boolean VersionVerification(ixvotec.ixvotec m, uint readVersion, uint expectedVersion, String devID, Boolean infoMsg)
        {
            // A version passes only if it is at least expectedVersion and is not 0xffffffff. For
            // example, 0x00010002 against 0x00010000 passes, while a read of 0xffffffff always
            // fails, whatever the expected value.
            Boolean isError = false;
            uint maxVersion = 0xffffffff;
            try
            {
                if (readVersion < expectedVersion || readVersion == maxVersion)
                {
                    m.wterror(String.Format("Wrong version! Devices ID: {0} , Current ver: {1:x8} , it should be not less than: {2:x8}", devID, readVersion, expectedVersion));
                    isError = true;
                }
                else
                {
                    if (infoMsg)
                    {
                        m.wtinfo(String.Format("Device ID: {0} , Version = {1:x8}", devID, readVersion));
                    }
                }
                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// This comparison is signed. In the default unchecked context (int)maxVersion is -1, so
        /// any negative read fails against a non-negative expected value, and -1 fails in every
        /// case.
        /// </summary>
        public static Boolean VersionVerification(ixvotec.ixvotec m, int readVersion, int expectedVersion, String devID, Boolean infoMsg)
        {
            Boolean isError = false;
            uint maxVersion = 0xffffffff;
            try
            {
                if (readVersion < expectedVersion || readVersion == (int)maxVersion)
                {
                    m.wterror(String.Format("Wrong version! Devices ID: {0} , Current ver: {1:x8} , it should be not less than: {2:x8}", devID, readVersion, expectedVersion));
                    isError = true;
                }
                else
                {
                    if (infoMsg)
                    {
                        m.wtinfo(String.Format("Device ID: {0} , Version = {1:x8}", devID, readVersion));
                    }
                }
                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Same rule as the unsigned overload, with the device name added to both messages.
        /// </summary>
        public static Boolean VersionVerification(ixvotec.ixvotec m, uint readVersion, uint expectedVersion, String devID, String deviceName, Boolean infoMsg)
        {
            Boolean isError = false;
            uint maxVersion = 0xffffffff;
            try
            {
                if (readVersion < expectedVersion || readVersion == maxVersion)
                {
                    m.wterror(String.Format("Wrong version! Device name: {0} , Devices ID: {1} , Current ver: {2:x8} , it should be not less than: {3:x8}", deviceName, devID, readVersion, expectedVersion));
                    isError = true;
                }
                else
                {
                    if (infoMsg)
                    {
                        m.wtinfo(String.Format("Device name: {0} , Device ID: {1} , Version = {2:x8}", deviceName, devID, readVersion));
                    }
                }
                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Uses the same signed comparison as the int overload above.
        /// </summary>
        public static Boolean VersionVerification(ixvotec.ixvotec m, int readVersion, int expectedVersion, String devID, String deviceName, Boolean infoMsg)
        {
            Boolean isError = false;
            uint maxVersion = 0xffffffff;
            try
            {
                if (readVersion < expectedVersion || readVersion == (int)maxVersion)
                {
                    m.wterror(String.Format("Wrong version! Device name: {0} , Devices ID: {1} , Current ver: {2:x8} , it should be not less than: {3:x8}", deviceName, devID, readVersion, expectedVersion));
                    isError = true;
                }
                else
                {
                    if (infoMsg)
                    {
                        m.wtinfo(String.Format("Device name: {0} , Device ID: {1} , Version = {2:x8}", deviceName, devID, readVersion));
                    }
                }
                return isError;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /** @brief  A method sends a yes/no question message to a user - if the user responds 'yes' the method returns 'true'.

            @param  message The message.

            @return True if the user answers 'yes', false otherwise.
        **/
        public static Boolean SendQuestionMessage(String message)
        {

            // Any result other than Yes returns false.
            DialogResult choice = MessageBox.Show(message, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            switch (choice)
            {
                case DialogResult.Yes:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// A method sends a error message message to a user
        /// </summary>
        /// <param name="message">a message for the user</param>
        public static void SendErrorMessage(String msg)
        {
            // These helpers block until the user closes the box. MessageBoxIcon.Hand shows the
            // same icon as MessageBoxIcon.Error.
            MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// A method sends a warning message message to a user
        /// </summary>
        /// <param name="message">a message for the user</param>
        public static void SendWarningMessage(String msg)
        {
            MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// A method sends a warning message message to a user
        /// </summary>
        /// <param name="message">a message for the user</param>
        public static void SendWarningMessage(Exception msg)
        {
            // Only the exception's Message is shown. The type, inner exceptions and stack trace
            // are not shown.
            MessageBox.Show(msg.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// A method sends an error message message to a user
        /// </summary>
        /// <param name="message">a message - e.g. a message of an exception</param>
        public static void SendErrorMessage(Exception msg)
        {
            MessageBox.Show(msg.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }


        /// <summary>
        /// A method access an information message to a user
        /// </summary>
        /// <param name="message">a message for a user</param>
        public static void SendInfoMessage(Exception msg)
        {
            // Only the exception's Message text is shown, using the information icon.
            MessageBox.Show(msg.Message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void SendInfoMessage(String msg)
        {
            MessageBox.Show(msg, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


        /// <summary>
        /// Unlike the verify methods, this returns true when the count matches and false on a
        /// mismatch, after logging the error through m.
        /// </summary>
        public static Boolean TestInputArgumentsVerification(int actualNumberOfArguments, int expectedNumberOfArguments, ixvotec.ixvotec m)
        {
            if (actualNumberOfArguments != expectedNumberOfArguments)
            {
                m.wterror(String.Format("Incorrect number of arguments for this test! Actual number: {0} , Expected: {1}", actualNumberOfArguments, expectedNumberOfArguments));
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
