namespace Project
{
    /// <summary>
    /// What the tester makes; it holds nothing.
    /// </summary>
    public class Timer
    {
    }
}
