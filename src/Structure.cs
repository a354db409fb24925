using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace SimuClickGraph
{
    //Tableau qui gère le placement des différents éléments.
    //size : représente la taille du tableau
    public class TabStructure
    {
        //Tableau sur lequel on inscrit les composants
        //Cette zone représente l'emplacement de chaque composant
        //Le tableau n'est pas homogène les lignes n'ont pas la même taille léarguer car plus ou moins de composant 
        //peuvent être inscrit sur une ligne spécifique
        private ComposantMacro[,] tab;
        
        //position lignes se trouve en y par rapport au début
        private int [] tabPositionLigne;

        //occupation des couloir vertical de chaque coter des composants
        private int[,] occupationCouloirVertGauche;

        //pour les couloir de droite
        private int[,] occupationCouloirVertDroite;

        //couloir horizontale en dessous des composant de départ
        private int[,] occupationCouloirHorDepart;

        //pour les couloir horizontale au dessus des composant d'arrivée
        private int[,] occupationCouloirHorArrivee;
                
        private int size;
        private int espaceEntreLigne;
        private int espaceEntreColonne;

        private int largeurColonne;
        private List<ComposantMacro> listeZoneGraphique;

        public TabStructure(int _size, int _espaceEntreLigne, int _espaceEntreColonne, int _largeurColonne, List<ComposantMacro> _listeZoneGraphique)
        {
            size = _size;
            tab = new ComposantMacro[size, size];
            occupationCouloirVertGauche = new int[size, size];
            occupationCouloirVertDroite = new int[size, size];
            occupationCouloirHorDepart = new int[size, size];
            occupationCouloirHorArrivee = new int[size, size];
            tabPositionLigne = new int[size];
            espaceEntreLigne = _espaceEntreLigne;
            espaceEntreColonne = _espaceEntreColonne;
            largeurColonne = _largeurColonne;
            listeZoneGraphique = _listeZoneGraphique;
        }

        //retourne la hauteur la plus grande de la ligne indice
        public int HauteurLigne(int indice)
        {
            int max = 0;
            for (int i = 0; i < size; i++)
            {
                if (tab[i, indice] != null) max = Math.Max(max, tab[i, indice].donneHauteur());
            }
            return max;
        }

        //retourne la position du composant cm dans la struc tabulaire
        private POINT positionCm(ComposantMacro cm)
        {
            POINT pt = new POINT();
            for (int indCol = 0; indCol < size; indCol++)
            {
                for (int indLigne = 0; indLigne < size; indLigne++)
                {
                    if (tab[indCol, indLigne] != null)
                        if (tab[indCol, indLigne] == cm)
                        {
                            pt.x = indCol;
                            pt.y = indLigne;
                            return pt;
                        }
                }//ligne
            }//colonne
            pt.x = -1;
            pt.y = -1;
            return pt;
        }

        //trouve la premiere colonne entièrement libre
        private int trouveColonneLibre()
        {
            int indCol = 0;
            bool enRecherche = true;
            while ((enRecherche) && (indCol < size))
            {
                int indLigne = 0;
                bool coloneVide = true;
                while ((indLigne < size) & coloneVide)
                {
                    if (tab[indCol, indLigne] != null)
                    {
                        coloneVide = false;
                    }
                    else indLigne++;

                }
                if (coloneVide) enRecherche = false;
                else indCol++;
            }
            if (indCol >= size)
                return -1;
            else return indCol;
        }

        public void ajouterDeclencheur(Declencheur dec)
        {
            //recherche ou inscrit le déclencheur (premier colonne libre)
            int indCol = trouveColonneLibre();

            tab[indCol, 0] = dec;
            dec.setInscritDansTableau(indCol, 0);
        }

        //decaleBas d'une ligne depuis indice
        private void decaleBas(int indice)
        {
            for (int indCol = 0; indCol < size; indCol++)
            {
                int index = size - 2; //l'avant derniereligne est celle d'en dessous tjs vide
                while (index >= indice)
                {
                    if (tab[indCol, index] != null) tab[indCol, index].setInscritDansTableau(indCol, index + 1);
                    tab[indCol, index + 1] = tab[indCol, index];
                    index -= 1;
                }
            }
            for (int index = 0; index < size; index++) tab[index, indice] = null;
        }

        //decalage vers la droite à partir de indice
        private void decaleDroite(int indice)
        {
            int indCol = size - 2;
            while (indCol >= indice)
            {
                for (int indLigne = 0; indLigne < size; indLigne++)
                {
                    tab[indCol + 1, indLigne] = tab[indCol, indLigne];
                    if (tab[indCol, indLigne] != null) tab[indCol, indLigne].setInscritDansTableau(indCol + 1, indLigne);
                }
                indCol -= 1;
            }
            for (int index = 0; index < size; index++) tab[indice, index] = null;
        }

        //tend à faire descendre les hériteurs vers leur père
        //et à les mettres sur la même ligne
        public bool tasseHeritier(ZoneGraphique pere, ZoneGraphique fils)
        {
            Console.WriteLine("PX " + pere.X + " PY " + pere.Y + " FX " + fils.X + " FY " + fils.Y);
            bool depBas = false;
            if (pere.X == fils.X)
            {
                if (pere.Y + 1 < fils.Y)
                {
                    if (tab[pere.X, pere.Y + 1] == null)
                    {
                        tab[pere.X, pere.Y + 1] = fils;
                        tab[fils.X, fils.Y] = null;
                        fils.setInscritDansTableau(pere.X, pere.Y + 1);
                        return true;
                    }
                }
            }
            if (pere.X + 1 == fils.X)
            {
                if (pere.Y + 1 < fils.Y)
                {
                    if (tab[pere.X + 1, pere.Y + 1] == null)
                    {
                        tab[pere.X + 1, pere.Y + 1] = fils;
                        tab[fils.X, fils.Y] = null;
                        fils.setInscritDansTableau(pere.X + 1, pere.Y + 1);
                        return true;
                    }
                }
            }
            return depBas;
        }

        //ajoute les hériterus du composant pere dans la structure tabulaire
        //ils doivent être dans la ligne en dessous ou décaler vers la droite d'abord
        public void ajouteHeritier(ComposantMacro pere, List<ComposantMacro> lFils)
        {
            //on élimine les fils déjà affectés
            int index = 0;
            while (index < lFils.Count)
            {
                if (lFils[index].estInscritTableau) lFils.RemoveAt(index);
                else index++;
            }
            if (lFils.Count > 0) //s'il reste des fils on les affectent
            {
                POINT pos = positionCm(pere);
                if (pos.x >= 0 && pos.y >= 0) //on a trouvé le père 
                {
                    if (tab[pos.x, pos.y + 1] != null) //il faut décaler la ligne d'en dessous d'un cran
                    {
                        decaleBas(pos.y + 1);
                    }
                    if (lFils.Count > 1)
                    {
                        for (int index2 = 1; index2 < lFils.Count; index2++) //si plusieurs fils à ajouté à partir de pos.x
                        {
                            if (tab[pos.x + index2, pos.y + 1] != null)
                                decaleDroite(pos.x + index2);
                        }
                    }
                    for (index = 0; index < lFils.Count; index++) //on affecte les fils et on leur dit leur position dans le tableau
                    {
                        tab[pos.x + index, pos.y + 1] = lFils[index];
                        lFils[index].setInscritDansTableau(pos.x + index, pos.y + 1);

                    }
                }
            }
        }

        //indice de colonne courant d'insertion d'élement sans père
        int colonneIndiceLibre=-1;

        //ajout d'un élément qui n'a ni fils ni père
        public void ajoutLibre(ComposantMacro cm)
        {
            if (colonneIndiceLibre == -1) colonneIndiceLibre = trouveColonneLibre();

            int indice = 0;
            while (tab[colonneIndiceLibre, indice] != null)
            {
                indice++;
                if (indice >= this.size)
                //si on dépasse le nombre d'éléments dans la colonne on prend la colonnne suivante 
                {
                    indice = 0;
                    colonneIndiceLibre++;
                    if (colonneIndiceLibre >= size)
                    {
                        throw new Exception("Trop d'éléments libres");
                    }
                }
            }
            tab[colonneIndiceLibre, indice] = cm;
        }//fin ajoutLibre

        //retourne les position du premier couloir vertical à gauche de la colonne indiceColonne 
        private int donneXCouloirGaucheBackTurn(int indiceColonne, int yDepart, int yArrivee)
        {
            //largeur de la colonne
            int tmpX = (indiceColonne + 1) * largeurColonne + ((indiceColonne + 1) * 2 - 1) * espaceEntreColonne;
            int nouvX = tmpX - largeurColonne / 2 - 5;
            return nouvX;
        }

        //retourne le x du premier couloir vertical à droite de la colonne indiceColonne 
        private int donneXCouloirDroiteBackTurn(int indiceColonne, int yDepart, int yArrivee)
        {
            //largeur de la colonne
            int tmpX = (indiceColonne + 1) * largeurColonne + ((indiceColonne + 1) * 2 - 1) * espaceEntreColonne;
            int nouvX = tmpX + largeurColonne / 2 + 5;
            return nouvX;
        }
        //retourne les position du premier couloir vertical à gauche de la colonne indiceColonne 
        private int donneXCouloirGauche(int indiceColonne, int yDepart, int yArrivee)
        {
            if (yDepart < 0
                || yArrivee < 0)
                return -1;
            else
            {
                //largeur de la colonne
                int tmpX = (indiceColonne + 1) * largeurColonne + ((indiceColonne + 1) * 2 - 1) * espaceEntreColonne;
                int nouvX = tmpX - largeurColonne / 2 - espaceEntreColonne;
                int maxOcc = 0;
                //marque l'occupation
                for (int indLigne = Math.Min(yDepart, yArrivee); indLigne <= Math.Max(yDepart, yArrivee); indLigne++)
                {
                    occupationCouloirVertGauche[indLigne, indiceColonne]++;
                    maxOcc = Math.Max(occupationCouloirVertGauche[indLigne, indiceColonne], maxOcc);
                }
                nouvX += maxOcc * 2;
                return nouvX;
            }

        }

        //retourne le x du premier couloir vertical à droite de la colonne indiceColonne 
        private int donneXCouloirDroite(int indiceColonne, int yDepart, int yArrivee)
        {
            if (yDepart < 0
                || yArrivee < 0)
                return -1;

            else
            {
                //largeur de la colonne
                int tmpX = (indiceColonne + 1) * largeurColonne + ((indiceColonne + 1) * 2 - 1) * espaceEntreColonne;
                int nouvX = tmpX + largeurColonne / 2 + espaceEntreColonne;
                int maxOcc = 0;
                //marque l'occupation
                for (int indLigne = Math.Min(yDepart,yArrivee); indLigne <= Math.Max(yDepart,yArrivee); indLigne++)
                {
                    occupationCouloirVertDroite[indLigne, indiceColonne]++;
                    maxOcc = Math.Max(occupationCouloirVertDroite[indLigne, indiceColonne], maxOcc);
                }
                nouvX -= maxOcc * 2;
                return nouvX;
            }

        }

        private int donneXCouloir(int indiceColonne, int xDepart, int yDepart, int yArrivee)
        {
            //largeur de la colonne
            int tmpX = (indiceColonne + 1) * largeurColonne + ((indiceColonne + 1) * 2 - 1) * espaceEntreColonne;
            if (xDepart > tmpX)
            {
                return donneXCouloirDroite(indiceColonne, yDepart, yArrivee);
            }
            else
            {
                return donneXCouloirGauche(indiceColonne, yDepart, yArrivee);
            }
        }

        private int donneXCouloirBackTurn(int indiceColonne, int xDepart, int yDepart, int yArrivee)
        {
            //largeur de la colonne
            int tmpX = (indiceColonne + 1) * largeurColonne + ((indiceColonne + 1) * 2 - 1) * espaceEntreColonne;
            if (xDepart > tmpX)
            {
                return donneXCouloirDroiteBackTurn(indiceColonne, yDepart, yArrivee);
            }
            else
            {
                return donneXCouloirGaucheBackTurn(indiceColonne, yDepart, yArrivee);
            }
        }

        //retourne le y du couloir en dessous de la ligne indiceLigne
        private int donneYCouloirDepart(int indiceLigne, int xDepart, int xArrivee)
        {
            if (xDepart < 0
                || xArrivee < 0)
                return -1;

            else
            {
                int nouvY = tabPositionLigne[indiceLigne + 1] - espaceEntreLigne - 5;
                int maxOcc = 0;
                //marque l'occupation
                for (int indCol = Math.Min(xDepart, xArrivee); indCol <= Math.Max(xDepart, xArrivee); indCol++)
                {
                    occupationCouloirHorDepart[indiceLigne, indCol]++;
                    maxOcc = Math.Max(occupationCouloirHorDepart[indiceLigne, indCol], maxOcc);
                }
                nouvY -= maxOcc * 2;
                return nouvY;
            }

        }

        //retourne le y du couloir au dessus de la ligne indiceLigne
        private int donneYCouloirArrivee(int indiceLigne, int xDepart, int xArrivee)
        {
            if (xDepart < 0
                || xArrivee < 0)
                return -1;

            else
            {
                int nouvY = tabPositionLigne[indiceLigne] - espaceEntreLigne + 5;
                int maxOcc = 0;
                //marque l'occupation
                for (int indCol = Math.Min(xDepart, xArrivee); indCol <= Math.Max(xDepart, xArrivee); indCol++)
                {
                    occupationCouloirHorArrivee[indiceLigne, indCol]++;
                    maxOcc = Math.Max(occupationCouloirHorArrivee[indiceLigne, indCol], maxOcc);
                }
                nouvY += maxOcc * 2;
                return nouvY;
            }
        }

        public void positionneElement()
        {
            //réinitialisation
            foreach (ComposantMacro cm in listeZoneGraphique)
            {
                cm.razCalculDescendance();
                cm.razInscriptionTableau();
            }

            //sur tous les déclencheur
            foreach (ComposantMacro declencheur in listeZoneGraphique)
            {
                if (declencheur is Declencheur)
                {
                    ajouterDeclencheur((Declencheur)declencheur);
                    declencheur.inscritDescendance(this);
                }
            }
            List<Transition> listeTransition = new List<Transition>();
            //sur toutes les zones et transitions
            foreach (ComposantMacro cm in listeZoneGraphique)
            {
                if (cm is ZoneGraphique)
                {
                    //on regarde si elle n'est pas inscrite on l'ajoute dans l'espace libre
                    if (!cm.estDescendanceCalculée)
                    {
                        ajoutLibre(cm);
                    }
                }
                else
                {
                    if (cm is Transition)
                    {
                        Transition t = (Transition)cm;

                        t.razPointIntermédiaire();

                        listeTransition.Add(t);
                    }
                }
            }

            //chaque zone présente dans le tableau reçoit sa position
            for (int indiceColonne = 0; indiceColonne < size; indiceColonne++)
            {
                for (int indiceLigne = 0; indiceLigne < size; indiceLigne++)
                {
                    if (tab[indiceColonne, indiceLigne] != null)
                    {
                        if (tab[indiceColonne, indiceLigne] is ZoneGraphique)
                        {
                            tab[indiceColonne, indiceLigne].setInscritDansTableau(indiceColonne, indiceLigne);
                        }
                    }
                }
            }

            bool rapprochementFait = true;
            while (rapprochementFait)
            {
                rapprochementFait = false;
                foreach (ComposantMacro cm in listeZoneGraphique)
                {
                    if (cm is ZoneGraphique)
                    {
                        ZoneGraphique zg = (ZoneGraphique)cm;
                        rapprochementFait = rapprochementFait || zg.RapprochePère(this);
                    }
                }
            }
            
            //les lignes doivent commencer à la même horizontal

            int[] tabHauteurLigne = new int[size];
            for (int i = 0; i < size; i++)
            {
                tabHauteurLigne[i] = HauteurLigne(i);
            }

            // affectation des lignes
            tabPositionLigne[0] = espaceEntreLigne;

            for (int i = 1; i < size; i++)
            {
                tabPositionLigne[i] = tabPositionLigne[i - 1] + tabHauteurLigne[i - 1] + (int)(espaceEntreLigne * 1.5);
            }


            //on ajoute les composants à leur coordonnéees
            //affectation des positions en x
            for (int indiceColonne = 0; indiceColonne < size; indiceColonne++)
            {
                int nbElementsTraites = 0;
                for (int indiceLigne = 0; indiceLigne < size; indiceLigne++)
                {
                    if (tab[indiceColonne, indiceLigne] != null)
                    {
                        if (tab[indiceColonne, indiceLigne] is ZoneGraphique)
                        {
                            nbElementsTraites++;
                            ZoneGraphique zg = (ZoneGraphique)(tab[indiceColonne, indiceLigne]);//on créé le graphisme
                            int tmpX;
                            int tmpY;
                            tmpX = (indiceColonne + 1) * largeurColonne + ((indiceColonne + 1) * 2 - 1) * espaceEntreColonne;
                            tmpY = tabPositionLigne[indiceLigne];
                            zg.localiser(tmpX, tmpY);
                        }

                    }
                }
            }

            //on créé les couloirs des transitions
            foreach (Transition t in listeTransition)
            {
                ComposantMacro compDepart = t.donneDepart();
                ComposantMacro compDest = t.donneDestination();
                Point pDepart = t.donneCoordonneesDepart();
                Point pArrivee = t.donneCoordonneesArrivee();
                //on va chercher leur position dans le tableau
                POINT posDep = positionCm(compDepart);
                POINT posArr = positionCm(compDest);

                int couloirHautY = this.donneYCouloirDepart(posDep.y, posDep.x, posArr.x);
                int couloirBasY = this.donneYCouloirArrivee(posArr.y, posDep.x, posArr.x);

                if (posDep.x == posArr.x)//on est sur la même colonne
                {

                    if (posArr.y > posDep.y)
                    {
                        if (posDep.y + 1 == posArr.y) //sur les lignes consécutive
                        {
                            if (pDepart.X != pArrivee.X)
                            {
                                int nouvY = donneYCouloirDepart(posDep.y, posDep.x, posArr.x);
                                t.insertPoint(0, new Point(pDepart.X, nouvY));
                                t.insertPoint(1, new Point(pArrivee.X, nouvY));
                                t.insertPoint(2, new Point(pArrivee.X, nouvY));
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                            //on regarde s'il y a quelque chose entre le depart et l'arrivée
                            bool encombrement = false;
                            int index = 1;
                            while (!encombrement && (posDep.y + index < posArr.y))
                            {
                                if (tab[posDep.x, posDep.y + index] != null) encombrement = true;
                                index++;
                            }
                            //si pb d'encombrement on fait un couloir à droite
                            if (encombrement)
                            {
                                int nouvX = donneXCouloir(posDep.x, pDepart.X, posDep.y, posArr.y);
                                t.insertPoint(0, new Point(pDepart.X, couloirHautY));
                                t.insertPoint(1, new Point(nouvX, couloirHautY));
                                t.insertPoint(2, new Point(nouvX, couloirBasY));
                                t.insertPoint(3, new Point(pArrivee.X, couloirBasY));
                            }
                            else
                            {
                                //pas de pb d'encombrement on fait une transition directe
                                //les cas limites : départ et arrivée sur le même compo
                                if (pDepart.X != pArrivee.X)
                                {
                                    int nouvY = donneYCouloirDepart(posDep.y, posDep.x, posArr.x);
                                    t.insertPoint(0, new Point(pDepart.X, nouvY));
                                    t.insertPoint(1, new Point(pArrivee.X, nouvY));
                                    t.insertPoint(2, new Point(pArrivee.X, nouvY));
                                }
                                else
                                {
                                }


                            }
                        }
                    }
                    else //if (posArr.y > posDep.y) 
                    {

                        int nouvX;
                        //si l'arrivée est sur le même composant on fait un retr
                        if (posDep.y == posArr.y)
                        {
                            nouvX = donneXCouloirBackTurn(posDep.x, pDepart.X, posDep.y, posArr.y);
                        }
                        else
                        {
                            nouvX = donneXCouloir(posDep.x, pDepart.X, posDep.y, posArr.y);
                        }
                        t.insertPoint(0, new Point(pDepart.X, couloirHautY));
                        t.insertPoint(1, new Point(nouvX, couloirHautY));
                        t.insertPoint(2, new Point(nouvX, couloirBasY));
                        t.insertPoint(3, new Point(pArrivee.X, couloirBasY));
                    }

                }
                else
                //déplacement colonnes
                {
                    int nouvX;
                    if (posDep.x < posArr.x)
                    {
                        nouvX = donneXCouloirGauche(posArr.x, posDep.y, posArr.y);
                    }
                    else
                    {
                        nouvX = donneXCouloirDroite(posArr.x, posDep.y, posArr.y);
                    }
                    t.insertPoint(0, new Point(pDepart.X, couloirHautY));
                    t.insertPoint(1, new Point(nouvX, couloirHautY));
                    t.insertPoint(2, new Point(nouvX, couloirBasY));
                    t.insertPoint(3, new Point(pArrivee.X, couloirBasY));


                }


            }//fin foreach

        }

    }
}
