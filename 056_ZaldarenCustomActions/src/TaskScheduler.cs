/*
 * Manages tasks inside one named Task Scheduler folder through the TaskService singleton.
 * Registering creates the folder when needed, stops a running task of the same name and registers
 * a new definition that runs as LocalSystem at highest privilege; deleting stops and removes the
 * task, then removes the folder once it holds no tasks. The folder is looked up again on every
 * call, so no state is kept beyond its name, and a null folder is treated as absent.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Zaldaren.CustomActions
{
    public sealed class TaskScheduler
    {
        private readonly string folderName;

        private bool Exists => TaskService.Instance.GetFolder(folderName) != null;

        private bool HasTasks
        {
            get
            {
                var folder = TaskService.Instance.GetFolder(folderName);
                return folder != null && folder.AllTasks.Any();
            }
        }

        public TaskScheduler(string folderName)
        {
            this.folderName = folderName;
        }

        public void RegisterScheduledTask(string taskName, string taskDescription, IEnumerable<Trigger> triggers, IEnumerable<Microsoft.Win32.TaskScheduler.Action> actions)
        {
            if (!Exists)
            {
                Create();
            }

            var task = FindTask(taskName);
            // Stopping first ends a running instance before its definition is replaced.
            task?.Stop();

            var taskDefinition = CreateTaskDefinition(taskDescription, triggers, actions);
            RegisterLocalSystemTaskDefinition(taskName, taskDefinition);
        }

        public void DeleteScheduledTask(string taskName)
        {
            if (!Exists)
            {
                return;
            }

            var task = FindTask(taskName);
            // A running instance is stopped before the task is removed.
            task?.Stop();

            DeleteTask(taskName);

            // The folder is deleted only when empty, so other tasks registered there are kept.
            if (!HasTasks)
            {
                Delete();
            }
        }

        private void DeleteTask(string taskName)
        {
            // Passing false means deleting an absent task does not throw.
            TaskService.Instance.GetFolder(folderName)?.DeleteTask(taskName, false);
        }

        private Task FindTask(string taskName)
        {
            var folder = TaskService.Instance.GetFolder(folderName);
            // Names are matched ordinally and case-sensitively; a missing folder gives null.
            return folder?.Tasks.SingleOrDefault(t => t.Name == taskName);
        }

        private Task RegisterLocalSystemTaskDefinition(string taskName, TaskDefinition taskDefinition)
        {
            // The account name is resolved from the well-known LocalSystem SID, so it matches the
            // name Windows uses in its own language.
            var localSystemAccountName = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Translate(typeof(NTAccount)).ToString();

            return TaskService.Instance.GetFolder(folderName)?.RegisterTaskDefinition(
                taskName,
                taskDefinition,
                TaskCreation.CreateOrUpdate,
                localSystemAccountName,
                null,
                TaskLogonType.ServiceAccount,
                null
            );
        }

        private void Create()
        {
            TaskService.Instance.RootFolder.CreateFolder(folderName, null, true);
        }

        private void Delete()
        {
            TaskService.Instance.RootFolder.DeleteFolder(folderName, true);
        }

        private static TaskDefinition CreateTaskDefinition(string taskDescription, IEnumerable<Trigger> triggers, IEnumerable<Microsoft.Win32.TaskScheduler.Action> actions)
        {
            TaskDefinition taskDefinition = TaskService.Instance.NewTask();
            taskDefinition.RegistrationInfo.Description = taskDescription;
            taskDefinition.Principal.RunLevel = TaskRunLevel.Highest; // run as administrator.
            taskDefinition.Settings.DisallowStartIfOnBatteries = false;
            taskDefinition.Settings.StopIfGoingOnBatteries = false;
            taskDefinition.Settings.ExecutionTimeLimit = TimeSpan.Zero; // Never stop task automatically.
            taskDefinition.Settings.IdleSettings.StopOnIdleEnd = false; // don't stop when the computer stops being idle.
            // A failed run is restarted up to three times, one minute apart.
            taskDefinition.Settings.RestartCount = 3;
            taskDefinition.Settings.RestartInterval = TimeSpan.FromMinutes(1);
            taskDefinition.Triggers.AddRange(triggers);
            taskDefinition.Actions.AddRange(actions);
            return taskDefinition;
        }
    }
}
