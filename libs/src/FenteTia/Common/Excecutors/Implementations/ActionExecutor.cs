using Autodesk.Revit.UI;
using FenteTia.Common.Excecutors.Interfaces;

namespace FenteTia.Common.Excecutors.Implementations
{
    /// <summary>
    /// Runs actions of a modeless window in the host's API context: each one is queued and an external event asks the
    /// host to run the queue.
    /// </summary>
    public class ActionExecutor : IExecutor<Action>, IExternalEventHandler
    {
        private readonly Queue<Action> _tasks = new Queue<Action>();
        private readonly ExternalEvent _externalEvent;

        public ActionExecutor(UIApplication uiApp)
        {
            UiApp = uiApp;
            _externalEvent = ExternalEvent.Create(this);
        }

        public UIApplication UiApp { get; }

        public void ExecuteWithExternalEvent(Action task)
        {
            if (task == null)
            {
                return;
            }

            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }

            _externalEvent.Raise();
        }

        /// <summary>Runs the queued actions in order (called by the host).</summary>
        public void Execute(UIApplication app)
        {
            while (true)
            {
                Action task;
                lock (_tasks)
                {
                    if (_tasks.Count == 0)
                    {
                        return;
                    }

                    task = _tasks.Dequeue();
                }

                task();
            }
        }

        public string GetName() => nameof(ActionExecutor);

        public void Dispose() => _externalEvent.Dispose();
    }
}
