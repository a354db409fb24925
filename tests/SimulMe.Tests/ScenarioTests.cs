using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SimulMe.Tests
{
    public class ScenarioTests : IDisposable
    {
        Plan plan = new Plan();

        // la lecture d'un fichier remontre la fenêtre principale : fermée, elle ne prend pas les clics des tests suivants
        public void Dispose()
        {
            plan.fenetre.Dispose();
        }

        Scenario declencheurAlternativeTerminal(out Declencheur dec, out Alternative alt, out Terminal ter)
        {
            Scenario scenar = plan.nouveauScenario();
            dec = new Declencheur(new Point(100, 20), false, plan.parametres.Controls, plan.dessin, plan.tp, plan.fenetre, scenar, 3, 2000, 1);
            alt = new Alternative(new Point(100, 150), 4, null, plan.parametres.Controls, plan.dessin, plan.tp, plan.fenetre, scenar);
            ter = new Terminal(new Point(100, 300), plan.parametres.Controls, plan.dessin, plan.tp, plan.fenetre, scenar);
            scenar.ajouter(dec);
            scenar.ajouter(alt);
            scenar.ajouter(ter);
            return scenar;
        }

        [Fact]
        public void unScenarioEnregistreEstReluAvecLesMemesComposantsEtLiens()
        {
            Declencheur dec; Alternative alt; Terminal ter;
            Scenario scenar = declencheurAlternativeTerminal(out dec, out alt, out ter);
            plan.relier(scenar, dec, alt);
            plan.relier(scenar, alt, ter);
            plan.relier(scenar, alt, ter);
            dec.nom = "Départ & <suite>";
            string fichier = Path.GetTempFileName();
            scenar.save(fichier, 0, 0);

            Scenario relu = new Scenario(fichier, 0, 0, plan.parametres.Controls, plan.dessin, plan.fenetre, plan.tp, plan.dessin, 700, 1000);
            string fichier2 = Path.GetTempFileName();
            relu.save(fichier2, 0, 0);

            string texte = File.ReadAllText(fichier);
            Assert.Contains("<prioriteInitiale>1</prioriteInitiale>", texte);
            Assert.Equal(3, texte.Split(new[] { "<indiceComposantOutput>" }, System.StringSplitOptions.None).Length - 1);
            // un déclencheur immédiat prend l'heure de son chargement
            string sansHoraire = "<horaireDepart>[^<]*</horaireDepart>";
            Assert.Equal(Regex.Replace(texte, sansHoraire, ""), Regex.Replace(File.ReadAllText(fichier2), sansHoraire, ""));
            Assert.True(relu.check().All(ic => ic.VerificationValide));

            // un fichier incomplet : la fenêtre de chargement se ferme et la fenêtre principale revient
            File.WriteAllText(fichier2, "<Scenario><nom>");
            Assert.ThrowsAny<System.Xml.XmlException>(() => new Scenario(fichier2, 0, 0, plan.parametres.Controls, plan.dessin, plan.fenetre, plan.tp, plan.dessin, 700, 1000));
            Assert.False(Scenario.FormChargement.Visible);
            Assert.True(plan.fenetre.Visible);
        }

        [Fact]
        public void laVerificationSignaleLeDeclencheurEtLaSortieManquants()
        {
            Declencheur dec; Alternative alt; Terminal ter;
            Scenario scenar = declencheurAlternativeTerminal(out dec, out alt, out ter);
            scenar.remove(dec);
            plan.relier(scenar, alt, ter);

            List<string> erreurs = scenar.check().Where(ic => !ic.VerificationValide).Select(ic => ic.texte).ToList();

            Assert.Contains(Static.dicoInfoCheck[InfoCheck.CodeCheck.pasDeDeclencheur], erreurs);
            Assert.Contains(Static.dicoInfoCheck[InfoCheck.CodeCheck.pasEntrant], erreurs);
            Assert.Single(erreurs, e => e == Static.dicoInfoCheck[InfoCheck.CodeCheck.pasSortantOui] || e == Static.dicoInfoCheck[InfoCheck.CodeCheck.pasSortantNon]);
            Assert.False(scenar.estOk());
        }
    }
}
