using System;
using System.Diagnostics;
using System.Reflection;
using BacEye.DynamicResources;
using SyveTor.StringTables;

namespace SyveTor.Views
{
    /// <summary>
    /// Opens the user's mail program with a new message to the support address, naming the
    /// program version in its body.
    /// </summary>
    public class SupportEmail
    {
        public void Send()
        {
            string body = Resources.Support_Email_Baceye_Version + Assembly.GetExecutingAssembly().GetName().Version;
            Process.Start(string.Format("mailto:{0}?subject={1}&body={2}",
                                        ResourceProvider.Resources.SupportEmailAdr,
                                        Uri.EscapeDataString(Resources.Support_Email_Subject),
                                        Uri.EscapeDataString(body)));
        }
    }
}
