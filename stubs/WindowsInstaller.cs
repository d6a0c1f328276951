// Stand-in for Windows Installer's Microsoft.Deployment.WindowsInstaller: only what the custom
// actions use, for running them without Windows Installer.
using System;
using System.Collections.Generic;

namespace Microsoft.Deployment.WindowsInstaller
{
    public enum ActionResult { Success }

    [AttributeUsage(AttributeTargets.Method)]
    public class CustomActionAttribute : Attribute { }

    public class Session
    {
        readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        // An unset property reads as an empty string, as in Windows Installer.
        public string this[string property]
        {
            get { return properties.TryGetValue(property, out string value) ? value : ""; }
            set { properties[property] = value; }
        }
    }
}
