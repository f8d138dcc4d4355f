namespace project.domain.accounting
{
    /// <summary>
    /// The factor that turns an amount in one unit into the same amount in another.
    /// </summary>
    public class ConversionRatio
    {
        /// <summary>
        /// One to one.
        /// </summary>
        public static readonly ConversionRatio Default = new ConversionRatio(1);

        private readonly double ratio;

        public ConversionRatio(double ratio)
        {
            this.ratio = ratio;
        }

        public double applied_to(double amount)
        {
            return amount * ratio;
        }
    }
}
