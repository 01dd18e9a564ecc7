using System;

namespace soldeno.TiddlyMaky.Example
{
    /// <summary>
    /// TiddlyMakyExample.exe FILE [TITLE TEXT]: opens or creates the wiki file, adds an entry when
    /// TITLE and TEXT are given, then lists the entries.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 3)
            {
                Console.Error.WriteLine("usage: TiddlyMakyExample.exe FILE [TITLE TEXT]");
                return 1;
            }

            var wiki = new TiddlyWiki(args[0]);

            if (args.Length == 3)
            {
                wiki.Add(new Tiddler
                {
                    Title = args[1],
                    UnescapedContent = args[2],
                    Creator = Environment.UserName,
                    Modifier = Environment.UserName,
                    Created = DateTime.Now,
                    Modified = DateTime.Now
                });
                wiki.Save();
            }

            foreach (var tiddler in wiki)
            {
                Console.WriteLine("{0} ({1:yyyy-MM-dd HH:mm}): {2}", tiddler.Title, tiddler.Created, tiddler.UnescapedContent);
            }
            Console.WriteLine("{0} entries", wiki.Count);
            return 0;
        }
    }
}
