/*
 * Passes status text, progress-bar changes, the active interface name and a finish flag from a
 * running process to whatever handlers are attached to the public events. It can also pause the
 * process with a modal dialog. Each raiser first checks its event for subscribers, so a raise with
 * none attached does nothing. The wtmessage overloads pick a raiser by MessageType, and the params
 * forms build their text with String.Format. The uint progress overloads cast to int and forward
 * to the int forms.
 */
using System;
using System.Windows.Forms;

namespace ixvotec
{

    public class ixvotec
    {
        // **************************************************************************
        // GLOBAL VARIABLE DEFINITIONS *********************************************
        private bool allowStepByStep;


        // event handler delegates

        public event IInfoEventHandler Wtinfo;
        public event IErrorEventHandler Wterror;
        public event IWarningEventHandler Wtwarning;
        public event IDebugEventHandler Wtdebug;
        public event IEnableTestProgressBar IEnableTestProgressBar;
        public event IDisableTestProgressBar IDisableTestProgressBar;
        public event IUpdateProgressBar IUpdateProgressBar;
        public event IActiveInterfaceName IActiveInterfaceName;
        public event ProcessFinished OnProcessFinished;

        // ************************************************************************
        // PUBLIC PROPERTIES AND METHODS ******************************************

        public ixvotec()
        {
            // Step-by-step starts off, so stop() returns at once until a caller sets
            // AllowStepByStep to true.
            allowStepByStep = false;
        }

        public bool AllowStepByStep
        {
            get { return allowStepByStep; }
            set { allowStepByStep = value; }
        }


        // MESSAGE METHODS *********************************************************

        public void wtmessage(string message, MessageType type, params object[] args)
        {
             // A MessageType value outside the four named cases matches no branch, so nothing is
             // raised. The args are passed along unformatted, and the chosen raiser does the
             // formatting.
             switch (type)
             {
                case MessageType.Info:
                    wtinfo(message, args);
                    break;
                case MessageType.Error:
                    wterror(message, args);
                    break;
                case MessageType.Warning:
                    wtwarning(message, args);
                    break;
                case MessageType.Debug:
                    wtdebug(message, args);
                    break;
             }
        }

        /// <summary>
        /// With no args, the text goes to the plain overloads and is raised as given without
        /// String.Format, so literal braces such as "{x}" need no escaping here.
        /// </summary>
        public void wtmessage(string message, MessageType type)
        {
            switch (type)
            {
                case MessageType.Info:
                    wtinfo(message);
                    break;
                case MessageType.Error:
                    wterror(message);
                    break;
                case MessageType.Warning:
                    wtwarning(message);
                    break;
                case MessageType.Debug:
                    wtdebug(message);
                    break;
            }
        }

        public void wtinfo(string s, params object[] args)
        {

            // String.Format fills numbered placeholders from args, e.g. ("Step {0} of {1}", 2, 5)
            // gives "Step 2 of 5". A placeholder index with no matching arg throws FormatException
            // before any handler is called.
            if (Wtinfo != null) Wtinfo(String.Format( s, args));
        }

        public void wtinfo(string s)
        {
            // The null check means raising with no subscribers is a no-op rather than a
            // NullReferenceException.
            if (Wtinfo != null) Wtinfo(s);
        }

        public void wterror(string s, params object[] args)
        {
            if (Wterror != null) Wterror(String.Format(s, args));
        }

        public void wterror(string s)
        {
            if (Wterror != null) Wterror(s);
        }

        public void wtwarning(string s, params object[] args)
        {
            if (Wtwarning != null) Wtwarning(String.Format(s, args));
        }

        public void wtwarning(string s)
        {
            if (Wtwarning != null) Wtwarning(s);
        }

        public void wtdebug(string s, params object[] args)
        {
            if (Wtdebug != null) Wtdebug(String.Format(s,args));
        }

        public void wtdebug(string s)
        {
            if (Wtdebug != null) Wtdebug(s);
        }


        // TEST PROGRESS BAR METHODS ***********************************************

        // enables the test progress bar
        public void pbenable(int maxVal)
        {
            if (IEnableTestProgressBar != null) IEnableTestProgressBar(maxVal);
        }

        public void pbenable(uint maxVal)
        {
            // In an unchecked context, a value above int.MaxValue wraps to a negative number, e.g.
            // 4294967295 becomes -1.
            pbenable((int)maxVal);
        }

        // disables the test progress bar
        public void pbdisable()
        {
            if (IDisableTestProgressBar != null) IDisableTestProgressBar();

        }

        // updates test progress bar
        public void pbupdate(int val)
        {
            // The value reaches handlers unchanged and is not checked against the maximum given to
            // pbenable.
            if (IUpdateProgressBar != null) IUpdateProgressBar(val);
        }

        public void pbupdate(uint val)
        {
            pbupdate((int)val);
        }

        // active interface name

        public void ActiveInterfaceName(string interfcaeName)
        {
            if (IActiveInterfaceName != null) IActiveInterfaceName(interfcaeName);
        }

        public void ProcessFinished(bool wasError)
        {
            // Handlers get the caller's error flag as is and decide themselves how to report a
            // failed run.
            if (OnProcessFinished != null) OnProcessFinished(wasError);
        }

        // STEP BY STEP  *********************************************************

        public void stop()
        {
            // When step-by-step is off, the call returns here without showing anything.
            if (!allowStepByStep) return;
            // MessageBox.Show is modal and blocks the calling thread until OK is pressed, which is
            // what produces the pause.
            System.Windows.Forms.MessageBox.Show("Press 'OK' to continue...", "Stopped!", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void stop(string explanation)
        {
            if (!allowStepByStep) return;
            // This gives the same blocking pause, but the body text is the caller's explanation.
            System.Windows.Forms.MessageBox.Show(explanation, "Stopped!", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


    }
}
