// Stand-in for the Windows Task Scheduler library (Microsoft.Win32.TaskScheduler), for running the
// custom actions on a machine without Windows. A registered task is written as a text file named
// after the task, in the folder that TASKS_DIR names (default: "tasks" in the current folder).
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskCreation
    {
        CreateOrUpdate
    }

    public enum TaskLogonType
    {
        Group
    }

    public class Task
    {
    }

    public class TaskService : IDisposable
    {
        internal static string TasksDir
        {
            get { return Environment.GetEnvironmentVariable("TASKS_DIR") ?? "tasks"; }
        }

        public TaskFolder RootFolder { get; } = new TaskFolder();

        public Task GetTask(string taskPath)
        {
            return File.Exists(Path.Combine(TasksDir, taskPath)) ? new Task() : null;
        }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        public void Dispose()
        {
        }
    }

    public class TaskFolder
    {
        public Task RegisterTaskDefinition(string path, TaskDefinition definition, TaskCreation createType, string userId, string password, TaskLogonType logonType)
        {
            var lines = new List<string>
            {
                "User: " + userId + " (" + logonType + ")",
                "Description: " + definition.RegistrationInfo.Description,
                "Author: " + definition.RegistrationInfo.Author,
                "DisallowStartIfOnBatteries: " + definition.Settings.DisallowStartIfOnBatteries,
                "StopIfGoingOnBatteries: " + definition.Settings.StopIfGoingOnBatteries,
                "StopOnIdleEnd: " + definition.Settings.IdleSettings.StopOnIdleEnd,
                "ExecutionTimeLimit: " + definition.Settings.ExecutionTimeLimit,
                "Hidden: " + definition.Settings.Hidden
            };
            foreach (Trigger trigger in definition.Triggers)
                lines.Add("Trigger: " + trigger);
            foreach (ExecAction action in definition.Actions)
                lines.Add("Action: " + action.Path + (action.Arguments == null ? "" : " " + action.Arguments));
            Directory.CreateDirectory(TaskService.TasksDir);
            File.WriteAllLines(Path.Combine(TaskService.TasksDir, path), lines);
            return new Task();
        }
    }

    public class TaskDefinition
    {
        public RegistrationInfo RegistrationInfo { get; } = new RegistrationInfo();
        public List<Trigger> Triggers { get; } = new List<Trigger>();
        public List<ExecAction> Actions { get; } = new List<ExecAction>();
        public TaskSettings Settings { get; } = new TaskSettings();
    }

    public class RegistrationInfo
    {
        public string Description { get; set; }
        public string Author { get; set; }
    }

    public class TaskSettings
    {
        public bool DisallowStartIfOnBatteries { get; set; } = true;
        public bool StopIfGoingOnBatteries { get; set; } = true;
        public IdleSettings IdleSettings { get; } = new IdleSettings();
        public TimeSpan ExecutionTimeLimit { get; set; } = TimeSpan.FromDays(3);
        public bool Hidden { get; set; }
    }

    public class IdleSettings
    {
        public bool StopOnIdleEnd { get; set; } = true;
    }

    public abstract class Trigger
    {
    }

    public class TimeTrigger : Trigger
    {
        readonly DateTime startBoundary;

        public TimeTrigger() : this(DateTime.Now)
        {
        }

        public TimeTrigger(DateTime startBoundary)
        {
            this.startBoundary = startBoundary;
        }

        public RepetitionPattern Repetition { get; } = new RepetitionPattern();

        public override string ToString()
        {
            return "TimeTrigger start " + startBoundary.ToString("s") + " repeat every " + Repetition.Interval;
        }
    }

    public class RepetitionPattern
    {
        public TimeSpan Interval { get; set; }
    }

    public class LogonTrigger : Trigger
    {
        public override string ToString()
        {
            return "LogonTrigger";
        }
    }

    public class ExecAction
    {
        public ExecAction(string path, string arguments = null)
        {
            Path = path;
            Arguments = arguments;
        }

        public string Path { get; }
        public string Arguments { get; }
    }
}
