using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimulMe.Tests
{
    /// <summary>
    /// Une zone de dessin et un panneau de paramètres comme ceux de la fenêtre principale, pour construire des scénarios.
    /// </summary>
    class Plan
    {
        public FPrincipale fenetre;
        public ControlContainer dessin;
        public Panel parametres;
        public ToolTip tp = new ToolTip();

        public Plan()
        {
            Fixture.init();
            fenetre = new FPrincipale();
            SplitContainer sc = new SplitContainer();
            sc.Size = new Size(1000, 700);
            fenetre.Controls.Add(sc);
            dessin = new ControlContainer(sc.Panel1, 0);
            sc.Panel1.Controls.Add(dessin);
            parametres = new Panel();
            sc.Panel2.Controls.Add(parametres);
            IntPtr poignee = fenetre.Handle;
        }

        public Scenario nouveauScenario()
        {
            return new Scenario("Test", parametres.Controls, fenetre, tp);
        }

        /// <summary> Le premier point du composant où une transition peut partir (ou arriver). </summary>
        public static Point pointLiable(ZoneGraphique zg, bool sortie)
        {
            Rectangle r = zg.donneRectangle();
            for (int y = 0; y < r.Height; y++)
                for (int x = 0; x < r.Width; x++)
                    if (sortie ? zg.estLinkableDeclencheur(new Point(x, y)) : zg.estLinkableReception(new Point(x, y)))
                        return new Point(x, y);
            return new Point(-1, -1);
        }

        public Transition relier(Scenario scenar, ZoneGraphique depart, ZoneGraphique arrivee)
        {
            Transition tr = new Transition(parametres.Controls, fenetre, tp, dessin, depart, pointLiable(depart, true), scenar);
            tr.addDestination(arrivee, pointLiable(arrivee, false));
            scenar.ajouter(tr);
            return tr;
        }
    }
}
