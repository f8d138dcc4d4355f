/*
 * Video page for C# Basic; going back opens CSharpBasicForm1.
 */
namespace Project.CSharp.Beginner
{
    public class CSharpBasicVideo : VideoPage
    {
        public CSharpBasicVideo()
            : base("C# Basic", () => new CSharpBasicForm1())
        {
        }
    }
}
