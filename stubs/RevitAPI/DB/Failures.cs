// Stand-in for the Revit API (Autodesk.Revit.DB): failure processing of a transaction's commit.
namespace Autodesk.Revit.DB
{
    public enum FailureSeverity
    {
        None = 0,
        Warning = 1,
        Error = 2,
        DocumentCorruption = 3
    }

    public enum FailureProcessingResult
    {
        Continue = 0,
        ProceedWithRollBack = 1,
        ProceedWithCommit = 2,
        WaitForUserInput = 3
    }

    public enum FailureResolutionType
    {
        Invalid = -1,
        Default = 0,
        DeleteElements = 1,
        UnlockConstraints = 2,
        SkipElements = 3
    }

    /// <summary>Identifies a kind of failure by its GUID.</summary>
    public class FailureDefinitionId : IEquatable<FailureDefinitionId>
    {
        public FailureDefinitionId(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public bool Equals(FailureDefinitionId other) => other is not null && other.Guid == Guid;
        public override bool Equals(object obj) => Equals(obj as FailureDefinitionId);
        public override int GetHashCode() => Guid.GetHashCode();
        public static bool operator ==(FailureDefinitionId a, FailureDefinitionId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(FailureDefinitionId a, FailureDefinitionId b) => !(a == b);
    }

    public static class BuiltInFailures
    {
        public static class CutFailures
        {
            public static FailureDefinitionId CannotCutGeometry { get; } = Make(1);
            public static FailureDefinitionId CantCutHostWithInstance { get; } = Make(2);
            public static FailureDefinitionId CannotCutInstanceOut { get; } = Make(3);
            public static FailureDefinitionId CannotCutInstanceOutError { get; } = Make(4);
            public static FailureDefinitionId CannotCutInstanceOutGen { get; } = Make(5);
            public static FailureDefinitionId CannotCutInstanceOutGenError { get; } = Make(6);
            public static FailureDefinitionId CannotCutInstanceOutGenWarn { get; } = Make(7);
            public static FailureDefinitionId CannotCutInstanceOutWarn { get; } = Make(8);
            public static FailureDefinitionId CutoutNotCuttingAnything { get; } = Make(9);
            public static FailureDefinitionId HostCutoutForInsertionFailure { get; } = Make(10);

            private static FailureDefinitionId Make(int n) => new FailureDefinitionId(new Guid(n, 0xC0, 0x7, new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 }));
        }
    }

    /// <summary>One failure posted during a transaction.</summary>
    public class FailureMessageAccessor
    {
        private readonly List<ElementId> _failingElementIds;

        public FailureMessageAccessor(FailureDefinitionId definitionId, FailureSeverity severity, string description, IEnumerable<ElementId> failingElementIds = null)
        {
            DefinitionId = definitionId;
            Severity = severity;
            Description = description;
            _failingElementIds = failingElementIds?.ToList() ?? new List<ElementId>();
        }

        private FailureDefinitionId DefinitionId { get; }
        private FailureSeverity Severity { get; }
        private string Description { get; }

        public FailureDefinitionId GetFailureDefinitionId() => DefinitionId;
        public FailureSeverity GetSeverity() => Severity;
        public string GetDescriptionText() => Description;
        public ICollection<ElementId> GetFailingElementIds() => _failingElementIds.ToList();
    }

    /// <summary>The failures of the transaction being committed; warnings can be deleted from it.</summary>
    public class FailuresAccessor
    {
        private readonly string _transactionName;
        private readonly List<FailureMessageAccessor> _messages;

        public FailuresAccessor(string transactionName, IEnumerable<FailureMessageAccessor> messages = null)
        {
            _transactionName = transactionName;
            _messages = messages?.ToList() ?? new List<FailureMessageAccessor>();
        }

        public string GetTransactionName() => _transactionName;

        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToList();

        public IList<FailureResolutionType> GetAttemptedResolutionTypes(FailureMessageAccessor message) => new List<FailureResolutionType>();

        public void DeleteWarning(FailureMessageAccessor message)
        {
            if (message.GetSeverity() == FailureSeverity.Warning)
            {
                _messages.Remove(message);
            }
        }

        /// <summary>Marks the failure resolved: it is taken out of the transaction's failures.</summary>
        public void ResolveFailure(FailureMessageAccessor message) => _messages.Remove(message);

        public void DeleteAllWarnings() => _messages.RemoveAll(m => m.GetSeverity() == FailureSeverity.Warning);

        public FailureSeverity GetSeverity() => _messages.Count == 0 ? FailureSeverity.None : _messages.Max(m => m.GetSeverity());
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureHandlingOptions
    {
        private IFailuresPreprocessor _preprocessor;

        public bool ClearAfterRollback { get; private set; }
        public bool DelayedMiniWarnings { get; private set; }
        public bool ForcedModalHandling { get; private set; } = true;

        public IFailuresPreprocessor GetFailuresPreprocessor() => _preprocessor;

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            _preprocessor = preprocessor;
            return this;
        }

        public FailureHandlingOptions SetClearAfterRollback(bool value)
        {
            ClearAfterRollback = value;
            return this;
        }

        public FailureHandlingOptions SetDelayedMiniWarnings(bool value)
        {
            DelayedMiniWarnings = value;
            return this;
        }

        public FailureHandlingOptions SetForcedModalHandling(bool value)
        {
            ForcedModalHandling = value;
            return this;
        }
    }
}
