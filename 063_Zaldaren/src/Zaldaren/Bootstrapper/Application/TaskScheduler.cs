/*
 * Manages scheduled tasks inside one named folder through the Microsoft.Win32.TaskScheduler
 * library's shared TaskService.Instance. Registering creates the folder on demand, stops any
 * running instance of a same-named task, and then creates or updates the task to run as
 * LocalSystem at the highest run level. Deleting does nothing when the folder is absent; otherwise
 * it stops and removes the task, then removes the folder once it holds no tasks. Each helper looks
 * the folder up again instead of caching it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Microsoft.Win32.TaskScheduler;

namespace Zaldaren.Bootstrapper.Application
{
    internal sealed class TaskScheduler
    {
        private readonly string folderName;

        public TaskScheduler(string folderName)
        {
            this.folderName = folderName;
        }

        private bool Exists => TaskService.Instance.GetFolder(this.folderName) != null;

        private bool HasTasks
        {
            get
            {
                var folder = TaskService.Instance.GetFolder(this.folderName);

                if (folder == null)
                {
                    return false;
                }

                // AllTasks also counts tasks in subfolders, so the folder is kept while any nested
                // task remains.
                return folder.AllTasks.Any();
            }
        }

        public void RegisterScheduledTask(
            string taskName, string taskDescription, IEnumerable<Trigger> triggers, IEnumerable<Action> actions)
        {
            if (!this.Exists)
            {
                this.Create();
            }

            // A running instance is stopped before its definition is replaced; a task that does
            // not exist yields null and is skipped.
            this.FindTask(taskName)?.Stop();

            var taskDefinition = CreateTaskDefinition(taskDescription, triggers, actions);
            this.RegisterLocalSystemTaskDefinition(taskName, taskDefinition);
        }

        public void DeleteScheduledTask(string taskName)
        {
            if (!this.Exists)
            {
                return;
            }

            this.FindTask(taskName)?.Stop();
            // The false argument suppresses the not-found exception, so deleting a task that was
            // never registered does not throw.
            this.DeleteTask(taskName);

            // The folder is removed only when it is empty, so other tasks sharing it survive.
            if (!this.HasTasks)
            {
                this.Delete();
            }
        }

        private void DeleteTask(string taskName)
        {
            TaskService.Instance.GetFolder(this.folderName)?.DeleteTask(taskName, false);
        }

        private Task FindTask(string taskName)
        {
            var folder = TaskService.Instance.GetFolder(this.folderName);

            if (folder == null)
            {
                return null;
            }

            // Tasks holds only this folder's own tasks, and the name match is ordinal and
            // case-sensitive.
            return folder.Tasks.SingleOrDefault(t => t.Name == taskName);
        }

        private Task RegisterLocalSystemTaskDefinition(string taskName, TaskDefinition taskDefinition)
        {
            // The account name is resolved from the LocalSystem SID, so it comes back in the
            // system's language, e.g. NT AUTHORITY\SYSTEM on English Windows.
            var localSystemAccount = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null)
                .Translate(typeof(NTAccount))
                .ToString();

            // CreateOrUpdate overwrites a same-named task, and a service-account logon takes no
            // password. The result is null if the folder has disappeared.
            return TaskService.Instance.GetFolder(this.folderName)?.RegisterTaskDefinition(
                taskName,
                taskDefinition,
                TaskCreation.CreateOrUpdate,
                localSystemAccount,
                null,
                TaskLogonType.ServiceAccount,
                null
            );
        }

        private void Create()
        {
            TaskService.Instance.RootFolder.CreateFolder(this.folderName, null, true);
        }

        private void Delete()
        {
            TaskService.Instance.RootFolder.DeleteFolder(this.folderName, true);
        }

        private static TaskDefinition CreateTaskDefinition(
            string taskDescription, IEnumerable<Trigger> triggers, IEnumerable<Action> actions)
        {
            // Each call builds a fresh definition; the given triggers and actions are appended to
            // an empty task.
            var taskDefinition = TaskService.Instance.NewTask();

            taskDefinition.RegistrationInfo.Description = taskDescription;
            taskDefinition.Principal.RunLevel = TaskRunLevel.Highest;
            // The battery and idle settings keep the task from being blocked or stopped on battery
            // power or when the machine leaves idle.
            taskDefinition.Settings.DisallowStartIfOnBatteries = false;
            taskDefinition.Settings.StopIfGoingOnBatteries = false;
            // A zero time limit means no limit; a failed run is retried up to 3 times, 1 minute
            // apart.
            taskDefinition.Settings.ExecutionTimeLimit = System.TimeSpan.Zero;
            taskDefinition.Settings.IdleSettings.StopOnIdleEnd = false;
            taskDefinition.Settings.RestartCount = 3;
            taskDefinition.Settings.RestartInterval = System.TimeSpan.FromMinutes(1);
            taskDefinition.Triggers.AddRange(triggers);
            taskDefinition.Actions.AddRange(actions);

            return taskDefinition;
        }
    }
}
