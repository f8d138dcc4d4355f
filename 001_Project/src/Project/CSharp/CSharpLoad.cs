namespace Project.CSharp
{
    /// <summary>
    /// The choice of C# courses that the Intermediate course's load button opens: the start page's
    /// choice.
    /// </summary>
    public class CSharpLoad : StartPage
    {
    }
}
