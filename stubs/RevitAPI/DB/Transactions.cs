// Stand-in for the Revit API (Autodesk.Revit.DB): transactions, sub-transactions and groups with their state.
// Changes are made at once on the in-memory model; RollBack takes back the elements added and deleted since the start
// (not the changes of their values).
namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Uninitialized = 0,
        Started = 1,
        RolledBack = 2,
        Committed = 3,
        Pending = 4,
        Error = 5,
        Proceed = 6
    }

    /// <summary>The shared life cycle: Start, then Commit or RollBack once.</summary>
    public abstract class TransactionBase : IDisposable
    {
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private List<KeyValuePair<ElementId, Element>> _elementsAtStart;

        protected TransactionBase(Document document, string name)
        {
            Document = document;
            Name = name ?? string.Empty;
        }

        public Document Document { get; }
        protected string Name { get; set; }
        public bool IsValidObject => Document != null;

        public TransactionStatus GetStatus() => _status;

        public bool HasStarted() => _status == TransactionStatus.Started;

        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;

        protected TransactionStatus DoStart()
        {
            if (_status == TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction has already been started.");
            }

            _status = TransactionStatus.Started;
            _elementsAtStart = Document?.SnapshotElements();
            return _status;
        }

        protected TransactionStatus DoEnd(TransactionStatus end)
        {
            if (_status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            }

            _status = end;
            if (end == TransactionStatus.RolledBack)
            {
                Document?.RestoreElements(_elementsAtStart);
            }

            return _status;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
            {
                DoEnd(TransactionStatus.RolledBack);
            }
        }
    }

    public class Transaction : TransactionBase
    {
        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();

        public Transaction(Document document, string name = null) : base(document, name)
        {
        }

        public string GetName() => Name;

        public void SetName(string name) => Name = name;

        public TransactionStatus Start() => DoStart();

        public TransactionStatus Start(string name)
        {
            Name = name;
            return DoStart();
        }

        /// <summary>
        /// Commits. The failure preprocessor, if set, is handed the failures the stand-in records (none), and may still
        /// ask for a roll back.
        /// </summary>
        public TransactionStatus Commit()
        {
            IFailuresPreprocessor preprocessor = _failureHandlingOptions.GetFailuresPreprocessor();
            if (preprocessor != null && preprocessor.PreprocessFailures(new FailuresAccessor(Name)) == FailureProcessingResult.ProceedWithRollBack)
            {
                return DoEnd(TransactionStatus.RolledBack);
            }

            return DoEnd(TransactionStatus.Committed);
        }

        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            _failureHandlingOptions = options;
            return Commit();
        }

        public TransactionStatus RollBack() => DoEnd(TransactionStatus.RolledBack);

        public TransactionStatus RollBack(FailureHandlingOptions options) => RollBack();

        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureHandlingOptions = options;
    }

    public class SubTransaction : TransactionBase
    {
        public SubTransaction(Document document) : base(document, null)
        {
        }

        public TransactionStatus Start() => DoStart();

        public TransactionStatus Commit() => DoEnd(TransactionStatus.Committed);

        public TransactionStatus RollBack() => DoEnd(TransactionStatus.RolledBack);
    }

    public class TransactionGroup : TransactionBase
    {
        public TransactionGroup(Document document, string name = null) : base(document, name)
        {
        }

        public string GetName() => Name;

        public void SetName(string name) => Name = name;

        public TransactionStatus Start() => DoStart();

        public TransactionStatus Start(string name)
        {
            Name = name;
            return DoStart();
        }

        public TransactionStatus Commit() => DoEnd(TransactionStatus.Committed);

        /// <summary>Commits the group as one undo step.</summary>
        public TransactionStatus Assimilate() => DoEnd(TransactionStatus.Committed);

        public TransactionStatus RollBack() => DoEnd(TransactionStatus.RolledBack);
    }
}
