/*
 * Registers scheduled tasks for a listener program and an updater program, each exposed as a
 * separate installer custom action. Both actions follow the same path: open the local Task
 * Scheduler, skip the work if a task with the fixed name exists, else build a definition and
 * register it for the built-in Users group. GetInstalledPath supplies each executable's full path.
 */
using Microsoft.Deployment.WindowsInstaller;
using System;
using System.IO;
using Microsoft.Win32.TaskScheduler;

namespace CustomAction1
{
    public partial class CustomActions
    {
        const string SERVICE_NAME = "Mobile-To-Mobile";
        const string UPDATES_SERVICE_NAME = "Mobile-To-Mobile Updates";

        const string PATH_64_BIT = @"C:\Program Files (x86)\Vellalor Technologies\MobileToMobile";
        const string PATH_32_BIT = @"C:\Program Files\Vellalor Technologies\MobileToMobile";

        [CustomAction]
        public static ActionResult CustomAction1(Session session)
        {
            // The service is disposed when the using block ends, so the task is built and
            // registered while it is still open.
            using (TaskService ts = new TaskService())
            {
                // A null result means no task has this name; an existing task is kept as it is, so
                // running the installer again does not change it.
                if (ts.GetTask(SERVICE_NAME) == null)
                {
                    //create scheduled task
                    TaskDefinition td = ts.NewTask();
                    td.RegistrationInfo.Description = "Listens for Mobile To Mobile response data";
                    td.RegistrationInfo.Author = "Vellalor Technologies";

                    // This trigger fires once, ten seconds after the action runs, so the listener
                    // starts right after install; the logon trigger starts it in later sessions.
                    td.Triggers.Add(new TimeTrigger(DateTime.Now.Add(TimeSpan.FromSeconds(10))));
                    td.Triggers.Add(new LogonTrigger());
                    td.Actions.Add(new ExecAction(GetInstalledPath("MobileToMobile.exe")));
                    td.Settings.DisallowStartIfOnBatteries = false;
                    td.Settings.StopIfGoingOnBatteries = false;
                    td.Settings.IdleSettings.StopOnIdleEnd = false;
                    // A zero limit means no time limit, so the long-running listener is not
                    // stopped after a set run time.
                    td.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                    td.Settings.Hidden = false;

                    td.RegistrationInfo.Description = "Listens for response data";

                    // The Group logon type with no password runs the task for each logged-on
                    // member of Users.
                    ts.RootFolder.RegisterTaskDefinition(SERVICE_NAME, td, TaskCreation.CreateOrUpdate, @"Builtin\Users", null, TaskLogonType.Group);
                }
            }
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult CustomAction2(Session session)
        {
            using (TaskService ts = new TaskService())
            {
                if (ts.GetTask(UPDATES_SERVICE_NAME) == null)
                {
                    //create scheduled task
                    TaskDefinition td = ts.NewTask();
                    td.RegistrationInfo.Description = "Check MobileToMobile Updates";
                    td.RegistrationInfo.Author = "Vellalor Technologies";

                    // This trigger is set to repeat every two minutes.
                    TimeTrigger tr = new TimeTrigger();
                    tr.Repetition.Interval = TimeSpan.FromMinutes(2); // check every 2 minutes

                    td.Triggers.Add(tr);
                    td.Triggers.Add(new TimeTrigger(DateTime.Now.Add(TimeSpan.FromSeconds(30))));
                    td.Triggers.Add(new LogonTrigger());
                    td.Actions.Add(new ExecAction(GetInstalledPath("AutoUpdater.exe"), "mobiletomobileupdater.ini"));
                    td.Settings.DisallowStartIfOnBatteries = false;
                    td.Settings.StopIfGoingOnBatteries = false;
                    td.Settings.IdleSettings.StopOnIdleEnd = false;
                    td.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                    td.Settings.Hidden = false;

                    td.RegistrationInfo.Description = "Check MobileToMobile Updates";

                    ts.RootFolder.RegisterTaskDefinition(UPDATES_SERVICE_NAME, td, TaskCreation.CreateOrUpdate, @"Builtin\Users", null, TaskLogonType.Group);
                }
            }
            return ActionResult.Success;
        }
        
        static string GetInstalledPath(string file)
        {
            string path;
            // This checks the operating system, not the process, so a 32-bit installer on 64-bit
            // Windows still picks the x86 folder.
            if (Environment.Is64BitOperatingSystem)
            {
                path = Path.Combine(PATH_64_BIT, file);
            } else {
                path = Path.Combine(PATH_32_BIT, file);
            }
            return path;
        }
    }
}
