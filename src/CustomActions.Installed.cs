using System;
using System.Net;
using Microsoft.Deployment.WindowsInstaller;
namespace CustomAction1
{
    public partial class CustomActions
    {
        [CustomAction]
        public static ActionResult Installed(Session session)
        {
            try
            {
                string postData = "http://api.installreport.example/install/?version=";
                postData += session["Version"];
                postData += "&action=";
                postData += session["Action"];
                postData += "&source=";
                postData += session["Source"];
                postData += "&product=";
                postData += session["Product"];
                var request = WebRequest.Create(postData);

                request.Method = "POST";
                request.GetResponse();
            }
            catch (ArgumentException) { }
            catch (System.FormatException) { }
            catch (System.OverflowException) { }
            catch (System.Net.ProtocolViolationException) { }
            catch (System.Net.WebException) { }

            return ActionResult.Success;
        }
    }
}
