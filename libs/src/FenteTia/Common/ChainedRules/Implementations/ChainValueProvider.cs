using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.Common.ChainedRules.Implementations
{
    /// <summary>
    /// One link of a chain of responsibility: when <see cref="Predicate"/> accepts the input, <see cref="ValueProvider"/>
    /// answers; otherwise the input passes to <see cref="NextValueProvider"/>. With no link accepting, the result is the
    /// default of <typeparamref name="TOut"/>.
    /// </summary>
    public class ChainValueProvider<TIn, TOut> : IValueProvider<TIn, TOut>
    {
        public Func<TIn, bool> Predicate { get; set; }

        public IValueProvider<TIn, TOut> ValueProvider { get; set; }

        public IValueProvider<TIn, TOut> NextValueProvider { get; set; }

        public TOut Provide(TIn item)
        {
            if (Predicate != null && Predicate(item))
            {
                return ValueProvider.Provide(item);
            }

            if (NextValueProvider != null)
            {
                return NextValueProvider.Provide(item);
            }

            return default;
        }
    }
}
