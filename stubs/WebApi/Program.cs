// Replacement of the real web APIs (PHAPIURL and PacAPIURL), which cannot be had here.
// Usage: dotnet run --project stubs/WebApi [-- --data <file>] [--urls <url>]
using System.IO;

namespace Soldera.ReplacementApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = Path.Combine(Directory.GetCurrentDirectory(), "sample-data.json");
            string urls = "http://127.0.0.1:5080";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                {
                    data = args[++i];
                }
                else if (args[i] == "--urls")
                {
                    urls = args[++i];
                }
            }
            ReplacementApi.Build(data, urls).Run();
        }
    }
}
