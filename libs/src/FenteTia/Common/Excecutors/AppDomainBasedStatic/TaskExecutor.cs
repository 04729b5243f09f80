namespace FenteTia.Common.Excecutors.AppDomainBasedStatic
{
    /// <summary>
    /// Runs model-changing tasks either at once (modal windows) or through the queue of a modeless window. A modeless
    /// window registers the method that queues its tasks under its domain name; the registration is kept as data of
    /// the current application domain, so every module loaded in it finds the same queue.
    /// </summary>
    public static class TaskExecutor
    {
        private const string Prefix = "FenteTia.TaskExecutor.";

        /// <summary>Registers <paramref name="enqueueTask"/> as the queue of the modeless window <paramref name="domainName"/>.</summary>
        public static void SetModellesTaskExecutor(Action<Action> enqueueTask, string domainName)
        {
            AppDomain.CurrentDomain.SetData(Prefix + domainName, enqueueTask);
        }

        /// <summary>
        /// Queues <paramref name="task"/> for the modeless window <paramref name="domainName"/> when one is registered,
        /// otherwise runs it at once.
        /// </summary>
        public static void ExecuteTaskModalOrModless(Action task, string domainName = null)
        {
            if (task == null)
            {
                return;
            }

            if (domainName != null && AppDomain.CurrentDomain.GetData(Prefix + domainName) is Action<Action> enqueueTask)
            {
                enqueueTask(task);
                return;
            }

            task();
        }
    }
}
