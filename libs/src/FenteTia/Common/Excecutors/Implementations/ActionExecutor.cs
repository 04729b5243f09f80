using Autodesk.Revit.UI;
using FenteTia.Common.Excecutors.Interfaces;

namespace FenteTia.Common.Excecutors.Implementations
{
    /// <summary>
    /// Runs the tasks of a modeless window in the host's API context: each task is queued and an external event is
    /// raised, whose handler runs the queued tasks in order.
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
            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }

            _externalEvent.Raise();
        }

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

                task?.Invoke();
            }
        }

        public string GetName() => nameof(ActionExecutor);

        public void Dispose() => _externalEvent.Dispose();
    }
}
