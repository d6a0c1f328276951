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
                string url = "http://api.installreport.example/install/?version=";
                url += session["Version"];
                url += "&action=";
                url += session["Action"];
                url += "&source=";
                url += session["Source"];
                url += "&product=";
                url += session["Product"];
                var request = WebRequest.Create(url);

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
