/*
 * Video page for C# Intermediate; going back opens CSharpIFirstPage.
 */
namespace Project.CSharp.Intermidiate
{
    public class CSharpIVideo : VideoPage
    {
        public CSharpIVideo()
            : base("C# Intermediate", () => new CSharpIFirstPage())
        {
        }
    }
}
