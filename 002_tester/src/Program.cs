/*
 * Program entry point that only constructs a Project.Timer, then returns.
 */
using Project;

namespace tester
{
    class Program
    {
        static void Main(string[] args)
        {
			Project.Timer timer = new Project.Timer();
        }
    }
}
