using System;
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
