// Stand-in for the Revit API (Autodesk.Revit.DB): the element collector and the element filters it is given.
using System.Collections;

namespace Autodesk.Revit.DB
{
    /// <summary>Walks the document's elements and keeps those that pass every filter given so far.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _document;
        private readonly ICollection<ElementId> _scope;
        private readonly List<Func<Element, bool>> _conditions = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            _document = document;
        }

        /// <summary>
        /// The elements of a view: the stand-in shows every model element in every view, but for those a temporary
        /// isolation in the view leaves out.
        /// </summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            ICollection<ElementId> isolated = (document.GetElement(viewId) as View)?.TemporaryIsolatedElementIds;
            _conditions.Add(e => !(e is View) && !(e is ElementType) && (isolated == null || isolated.Count == 0 || isolated.Contains(e.Id)));
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) : this(document)
        {
            _scope = elementIds;
        }

        public FilteredElementCollector OfClass(Type type) => Where(e => type.IsInstanceOfType(e));

        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category?.BuiltInCategory == category);

        public FilteredElementCollector OfCategoryId(ElementId categoryId) => Where(e => e.Category != null && e.Category.Id == categoryId);

        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));

        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);

        /// <summary>The elements not owned by a view (every model element: the stand-in has no view-specific ones but views).</summary>
        public FilteredElementCollector WhereElementIsViewIndependent() => Where(e => !(e is View));

        public void Dispose()
        {
        }

        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesElement);

        public FilteredElementCollector Excluding(ICollection<ElementId> ids) => Where(e => !ids.Contains(e.Id));

        public FilteredElementCollector UnionWith(FilteredElementCollector other)
        {
            HashSet<ElementId> mine = new HashSet<ElementId>(ToElementIds());
            HashSet<ElementId> others = new HashSet<ElementId>(other.ToElementIds());
            var union = new FilteredElementCollector(_document, mine.Union(others).ToList());
            return union;
        }

        public IList<Element> ToElements() => Collect().ToList();

        public ICollection<ElementId> ToElementIds() => Collect().Select(e => e.Id).ToList();

        public Element FirstElement() => Collect().FirstOrDefault();

        public ElementId FirstElementId() => FirstElement()?.Id ?? ElementId.InvalidElementId;

        public int GetElementCount() => Collect().Count();

        public IEnumerator<Element> GetElementIterator() => GetEnumerator();

        public IEnumerator<Element> GetEnumerator() => Collect().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private FilteredElementCollector Where(Func<Element, bool> condition)
        {
            _conditions.Add(condition);
            return this;
        }

        private IEnumerable<Element> Collect()
        {
            IEnumerable<Element> source = _scope == null
                ? _document.Elements.ToList()
                : _scope.Select(_document.GetElement).Where(e => e != null).ToList();
            return source.Where(e => _conditions.All(c => c(e)));
        }
    }

    public abstract class ElementFilter
    {
        protected ElementFilter(bool inverted = false)
        {
            Inverted = inverted;
        }

        public bool Inverted { get; }

        public bool PassesElement(Element element) => Passes(element) != Inverted;

        public bool PassesElement(Document document, ElementId id) => PassesElement(document.GetElement(id));

        protected abstract bool Passes(Element element);
    }

    public class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId _categoryId;

        public ElementCategoryFilter(BuiltInCategory category, bool inverted = false) : this(new ElementId(category), inverted)
        {
        }

        public ElementCategoryFilter(ElementId categoryId, bool inverted = false) : base(inverted)
        {
            _categoryId = categoryId;
        }

        public ElementId CategoryId => _categoryId;

        protected override bool Passes(Element element) => element?.Category != null && element.Category.Id == _categoryId;
    }

    public class ElementMulticategoryFilter : ElementFilter
    {
        private readonly HashSet<ElementId> _categoryIds;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted = false)
            : this(categories.Select(c => new ElementId(c)).ToList(), inverted)
        {
        }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds, bool inverted = false) : base(inverted)
        {
            _categoryIds = new HashSet<ElementId>(categoryIds);
        }

        public ICollection<ElementId> GetCategoryIds() => _categoryIds.ToList();

        protected override bool Passes(Element element) => element?.Category != null && _categoryIds.Contains(element.Category.Id);
    }

    public class ElementClassFilter : ElementFilter
    {
        private readonly Type _type;

        public ElementClassFilter(Type type, bool inverted = false) : base(inverted)
        {
            _type = type;
        }

        protected override bool Passes(Element element) => _type.IsInstanceOfType(element);
    }

    public class ElementIsElementTypeFilter : ElementFilter
    {
        public ElementIsElementTypeFilter(bool inverted = false) : base(inverted)
        {
        }

        protected override bool Passes(Element element) => element is ElementType;
    }

    public class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalOrFilter(ElementFilter first, ElementFilter second) : this(new List<ElementFilter> { first, second })
        {
        }

        public LogicalOrFilter(IList<ElementFilter> filters)
        {
            _filters = filters.ToList();
        }

        public IList<ElementFilter> GetFilters() => _filters.ToList();

        protected override bool Passes(Element element) => _filters.Any(f => f.PassesElement(element));
    }

    public class LogicalAndFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalAndFilter(ElementFilter first, ElementFilter second) : this(new List<ElementFilter> { first, second })
        {
        }

        public LogicalAndFilter(IList<ElementFilter> filters)
        {
            _filters = filters.ToList();
        }

        public IList<ElementFilter> GetFilters() => _filters.ToList();

        protected override bool Passes(Element element) => _filters.All(f => f.PassesElement(element));
    }

    /// <summary>Passes the elements whose bounding box meets the outline, grown by the tolerance.</summary>
    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;

        public BoundingBoxIntersectsFilter(Outline outline, bool inverted = false) : this(outline, 0, inverted)
        {
        }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted = false) : base(inverted)
        {
            _outline = outline;
            _tolerance = tolerance;
        }

        protected override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element?.get_BoundingBox(null);
            return box != null && _outline.Intersects(new Outline(box.Min, box.Max), _tolerance);
        }
    }

    /// <summary>Passes the elements whose solids share volume with the solid.</summary>
    public class ElementIntersectsSolidFilter : ElementFilter
    {
        private readonly Solid _solid;

        public ElementIntersectsSolidFilter(Solid solid, bool inverted = false) : base(inverted) => _solid = solid;

        protected override bool Passes(Element element) =>
            element.get_Geometry(new Options())?.SelectMany(g => g is GeometryInstance gi ? gi.GetInstanceGeometry() : (IEnumerable<GeometryObject>)new[] { g })
                .OfType<Solid>().Any(s => s.Intersect(_solid).Volume > 1e-9) ?? false;
    }

    /// <summary>Passes the elements whose bounding box lies inside the outline, grown by the tolerance.</summary>
    public class BoundingBoxIsInsideFilter : ElementFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;

        public BoundingBoxIsInsideFilter(Outline outline, bool inverted = false) : this(outline, 0, inverted)
        {
        }

        public BoundingBoxIsInsideFilter(Outline outline, double tolerance, bool inverted = false) : base(inverted)
        {
            _outline = outline;
            _tolerance = tolerance;
        }

        protected override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element?.get_BoundingBox(null);
            return box != null && _outline.Contains(box.Min, _tolerance) && _outline.Contains(box.Max, _tolerance);
        }
    }

    /// <summary>Gives the value of one parameter of an element, for the filter rules.</summary>
    public class ParameterValueProvider
    {
        public ParameterValueProvider(ElementId parameterId)
        {
            Parameter = parameterId;
        }

        public ElementId Parameter { get; }

        internal Parameter Find(Element element) =>
            element?.Parameters.FirstOrDefault(p => (long)p.Definition.BuiltInParameter == Parameter.Value || p.Id == Parameter);
    }

    public abstract class FilterRule
    {
        public abstract bool ElementPasses(Element element);
    }

    public abstract class FilterStringRuleEvaluator
    {
        public abstract bool Evaluate(string value, string ruleValue, bool caseSensitive);
    }

    public class FilterStringEquals : FilterStringRuleEvaluator
    {
        public override bool Evaluate(string value, string ruleValue, bool caseSensitive) =>
            string.Equals(value ?? string.Empty, ruleValue ?? string.Empty, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
    }

    public class FilterStringContains : FilterStringRuleEvaluator
    {
        public override bool Evaluate(string value, string ruleValue, bool caseSensitive) =>
            (value ?? string.Empty).IndexOf(ruleValue ?? string.Empty, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
    }

    public class FilterStringBeginsWith : FilterStringRuleEvaluator
    {
        public override bool Evaluate(string value, string ruleValue, bool caseSensitive) =>
            (value ?? string.Empty).StartsWith(ruleValue ?? string.Empty, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Compares a string parameter with a value; an element without the parameter fails the rule.</summary>
    public class FilterStringRule : FilterRule
    {
        public FilterStringRule(ParameterValueProvider valueProvider, FilterStringRuleEvaluator evaluator, string ruleString, bool caseSensitive = false)
        {
            ValueProvider = valueProvider;
            Evaluator = evaluator;
            RuleString = ruleString;
            CaseSensitive = caseSensitive;
        }

        public ParameterValueProvider ValueProvider { get; }
        public FilterStringRuleEvaluator Evaluator { get; }
        public string RuleString { get; }
        public bool CaseSensitive { get; }

        public override bool ElementPasses(Element element)
        {
            Parameter parameter = ValueProvider.Find(element);
            return parameter != null && parameter.StorageType == StorageType.String && Evaluator.Evaluate(parameter.AsString(), RuleString, CaseSensitive);
        }
    }

    /// <summary>Passes what the inner rule fails, among the elements that have the parameter.</summary>
    public class FilterInverseRule : FilterRule
    {
        public FilterInverseRule(FilterRule innerRule)
        {
            InnerRule = innerRule;
        }

        public FilterRule InnerRule { get; }

        public override bool ElementPasses(Element element)
        {
            if (InnerRule is FilterStringRule stringRule && stringRule.ValueProvider.Find(element) == null)
            {
                return false;
            }

            return !InnerRule.ElementPasses(element);
        }
    }

    public class ElementParameterFilter : ElementFilter
    {
        private readonly List<FilterRule> _rules;

        public ElementParameterFilter(FilterRule rule, bool inverted = false) : this(new List<FilterRule> { rule }, inverted)
        {
        }

        public ElementParameterFilter(IList<FilterRule> rules, bool inverted = false) : base(inverted)
        {
            _rules = rules.ToList();
        }

        protected override bool Passes(Element element) => element != null && _rules.All(r => r.ElementPasses(element));
    }
}
