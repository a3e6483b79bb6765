/*
 * Checks a username and password against Windows with LogonUser and reports the result on the
 * console and in the exit code. Main walks the command-line arguments, sets the static option
 * flags and keeps any value that follows a user or password switch. It then prints the banner and
 * either the help text or any argument error. Missing credentials are prompted for, with the
 * password read key by key behind asterisks. The domain is split off a Domain\Username value, the
 * token from a successful logon is closed at once, and GetErrorMessage turns a failed logon's
 * Win32 code into text for verbose output.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.VisualBasic;

namespace ValidateUser
{
    static class ValidateUser
    {

        /// <summary>
        /// Option flags are set during argument parsing and read later in Main; being static, they
        /// hold for the whole run.
        /// </summary>
        private static bool NoLogo = false;
        private static bool VerboseMode = false;
        private static bool DisplayHelp = false;

        /// <summary>
        /// VBByRefStr marshalling passes each string by reference; a true result means the
        /// credentials logged on, and SetLastError lets Main read the failure code afterwards.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool LogonUser([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszUsername, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszDomain, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// GetErrorMessage calls this to turn a Win32 error code into readable text.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int FormatMessage(int dwFlags, ref IntPtr lpSource, int dwMessageId, int dwLanguageId, ref string lpBuffer, int nSize, ref IntPtr Arguments);

        /// <summary>
        /// Releases the token handle that a successful LogonUser returns.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Set only when LogonUser succeeds; Main's exit code and its success line depend on it.
        /// </summary>
        private static bool UserValid = false;

        [System.STAThread]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        public static int Main()
        {
            // Holds the last argument error seen, so a later bad argument overwrites an earlier
            // message; it is reported only after help has been handled.
            string argumentError = null;

            string username = null;
            string password = null;

            // Process Command Line Parameters
            if (My.MyProject.Application.CommandLineArgs.Count > 0)
            {
                // Context of the previous argument; 'user' or 'pass' means this argument should be
                // that switch's value.
                string parameter = null;
                foreach (var arg in My.MyProject.Application.CommandLineArgs)
                {
                    // Stays null when the argument is neither a known switch nor an expected
                    // value, which marks it as unknown below.
                    string current_context = null;

                    // Matching is case-insensitive through ToLower, and both dash and slash
                    // prefixes are accepted.
                    if (arg.ToLower() == "-nologo" | arg.ToLower() == "/nologo")
                    {
                        current_context = "nologo";
                        NoLogo = true;
                    }
                    if (arg.ToLower() == "-verbose" | arg.ToLower() == "/verbose" | arg.ToLower() == "-v" | arg.ToLower() == "/v")
                    {
                        current_context = "verbose";
                        VerboseMode = true;
                    }
                    if (arg.ToLower() == "-?" | arg.ToLower() == "/?" | arg.ToLower() == "-help" | arg.ToLower() == "/help")
                    {
                        current_context = "help";
                        DisplayHelp = true;
                    }
                    if (arg.ToLower() == "-user" | arg.ToLower() == "/user" | arg.ToLower() == "-u" | arg.ToLower() == "/u")
                    {
                        current_context = "user";
                    }
                    if (arg.ToLower() == "-pass" | arg.ToLower() == "/pass" | arg.ToLower() == "-password" | arg.ToLower() == "/password" | arg.ToLower() == "-p" | arg.ToLower() == "/p")
                    {
                        current_context = "pass";
                    }

                    // A switch straight after -user means the value was left out. Otherwise the
                    // argument becomes the username, e.g. '-u user1 -p' sets username 'user1'. A
                    // trailing -p with nothing after it raises no error, and the password is
                    // prompted for later.
                    if (parameter == "user")
                    {
                        if (!string.IsNullOrEmpty(current_context))
                        {
                            argumentError = "Argument Error: '-user parameter entered with no user specified.'";
                        }
                        else
                        {
                            username = arg;
                            current_context = "username";
                        }
                    }
                    // Works like the user case: a switch here means no password followed,
                    // otherwise the argument is taken as the password.
                    if (parameter == "pass")
                    {
                        if (!string.IsNullOrEmpty(current_context))
                        {
                            argumentError = "Argument Error: '-pass parameter entered with no password specified.'";
                        }
                        else
                        {
                            password = arg;
                            current_context = "password";
                        }
                    }

                    // if no argument catch and display.
                    if (string.IsNullOrEmpty(current_context))
                    {
                        argumentError = "Unknown argument: '" + arg + "'";
                    }

                    // The contexts 'username' and 'password' match no switch, so the argument
                    // after a value is read fresh.
                    parameter = current_context;
                }
            }

            // The banner is printed unless /NoLogo was given, even when help or an error follows.
            if (NoLogo == false)
            {
                Console.WriteLine("{0} v{1}.{2}.{3}", My.MyProject.Application.Info.AssemblyName, My.MyProject.Application.Info.Version.Major.ToString(), My.MyProject.Application.Info.Version.Minor.ToString(), My.MyProject.Application.Info.Version.Build.ToString());
                Console.WriteLine("Pat Doe (pat.doe@tools.example)");
                Console.WriteLine("");
            }

            // Help returns 0 before argument errors are checked, so '/? bogus' still prints help
            // and succeeds.
            if (DisplayHelp == true)
            {
                Console.WriteLine("Validates user credentials on the local machine.");
                Console.WriteLine("");
                Console.WriteLine("ValidateUser [/V] [/U username] [/P password] [/NoLogo]");
                Console.WriteLine("");
                Console.WriteLine("  /?, /help            Displays this help information.");
                Console.WriteLine("  /U, /user            Allows the username to be passed from the command line.");
                Console.WriteLine("                       The username can be entered in Domain\\Username format.");
                Console.WriteLine("                       If domain is excluded the credentials will be validated");
                Console.WriteLine("                       against the local machine.");
                Console.WriteLine("  /P, /password        Allows the password to be passed from the command line.");
                Console.WriteLine("  /V, /verbose         Displays verbose information.");
                Console.WriteLine("  /NoLogo              Does not display application logo.");

                return 0;
            }

            // Any argument error ends the run with exit code 1, before any prompt or logon
            // attempt.
            if (!string.IsNullOrEmpty(argumentError))
            {
                Console.WriteLine(argumentError);
                return 1;
            }

            if (string.IsNullOrEmpty(username))
            {
                Console.Write("Please enter your username: ");
                username = Console.ReadLine();
            }

            if (string.IsNullOrEmpty(password))
            {
                Console.Write("Please enter your password: ");

                // Keys are read without echo. Enter ends input, Backspace drops the last character
                // and erases one asterisk with "\b \b", and other control keys are ignored. Typing
                // 'a', 'b', Backspace, 'c' yields 'ac' with two asterisks shown.
                StringBuilder passBuilder = new StringBuilder();

                ConsoleKeyInfo key;
                while (true)
                {
                    key = Console.ReadKey(true);
                    if (key.Key == ConsoleKey.Enter)
                    {
                        break;
                    }
                    else if (key.Key == ConsoleKey.Backspace)
                    {
                        if (passBuilder.Length > 0)
                        {
                            passBuilder.Length -= 1;
                            Console.Write("\b \b");
                        }
                    }
                    else if (!char.IsControl(key.KeyChar))
                    {
                        passBuilder.Append(key.KeyChar.ToString());
                        Console.Write("*");
                    }
                }
                password = passBuilder.ToString();

                Console.WriteLine();
            }

            var tokenHandle = new IntPtr(0);
            try
            {
                const int LOGON32_LOGON_INTERACTIVE = 2;
                const int LOGON32_PROVIDER_DEFAULT = 0;

                // Determine domain of User
                string domain;
                if (username.Contains(@"\"))
                {
                    domain = username.Substring(0, username.IndexOf(@"\"));
                    username = username.Substring(domain.Length + 1, username.Length - domain.Length - 1);
                }
                else
                {
                    domain = System.Environment.MachineName;
                }

                tokenHandle = IntPtr.Zero;

                // The interactive logon type with the default provider is requested; on success
                // tokenHandle receives the user's token.
                bool returnValue = LogonUser(ref username, ref domain, ref password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref tokenHandle);

                if (returnValue == false)
                {
                    // The error code is read straight after the failed call, before other interop
                    // can change it. GetErrorMessage runs before the failure line, so if it
                    // throws, only the catch's message is printed.
                    int errorCode = Marshal.GetLastWin32Error();
                    String errorMessage = GetErrorMessage(errorCode);

                    Console.WriteLine("Unable to validate user. Verify that the credentials supplied are correct.");
                    if (VerboseMode == true)
                    {
                        Console.WriteLine(errorMessage);
                    }
                }
                else
                {
                    UserValid = true;
                }

                // Only a successful logon leaves a non-zero token, which is closed here because
                // nothing else uses it.
                if (!(tokenHandle == IntPtr.Zero))
                {
                    CloseHandle(tokenHandle);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from GetErrorMessage, is printed and leaves
                // UserValid false, so the exit code is 1.
                Console.WriteLine("Exception occurred. " + ex.Message);
            }

            // Exit code 0 only after a successful logon; a failed one has already printed its
            // message in the try block.
            if (UserValid == true)
            {
                Console.WriteLine("User is valid.");
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Asks the system message table for the text of errorCode in the default language (0),
        /// with inserts ignored. A zero return from FormatMessage means no text was produced, and
        /// it is raised as an exception for Main's catch to report.
        /// </summary>
        public static string GetErrorMessage(int errorCode)
        {
            int FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x100;
            int FORMAT_MESSAGE_IGNORE_INSERTS = 0x200;
            int FORMAT_MESSAGE_FROM_SYSTEM = 0x1000;

            // With FORMAT_MESSAGE_ALLOCATE_BUFFER set, FormatMessage treats this nSize as a
            // minimum allocation rather than a cap.
            int messageSize = 255;

            string lpMsgBuf = "";
            int dwFlags = FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS;

            IntPtr ptrlpSource = default(IntPtr);
            IntPtr prtArguments = default(IntPtr);

            ptrlpSource = IntPtr.Zero;
            var intRetVal = FormatMessage(dwFlags, ref ptrlpSource, errorCode, 0, ref lpMsgBuf, messageSize, ref prtArguments);
            if (intRetVal == 0)
            {
                throw new Exception("Failed to format message for error code " + errorCode.ToString() + ". ");
            }

            return lpMsgBuf;

        }

    }
}
