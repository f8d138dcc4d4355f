/*
 * Converts amounts between units through one static rate lookup shared by all subclasses; it
 * returns ConversionRatio.Default until provide_rate replaces it.
 */
namespace project.domain.accounting
{
    public delegate ConversionRatio RateTable(UnitOfMeasure unitCurrency, UnitOfMeasure referenceCurrency);

    public abstract class SimpleUnitOfMeasure : UnitOfMeasure
    {
        private static RateTable rate_table = (x, y) => ConversionRatio.Default;

        public abstract string pretty_print(double amount);

        /// <summary>
        /// The ratio is looked up again on each call, so rates set later by provide_rate apply here
        /// too.
        /// </summary>
        public double convert(double amount, UnitOfMeasure other) => rate_table(this, other).applied_to(amount);

        public static void provide_rate(RateTable current_rates) => rate_table = current_rates;
    }
}
