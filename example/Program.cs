// Does the installer's part: makes a Session holding the given properties and calls one custom action.
// Usage: Example.exe ACTION [NAME=VALUE ...]
using System;
using Microsoft.Deployment.WindowsInstaller;

namespace CustomAction1
{
    static class Program
    {
        static int Main(string[] args)
        {
            var session = new Session();
            for (int i = 1; i < args.Length; i++)
            {
                string[] property = args[i].Split(new[] { '=' }, 2);
                session[property[0]] = property[1];
            }
            var result = (ActionResult)typeof(CustomActions).GetMethod(args[0]).Invoke(null, new object[] { session });
            Console.WriteLine(args[0] + ": " + result);
            return (int)result;
        }
    }
}
