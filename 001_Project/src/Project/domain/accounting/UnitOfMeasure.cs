namespace project.domain.accounting
{
    /// <summary>
    /// A unit that amounts are measured in, such as a currency.
    /// </summary>
    public interface UnitOfMeasure
    {
    }
}
