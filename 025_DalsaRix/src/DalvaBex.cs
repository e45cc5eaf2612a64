using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace DalsaRix
{
    /// <summary>
    /// Entry point for plugin discovery and loading. The process bitness picks the path: a 32-bit
    /// process loads plugin DLLs in-process, while a 64-bit process relies on the PluginRunner.exe
    /// helper and KWZamek64 adapters.
    /// </summary>
    public static class DalvaBex
    {
        /// <summary>
        /// Poszukuje pluginów w katalogu z plikami Kernel (DalsaRix.dll)
        /// </summary>
        /// <returns>Zwraca słownik systemu oraz listę pluginów danego systemu</returns>
        public static Dictionary<string, List<ALNOVIAZamek>> DiscoverPlugins()
        {
            // Pobranie architektury bieżącego procesu - 4 oznacza 32 bit
            if (IntPtr.Size == 4)
            {
                // Poszukiwanie dostępnych plików DLL (znajdują się w katalogu jądra)
                return DiscoverPluginsByDll();
            }
            // Proces 64-bitowy
            else
            {
                // Poszukiwanie dostępnych plików do załadowania
                return DiscoverPluginsByRunner();
            }
        }

        /// <summary>
        /// Poszukuje dostępnych metod w plikach DLL
        /// </summary>
        /// <returns>Lista metod znalezionych w plikach</returns>
        private static Dictionary<string, List<ALNOVIAZamek>> DiscoverPluginsByDll()
        {
            //Lista z listami naszych pluginów
            Dictionary<string, List<ALNOVIAZamek>> Plugins = new Dictionary<string, List<ALNOVIAZamek>>();

            // Any concrete type implementing ALNOVIAZamek counts as a plugin and is created with its
            // parameterless constructor; a type without one throws and drops the rest of its file.
            Type TIKWZamek = typeof(ALNOVIAZamek);

            // Wyszukiwanie plików DLL w katalogu i przeszukiwanie ich
            foreach (string File in Directory.GetFiles(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "*.dll"))
            {
                // A file that cannot be loaded, or whose types cannot all be read or instantiated,
                // is skipped whole, including plugins from it that were already added to the
                // dictionary before the exception.
                try
                {
                    // Ładowanie assemblies z katalogu
                    Assembly assemblies = Assembly.LoadFrom(File);

                    // Przeszukujemy ładowany assembly w poszukiwaniu plugina
                    foreach (Type Types in assemblies.GetTypes())
                    {
                        // Sprawdzenie czy typ jest kompatybilny z pluginem (z pominięciem samego interfejsu)
                        if (TIKWZamek.IsAssignableFrom(Types) && !Types.Equals(TIKWZamek))
                        {
                            // Dodanie pluginu do listy jego systemu
                            ALNOVIAZamek Plugin = (ALNOVIAZamek)Activator.CreateInstance(Types);

                            // Several plugins may report the same System value; they all end up in
                            // one list, in file and type enumeration order, so a list is never
                            // empty.
                            if (Plugins.ContainsKey(Plugin.System))
                                Plugins[Plugin.System].Add(Plugin);
                            else
                                Plugins.Add(Plugin.System, new List<ALNOVIAZamek>() { Plugin });
                                
                        }
                    }

                }
                catch
                {
                    // Nie udało się załadować pliku - pomijamy go
                    continue;
                }
            }

            // Returns an empty dictionary, never null, when the directory holds no usable plugin
            // DLLs.
            return Plugins;
        }

        /// <summary>
        /// Poszukuje metod korzystając z programu PluginRunner
        /// </summary>
        /// <returns>Lista metod znalezionych w plikach</returns>
        private static Dictionary<string, List<ALNOVIAZamek>> DiscoverPluginsByRunner()
        {
            //Lista z listami naszych pluginów
            Dictionary<string, List<ALNOVIAZamek>> Plugins = new Dictionary<string, List<ALNOVIAZamek>>();

            // Uruchomienie programu PluginRunner.exe oraz pobranie pluginów
            Process PluginRunner = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "PluginRunner.exe",
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                }
            };

            // Próba uruchomienia PluginRunnera i załadowania wszystkich dostępnych pluginów
            try
            {
                // Uruchomienie PluginRunnera
                PluginRunner.Start();

                // Wysłanie polecenia pobrania dostępnych pluginów
                PluginRunner.StandardInput.WriteLine("List");

                // Wczytanie odpowiedzi z PluginRunnera i dodanie kolejnych kart do bieżącej listy
                //
                // UWAGA!
                // Aby korzystać ze Standard Inputu/Outputu musimy
                // poinformować system iż chcemy wykorzystywać
                // STDIN/STDOUT poprzez przekierowanie.
                string ReaderOutput;
                // Reading stops at the first empty line or end of stream, so the helper must end
                // its list with a blank line (or exit) or this loop blocks. Each line must hold at
                // least three space-separated fields with the third parseable by bool.Parse; a
                // shorter or malformed line throws, and the catch below then returns only the
                // plugins collected before that line.
                while (!string.IsNullOrEmpty(ReaderOutput = PluginRunner.StandardOutput.ReadLine()))
                {
                    // Podział znalezionych kart (podzielone białym znakiem)
                    string[] Card = ReaderOutput.Split(' ');

                    /* Zapisanie nowo znalezionego pluginu
                     * UWAGA!
                     * Istnieje możliwość załadowania
                     * więcej niż jednego pluginu obsługującego
                     * ten sam system - wszystkie trafiają na listę.
                     */
                    if (Plugins.ContainsKey(Card[0]))
                        Plugins[Card[0]].Add(new KWZamek64.KWZamek64(Card[0], Card[1], bool.Parse(Card[2]), false));
                    else
                        Plugins.Add(Card[0], new List<ALNOVIAZamek>() { new KWZamek64.KWZamek64(Card[0], Card[1], bool.Parse(Card[2]), false) });
                }
            }
            // Wystąpienie wyjątku - dołączenie plugina nie powiodło się
            catch { }

            finally
            {
                // Sending "Stop" asks the helper to exit; if it has not exited within 3000 ms it
                // is killed so discovery never hangs on a stuck helper. Any failure here,
                // including a process that never started, is swallowed so the partial dictionary
                // is still returned.
                try
                {
                    // Koniec pracy programu PluginRunner.exe
                    PluginRunner.StandardInput.WriteLine("Stop");

                    // Wystąpienie timeoutu, identyfikujemy jako błąd PluginRunnera i kończymy proces
                    if (!PluginRunner.WaitForExit(3000))
                        PluginRunner.Kill();

                    // Zwolnienie zasobów
                    PluginRunner.Close();
                }
                // Ignorujemy wszystkie wyjątki związane z trybem zamykania klienta PluginRunner
                catch { }
            }

            // Returns an empty dictionary, never null, when the helper cannot be started or lists
            // nothing.
            return Plugins;
        }

        /// <summary>
        /// Ładuje plugin do obsługi systemu o podanej nazwie
        /// </summary>
        /// <param name="system">Nazwa systemu</param>
        /// <param name="subsystem">Nazwa subsystemu</param>
        /// <returns>Załadowany plugin lub null w przypadku błędu</returns>
        public static ALNOVIAZamek LoadPlugin(string system, string subsystem)
        {
            // Pobranie architektury bieżącego procesu - 4 oznacza 32 bit
            if (IntPtr.Size == 4)
            {
                // Ładowanie pluginu z pliku DLL
                return LoadPluginByDll(system, subsystem);
            }
            // Proces 64-bitowy
            else
                return LoadPluginByPluginRunner(system, subsystem);
        }

        /// <summary>
        /// Ładuje dll do obsługi systemu
        /// </summary>
        /// <param name="system">Nazwa systemu</param>
        /// <param name="subsystem">Nazwa subsystemu</param>
        /// <returns>Załadowany plugin lub null w przypadku błędu</returns>
        private static ALNOVIAZamek LoadPluginByDll(string system, string subsystem)
        {
            // Głowny plugin do załadowania
            string MainPlugin = "ZENTENO" + system;

            // Dodatkowa nazwa subsystemu
            if (!String.IsNullOrEmpty(subsystem))
                MainPlugin += "_" + subsystem;

            // Dodanie rozszerzenia
            MainPlugin += ".dll";
            MainPlugin = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), MainPlugin);

            // Sprawdzenie istnienia biblioteki do załadowania
            if (!File.Exists(MainPlugin))
                Console.WriteLine("Brak pliku o nazwie: " + MainPlugin);

            // Typ plugina
            Type TIKWZamek = typeof(ALNOVIAZamek);

            // Próba załadowania plugina
            try
            {
                // Ładowanie assemblies z pliku
                Assembly assemblies = Assembly.LoadFrom(MainPlugin);

                // Przeszukujemy ładowany assembly w poszukiwaniu plugina
                foreach (Type Types in assemblies.GetTypes())
                {
                    // Sprawdzenie czy typ jest kompatybilny z pluginem
                    if (TIKWZamek.IsAssignableFrom(Types) && !Types.Equals(TIKWZamek))
                    {
                        // Zwracamy utworzoną instancję pluginu
                        return (ALNOVIAZamek)Activator.CreateInstance(Types);
                    }
                }

                // Nie znaleziono w assemblach pliku
                return null;
            }
            catch
            {
                // Ładowanie biblioteki nie powiodło się.
                return null;
            }
        }

        /// <summary>
        /// Tworzy plugin obsługiwany przez KWZamek64
        /// </summary>
        /// <param name="system">Nazwa systemu</param>
        /// <param name="subsystem">Nazwa subsystemu</param>
        /// <returns>Załadowany plugin lub null w przypadku błędu</returns>
        private static ALNOVIAZamek LoadPluginByPluginRunner(string system, string subsystem)
        {
            // Próba załadowania plugina
            try
            {
                // No file or helper lookup happens here; the adapter receives the given names
                // directly, with true as its third argument, so an unknown system is only detected
                // if the KWZamek64 constructor throws.
                return new KWZamek64.KWZamek64(system, subsystem, true, false);
            }
            catch
            {
                // Any exception from the adapter constructor becomes null, matching the DLL path's
                // failure result.
                return null;
            }
        }
    }
}
