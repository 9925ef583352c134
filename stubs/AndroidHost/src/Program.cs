// Stand-in for the Android device's console (the host's part): `AndroidHost coach|player` runs an app and reads the user's commands.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace AndroidHost
{
    /// <summary>
    /// Starts the app named on the command line (coach, player, an assembly name or a .dll path),
    /// prints its first screen and the command list, then runs one command per console line until
    /// end of input, quit or exit. A line splits into at most three words, so typed or submitted
    /// text keeps its spaces. A HostException prints its message after "??", and a bad command or
    /// number prints the usage.
    /// </summary>
    public static class Program
    {
        private const string Usage = "commands: screen | tap <id> [n] | type <id> <text> | submit <id> <text> | slide <id> <value> | tab <id> <n> | menu <id> | scroll <id> | refresh <id> | back | quit";

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: AndroidHost coach|player|<app assembly name or .dll path>");
                return 2;
            }
            Host host;
            try
            {
                host = Host.Start(Load(args[0]));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot start " + args[0] + ": " + e);
                return 1;
            }
            Console.Write(host.Screen());
            Console.WriteLine(Usage);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit" || line == "exit") break;
                try
                {
                    Console.Write(Execute(host, line));
                }
                catch (HostException e)
                {
                    Console.WriteLine("?? " + e.Message);
                }
                catch (FormatException)
                {
                    Console.WriteLine("?? " + Usage);
                }
                Console.Out.Flush();
            }
            return 0;
        }

        private static Assembly Load(string app)
        {
            switch (app)
            {
                case "coach": app = "TelvaLin.Coach.Droid"; break;
                case "player": app = "TelvaLin.PlayerApp.Droid"; break;
            }
            if (app.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            {
                var path = Path.GetFullPath(app);
                var folder = Path.GetDirectoryName(path);
                AssemblyLoadContext.Default.Resolving += (context, name) =>
                {
                    var candidate = Path.Combine(folder, name.Name + ".dll");
                    return File.Exists(candidate) ? context.LoadFromAssemblyPath(candidate) : null;
                };
                return AssemblyLoadContext.Default.LoadFromAssemblyPath(path);
            }
            return Assembly.Load(new AssemblyName(app));
        }

        /// <summary>Runs one command line and returns the screen after it.</summary>
        public static string Execute(Host host, string line)
        {
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var command = parts[0];
            string Arg(int i) => parts.Length > i ? parts[i] : throw new FormatException();
            int Number(int i) => int.Parse(Arg(i));
            switch (command)
            {
                case "screen": return host.Screen();
                case "tap": return parts.Length > 2 ? host.Tap(Arg(1), Number(2)) : host.Tap(Arg(1));
                case "type": return host.Type(Arg(1), parts.Length > 2 ? parts[2] : string.Empty);
                case "submit": return host.Submit(Arg(1), parts.Length > 2 ? parts[2] : string.Empty);
                case "slide": return host.Slide(Arg(1), Number(2));
                case "tab": return host.Tab(Arg(1), Number(2));
                case "menu": return host.Menu(Arg(1));
                case "scroll": return host.Scroll(Arg(1));
                case "refresh": return host.Refresh(Arg(1));
                case "back": return host.Back();
                default: throw new FormatException();
            }
        }
    }
}
