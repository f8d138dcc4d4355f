/*
 * Holds the program entry point; Main's body is empty, so running it exits straight away.
 */
namespace Multimap {
    class Program {
        static void Main(string[] args) {
        }
    }
} 
