/*
 * Empty entry point: Main receives arguments but does nothing with them.
 */
namespace VseriesCalLibrary
{
    class Program
    {
        static void Main(string[] args)
        {
            
        }
    }
}
