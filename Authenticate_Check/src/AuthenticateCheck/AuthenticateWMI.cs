/*
 * Creates and fills a WMI class on the local machine. The constructor builds the scope path from
 * the COMPUTERNAME variable plus a namespace. Init drops any class of that name together with its
 * instances, then defines it again with one string property per record name. UpdateWMI writes one
 * instance per call. Init must run first, because UpdateWMI binds to the class by name and assigns
 * values by position to the names given at construction.
 */
using Intel.Security;
using System;
using System.Management;

namespace AuthenticateCheck
{
    public class AuthenticateWMI
    {
        private readonly string SERVER_STRING;
        private string _className;
        private string[] _record;

        public AuthenticateWMI(string nameSpace, string className, string[] record)
        {
            SERVER_STRING = @"\\" + Environment.GetEnvironmentVariable("COMPUTERNAME") + nameSpace;
            _className = className;
            _record = record;
        }

        public void Init()
        {
            //Deletes existing class
            try
            {
                // Failures while deleting, such as the class not existing yet on a first run, are
                // swallowed so that creation still proceeds.
                using (ManagementClass mc = new ManagementClass(new ManagementScope(SERVER_STRING),
                                                                new ManagementPath(_className), new ObjectGetOptions()))
                {
                    using (ManagementObjectCollection instances = mc.GetInstances())
                    {
                        foreach (ManagementObject instance in instances)
                        {
                            instance.Delete();
                        }
                    }
                    mc.Delete();
                }
            }
            catch
            { };


            //Creates new class
            using (ManagementClass newClass = new ManagementClass(SERVER_STRING, string.Empty, null))
            {
                newClass["__Class"] = _className;

                foreach (string s in _record)
                {
                    newClass.Properties.Add(s, CimType.String, false);
                }

                // The Key qualifier on the first record name makes that property's value the
                // identity of each instance.
                newClass.Properties[_record[0]].Qualifiers.Add("Key", true);
                newClass.Put();
            }
        }

        public void UpdateWMI(string[] record)
        {
            using (ManagementClass mc = new ManagementClass(new ManagementScope(SERVER_STRING),
                                                            new ManagementPath(_className), new ObjectGetOptions()))
            {
                ManagementObject newInstance = mc.CreateInstance();
                int n = 0;
                foreach (string s in record)
                {
                    // Values map by position: record[n] goes to the n-th name from the
                    // constructor, so a record longer than that list throws
                    // IndexOutOfRangeException.
                    newInstance[_record[n]] = s;
                    n++;
                }

                newInstance.Put();
            }
        }

    }
}
