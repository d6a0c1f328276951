// Stand-in for the Windows Task Scheduler library (Microsoft.Win32.TaskScheduler), for running the
// custom actions without Windows. A registered task is written as a text file named after the task,
// in the folder that TASKS_DIR names (default: "tasks" in the current folder).
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskCreation { CreateOrUpdate }

    public enum TaskLogonType { Group }

    public class Task { }

    public class TaskService : IDisposable
    {
        internal static string File(string task) => Path.Combine(Environment.GetEnvironmentVariable("TASKS_DIR") ?? "tasks", task);

        public TaskFolder RootFolder { get; } = new TaskFolder();

        public Task GetTask(string taskPath) => System.IO.File.Exists(File(taskPath)) ? new Task() : null;

        public TaskDefinition NewTask() => new TaskDefinition();

        public void Dispose() { }
    }

    public class TaskFolder
    {
        public Task RegisterTaskDefinition(string path, TaskDefinition td, TaskCreation createType, string userId, string password, TaskLogonType logonType)
        {
            var lines = new List<string>
            {
                "User: " + userId + " (" + logonType + ")",
                "Description: " + td.RegistrationInfo.Description,
                "Author: " + td.RegistrationInfo.Author,
                "DisallowStartIfOnBatteries: " + td.Settings.DisallowStartIfOnBatteries,
                "StopIfGoingOnBatteries: " + td.Settings.StopIfGoingOnBatteries,
                "StopOnIdleEnd: " + td.Settings.IdleSettings.StopOnIdleEnd,
                "ExecutionTimeLimit: " + td.Settings.ExecutionTimeLimit,
                "Hidden: " + td.Settings.Hidden
            };
            td.Triggers.ForEach(trigger => lines.Add("Trigger: " + trigger));
            td.Actions.ForEach(action => lines.Add(("Action: " + action.Path + " " + action.Arguments).TrimEnd()));
            Directory.CreateDirectory(Path.GetDirectoryName(TaskService.File(path)));
            System.IO.File.WriteAllLines(TaskService.File(path), lines);
            return new Task();
        }
    }

    public class TaskDefinition
    {
        public RegistrationInfo RegistrationInfo = new RegistrationInfo();
        public List<Trigger> Triggers = new List<Trigger>();
        public List<ExecAction> Actions = new List<ExecAction>();
        public TaskSettings Settings = new TaskSettings();
    }

    public class RegistrationInfo { public string Description, Author; }

    public class TaskSettings
    {
        public bool DisallowStartIfOnBatteries = true, StopIfGoingOnBatteries = true, Hidden;
        public IdleSettings IdleSettings = new IdleSettings();
        public TimeSpan ExecutionTimeLimit = TimeSpan.FromDays(3);
    }

    public class IdleSettings { public bool StopOnIdleEnd = true; }

    public abstract class Trigger { }

    public class TimeTrigger : Trigger
    {
        readonly DateTime start;
        public RepetitionPattern Repetition = new RepetitionPattern();

        public TimeTrigger() : this(DateTime.Now) { }

        public TimeTrigger(DateTime startBoundary) { start = startBoundary; }

        public override string ToString() => "TimeTrigger start " + start.ToString("s") + " repeat every " + Repetition.Interval;
    }

    public class RepetitionPattern { public TimeSpan Interval; }

    public class LogonTrigger : Trigger
    {
        public override string ToString() => "LogonTrigger";
    }

    public class ExecAction
    {
        public string Path, Arguments;

        public ExecAction(string path, string arguments = null) { Path = path; Arguments = arguments; }
    }
}
