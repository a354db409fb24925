using System;
using System.IO;
using System.Windows.Forms;

namespace SimulMe.Tests
{
    /// <summary>
    /// Prépare ce que le démarrage du programme prépare avant de créer un composant.
    /// </summary>
    static class Fixture
    {
        static bool initialise = false;

        public static void init()
        {
            // les paramètres lus par le programme sont ceux des tests, et le client de licence vise cette machine
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "SimulMe.Tests.config"));
            string parametres = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SimulMe", "parametres.txt");
            // au premier appel d'une série, les paramètres des tests repartent de zéro, quoi qu'ait laissé une série interrompue
            if (!initialise || !File.Exists(parametres))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(parametres));
                File.WriteAllText(parametres, "adresseServeurLicence=127.0.0.1:1\n");
            }
            if (initialise) return;
            initialise = true;
            // le programme cherche Ressources/ à côté de l'exécutable ; ici à côté de l'assembly de test
            Static.rep = AppDomain.CurrentDomain.BaseDirectory;
            Static.initTabTouche();
            Static.genereDicoBitmapIcone();
            Alternative.generateTab();
            Declencheur.generateTab();
            Static.listeOrdre = new ListeOrdre();
        }
    }
}
