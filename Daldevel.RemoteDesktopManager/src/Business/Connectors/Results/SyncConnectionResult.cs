using System.Collections.Generic;
using System.Threading;

namespace Daldevel.RemoteDesktopManager.Business.Connectors.Results
{
    /// <summary>
    /// What one or more synchronizer tasks found, bound to the data source and repository they ran
    /// on. It is complete when every task has marked itself completed.
    /// </summary>
    public class SyncConnectionResult
    {
        private readonly List<SyncConnectionAction> actions = new List<SyncConnectionAction>();
        private int completedTaskCount;

        public SyncConnectionResult(int taskCount, string dataSourceId, string repositoryId)
        {
            TaskCount = taskCount;
            DataSourceId = dataSourceId;
            RepositoryId = repositoryId;
        }

        public int TaskCount { get; }

        public int CompletedTaskCount => completedTaskCount;

        public string DataSourceId { get; }

        public string RepositoryId { get; }

        public SyncConnectionAction[] Actions
        {
            get
            {
                lock (actions)
                {
                    return actions.ToArray();
                }
            }
        }

        public void AddAction(SyncConnectionAction action)
        {
            lock (actions)
            {
                actions.Add(action);
            }
        }

        public void CompleteTask()
        {
            Interlocked.Increment(ref completedTaskCount);
        }
    }
}
