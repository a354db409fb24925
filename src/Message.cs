/*
 * Holds short help notices, each made of a title, a body text, a blink code from
 * FPrincipale.CodeClignotage and two integers, Duree and Repetition, all fixed when the object is
 * built and exposed read-only. The static properties form a catalogue. Each getter builds and
 * returns a new Message, so every read yields a fresh instance carrying the same values. The
 * string properties named subString... return one-line fragments. The detail messages near the end
 * concatenate these fragments into indented lists of what the user can do next. Every catalogue
 * entry passes 500 for Duree and 10 for Repetition.
 */
using System;

class Message
{
    #region attributs
    /// <summary>
    /// Title and body are stored exactly as passed; neither constructor checks for null or empty
    /// text, so whatever was given comes back unchanged from Titre and Contenu.
    /// </summary>
    string _titre;
    string _message;
    /// <summary>
    /// Blink code attached to the notice: the two-argument constructor forces it to rien, while the
    /// five-argument constructor copies whatever value the caller supplies.
    /// </summary>
    FPrincipale.CodeClignotage _cClignotage;
    /// <summary>
    /// Both integers start at 0 through their initializers; that is the value they keep under the
    /// two-argument constructor, which never assigns them.
    /// </summary>
    int _duree=0;
    int _repetition=0;
    #endregion

    #region constructeurs
    /// <summary>
    /// Short form for a notice with text only: title and body are copied, the blink code is set to
    /// rien, and Duree and Repetition stay 0 from the field initializers.
    /// </summary>
    public Message(string titre, string message)
    {
        _titre = titre;
        _message = message;
        _cClignotage = FPrincipale.CodeClignotage.rien;
    }

    /// <summary>
    /// Full form, used by every catalogue entry in this class; all five values are copied without
    /// validation, so zero or negative Duree and Repetition are accepted as given.
    /// </summary>
    public Message(string titre, string message, FPrincipale.CodeClignotage cClignotage,int duree, int repetition)
    {
        _titre = titre;
        _message = message;
        _cClignotage = cClignotage;
        _duree = duree;
        _repetition = repetition;
    }
    #endregion

    #region interface publique
    /// <summary>
    /// None of the accessors has a setter and no method writes the fields after construction, so a
    /// Message always reports the values chosen when it was created.
    /// </summary>
    public string Titre
    {
        get { return _titre; }
    }

    /// <summary>
    /// The body text carries its own layout: \n line breaks and \t tabs are embedded in the string,
    /// as in the option lists of msg3options and its two variants.
    /// </summary>
    public string Contenu
    {
        get { return _message; }
    }

    public FPrincipale.CodeClignotage CClignotage
    {
        get { return _cClignotage; }
    }

    /// <summary>
    /// Duree and Repetition return the stored integers as they are, with no conversion; in the
    /// catalogue below they are 500 and 10 for every entry.
    /// </summary>
    public int Duree
    {
        get { return _duree; }
    }

    public int Repetition
    {
        get { return _repetition; }
    }

    #endregion

    #region Sommaire

    /// <summary>
    /// Because the getter runs new Message(...) on each access, two reads of msgAccueil give two
    /// distinct objects: comparing them with == compares references and yields false, although all
    /// their properties are equal.
    /// </summary>
    public static Message msgAccueil
    {
        get
        {
            return new Message("Bienvenue !", "L'assistant Simul'Me vous guide lors de vos premiers pas.\nLes options générales vous sont données en cliquant sur le bouton accueil.\nPour obtenir des informations sur un élément, cliquez dessus, son activités en fonction de ses paramètres, est détaillé dans l'encart en bas à droite.",FPrincipale.CodeClignotage.assistant, 500, 10);
        }
    }

    /// <summary>
    /// Carries CodeClignotage.declencheur; msgQueFaire just below reuses the same blink code with a
    /// different title and body.
    /// </summary>
    public static Message msgPropositionDeclencheur
    {
        get
        {
            return new Message("Déclencheur = entrée", "Le déclencheur correspond au point d'entrée dans votre scénario de macros.\n Sélectionnez l'îcone clignotante, puis positionnez-la sur la page.", FPrincipale.CodeClignotage.declencheur, 500, 10);
        }
    }
    public static Message msgQueFaire
    {
        get
        {
            return new Message("Que faire ?", "Vous vous demandez ce que vous pouvez-faire ? En cliquant sur le fond blanc du scénario à gauche, l'assistant vous propose de nouvelles options.", FPrincipale.CodeClignotage.declencheur, 500, 10);
        }
    }

    /// <summary>
    /// The three option-count notices differ only in text and all carry rien: three insertions
    /// here, transitions and a breakpoint added in the five-option version, and only the breakpoint
    /// added in the four-option version.
    /// </summary>
    public static Message msg3options
    {
        get
        {
            return new Message("3 options", "Vous disposez actuellement de 3 options :\n\t-  insérer une action à réaliser\n\t- insérer une alternative dans le déroulement du scénario\n\t- insérer un autre déclencheur\n\nCliquez sur suivant pour obtenir plus de détails.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msg5optionsAvecTransition
    {
        get
        {
            return new Message("5 options", "Vous disposez actuellement de 5 options :\n\t- insérer une action à réaliser\n\t- insérer une alternative dans le déroulement du scénario\n\t-  insérer un autre déclencheur\n\t- relier des éléments entre eux avec des transitions\n\t- positionner un point d'arrêt\n\nCliquez sur suivant pour obtenir plus de détails.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msg4optionsSansTransitions
    {
        get
        {
            return new Message("4 options", "Vous avez actuellement 4 options :\n\t- insérer une action à réaliser\n\t-  insérer une alternative dans le déroulement du scénario\n\t-  insérer un autre déclencheur\n\t- positionner un point d'arrêt\n\nCliquez sur suivant pour obtenir plus de détails.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    /// <summary>
    /// The Proposition notices for action, alternative, terminal and transition each carry the
    /// blink code that matches their subject: action, alternative, terminale and transition
    /// respectively.
    /// </summary>
    public static Message msgPropositionActions
    {
        get
        {
            return new Message("Action = clavier / souris", "Les actions sont composées de tâches. Chaque tâche permet la réalisation d'actions clavier ou souris.", FPrincipale.CodeClignotage.action, 500, 10);
        }
    }

    public static Message msgPropositionAlternative
    {
        get
        {
            return new Message("Alternative = choix", "Les alternatives permettent de prendre un chemin au lieu d'un autre dans l'exécution du scénario.", FPrincipale.CodeClignotage.alternative, 500, 10);
        }
    }

    public static Message msgPropositionTerminal
    {
        get
        {
            return new Message("Terminal = fin", "Un terminal arrête aussitôt le scénario une fois qu'il est atteind", FPrincipale.CodeClignotage.terminale, 500, 10);
        }
    }

    public static Message msgPropositionTransition
    {
        get
        {
            return new Message("Transition = enchaînement", "Les transitions relient les différentes étapes d'un scénario entre elles. Toutes les options d'entrée ou de sortie des éléments doivent être reliées par des transitions.", FPrincipale.CodeClignotage.transition, 500, 10);
        }
    }

    /// <summary>
    /// By contrast, every notice named Inséré or Insérée, from here down to msgTransitionInsérée,
    /// passes rien and so has no blink code attached.
    /// </summary>
    public static Message msgDeclencheurInséré
    {
        get
        {
            return new Message("Déclencheur = entrée", "Maintenant, dans la fenêtre de droite, indiquez sous quelle condition l'interprétation de votre scénario débute.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }


    public static Message msgAlternativeInsérée
    {
        get
        {
            return new Message("Alternative = choix", "Maintenant, dans la fenêtre de droite, choississez la condition pour laquelle ce scénario prend la sortie droite ou la sortie gauche.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }


    /// <summary>
    /// msgActionInsérée and msgActionInsérée2 explain one subject in two steps: the first describes
    /// an action as made of tasks, and the second describes what a single task does.
    /// </summary>
    public static Message msgActionInsérée
    {
        get
        {
            return new Message("Action = clavier / souris", "Une action est composée de tâches à faire sur le clavier et la souris.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgActionInsérée2
    {
        get
        {
            return new Message("Tâche = une réalisation", "Chaque tâche correspond à une réalisation sur le clavier et/ou la souris ou à une séquence enregistrée de plusieurs réalisations clavier/souris à répéter.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgTerminalInséré
    {
        get
        {
            return new Message("Terminal = fin", "Un terminal marque le point d'arrêt du processus.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgTransitionInsérée
    {
        get
        {
            return new Message("Transition = enchaînement", "Les transitions relient les différentes étapes d'un scénario entre elles. Vous pouvez soit :\n  - ajouter un point intermédiaire en double cliquant sur un segment. \n   - Supprimer un point intermédiaire en faisant un clic droit dessus\n-  Modifier la durée de transition",FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    /// <summary>
    /// msgTransitionDébut and msgTransitionSuite cover the two steps of drawing a link, picking an
    /// output first and a target second; both share the title and carry rien.
    /// </summary>
    public static Message msgTransitionDébut
    {
        get
        {
            return new Message("Transition = enchaînement", "Une transition relie deux composants entre eux.\n\nDans un premier temps, sélecionnez une sortie d'un composant déjà présent.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgTransitionSuite
    {
        get
        {
            return new Message("Transition = enchaînement", "Dans un second temps, sélecionnez le déclencheur d'un composant déjà présent. Vous pouvez ajouter des points intermédiaires.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }


    /// <summary>
    /// This is the only catalogue entry that carries CodeClignotage.couleur.
    /// </summary>
    public static Message msgRedessinage
    {
        get
        {
            return new Message("Améliorer le schéma", "Améliorer le schéma permet de mieux voir les liens à l'écran.\nVous pouvez aussi afficher les lignes en couleurs afin de suivre les différentes transitions.", FPrincipale.CodeClignotage.couleur, 500, 10);
        }
    }

    /// <summary>
    /// msgScénarComplet and msgFélicitation both carry exécuter, while msgCheck between them
    /// carries vérifier, so the check notice is paired with a different code from the two notices
    /// about running.
    /// </summary>
    public static Message msgScénarComplet
    {
        get
        {
            return new Message("Scénario complet", "Votre scénario est complet et vérifié. Vous pouvez l'exécuter en cliquant que le bouton lecture.\n\nSinon vous pouvez le compléter.", FPrincipale.CodeClignotage.exécuter, 500, 10);
        }
    }

    public static Message msgCheck
    {
        get
        {
            return new Message("Vérification", "Pour exécuter un scénario, il doit être vérifié.\nPour vérifier votre scénario, cliquez sur le bouton check. Les éventuelles erreurs s'affichent en rouge.\nEn cliquant sur chaque élément, les corrections à réaliser seront indiquées en haut.", FPrincipale.CodeClignotage.vérifier, 500, 10);
        }
    }

    public static Message msgFélicitation
    {
        get
        {
            return new Message("Félicitation", "Votre scénario ne contient pas d'erreurs de syntaxe !\nCliquez sur 'lecture' pour démarrer son interprétation.", FPrincipale.CodeClignotage.exécuter, 500, 10);
        }
    }

    public static Message msgInsertion
    {
        get
        {
            return new Message("Insérer un élément", "Après avoir sélectionné le bouton d'un élément à insérer, cliquez sur la zone de dessin à gauche pour le positionner. Pour arrêter l'insertion, cliquez à nouveau sur la même icône. ", FPrincipale.CodeClignotage.schlem, 500, 10);
        }
    }

    public static Message msgSupprimer
    {
        get
        {
            return new Message("Supprimer un élément", "Pour retirer un élémént, sélectionnez-le puis cliquez sur supprimer. ", FPrincipale.CodeClignotage.supprimer, 500, 10);
        }
    }

    /// <summary>
    /// msgActionVide and msgActionPasVide share a title; they differ in body, one about an empty
    /// action and one about an action with tasks, and in blink code, actio_ajouter versus
    /// actio_ajouterTacheExistante.
    /// </summary>
    public static Message msgActionVide
    {
        get
        {
            return new Message("Action = plusieurs tâches", "Actuellement, cette action est vide. Vous pouvez ajouter une tâche en cliquant sur le bouton '+'.", FPrincipale.CodeClignotage.actio_ajouter, 500, 10);
        }
    }

    public static Message msgActionPasVide
    {
        get
        {
            return new Message("Action = plusieurs tâches", "Actuellement, cette action comporte une ou plusieurs tâches. Vous pouvez ajouter une tâche en cliquant sur le bouton '+' ou sélectionner une tâche existante pour la modifier.", FPrincipale.CodeClignotage.actio_ajouterTacheExistante, 500, 10);
        }
    }

    public static Message msgActionTâcheAjoutée
    {
        get
        {
            return new Message("Tâches = Simul'Me agit !", "Vous venez d'insérer une nouvelle tâche.\nVous devez compléter les paramètres par défaut.", FPrincipale.CodeClignotage.actio_panelTypeTache, 500, 10);
        }
    }

    public static Message msgActionModeSequence
    {
        get
        {
            return new Message("Séquence = enregistrer pour répéter", "Une tâche 'séquence', répète à l'identique l'utilisation enregistrée de périphériques.\nDans un premier temps, choississez le(les) périphérique(s) à enregistrer.", FPrincipale.CodeClignotage.actio_sequenceTypePériphériques, 500, 10);
        }
    }
    /// <summary>
    /// Same title and blink code, actio_sequenceEnregistrer, as msgActionCliquerEnregistrerDebut at
    /// the end of this region; only the body sentence differs.
    /// </summary>
    public static Message msgActionCliquerEnregistrer
    {
        get
        {
            return new Message("Séquence = enregistrer pour répéter", "Cliquez sur 'enregistrer' pour ouvrir la fenêtre de gestion de l'enregistrement.", FPrincipale.CodeClignotage.actio_sequenceEnregistrer, 500, 10);
        }
    }
    
    /// <summary>
    /// Each subString property returns a fragment that starts with two spaces and ends with \n, so
    /// appending several after a "Vous pouvez :" line gives one indented line per fragment. The
    /// msgActionsubString notice that follows each fragment is standalone and does not include that
    /// fragment.
    /// </summary>
    public static string subStringChangerImage { get { return "  - Changer l'image\n"; } }
    public static Message msgActionsubStringChangerImage
    {
        get
        {
            return new Message("Tâche - Changer l'image", "Une image peut provenir soit :\n  - d'une capture décran\n  - d'un fichier", FPrincipale.CodeClignotage.actio_OuvrirFichierOuCapturerImage, 500, 10);
        }
    }

    /// <summary>
    /// This fragment and subStringChangerImage appear only in the two image-based detail notices,
    /// msgActionclickImage and msgActionpositionneImage.
    /// </summary>
    public static string subStringEditerZoneRecherchée { get { return "  - Editer la zone recherchée\n"; } }
    public static Message msgActionsubStringEditerZoneRecherchée
    {
        get
        {
            return new Message("Editer la zone recherchée ", "Une fois l'image choisie, nous pouvons choisir les pixels utilisés dans la recherche en cliquant sur 'Editer'.", FPrincipale.CodeClignotage.actio_EditerImage, 500, 10);
        }
    }

    /// <summary>
    /// This fragment and subStringSiSourisClick each appear in four detail notices: click and
    /// position, on coordinates and on an image. Editing either string changes all four lists at
    /// once.
    /// </summary>
    public static string subStringChangerModeClick { get { return "  - Changer le mode de clic\n"; } }
    public static Message msgActionsubStringChangerModeClick
    {
        get
        {
            return new Message("Changer le mode de clic ", "Une simulation de la souris peut cliquer sur des coordonnées fixes ou au milieu d'une image.", FPrincipale.CodeClignotage.action_pnlChoix, 500, 10);
        }
    }

    public static string subStringSiSourisClick { get { return "  - Choisir si la souris clique un bouton\n"; } }
    public static Message msgActionsubStringSiSourisClick
    {
        get
        {
            return new Message("Si la souris clique un bouton ", "Vous pouvez indiquer si la souris doit uniquement se déplacer, ou se déplacer et cliquer", FPrincipale.CodeClignotage.action_pnlClick, 500, 10);
        }
    }

    public static string subStringPeriphériqueUtilisé { get { return "  - Le périphérique utilisé\n"; } }
    public static Message msgActionsubStringPeriphériqueUtilisé
    {
        get
        {
            return new Message("Le périphérique utilisé ", "Vous pouvez choisir entre simuler le clavier ou la souris.", FPrincipale.CodeClignotage.action_pnlTypePériphérique, 500, 10);
        }
    }
    
    /// <summary>
    /// This fragment ends every fragment list in the detail region, ten notices in all, so it is
    /// the last line of each list.
    /// </summary>
    public static string subStringActionOuSequence { get { return "  - Choisir entre une action unique ou plusieurs\n"; } }
    public static Message msgActionsubStringActionOuSequence
    {
        get
        {
            return new Message("Action unique ou séquence", "Vous pouvez choisir entre une action unique précise (sur le clavier ou la souris) et une séquence d'instructions (sur le clavier ou la souris) à répéter à l'identique", FPrincipale.CodeClignotage.action_pnlMode, 500, 10);
        }
    }
    
    public static string subStringEnregistrerSequence { get { return "  - Enregistrer une séquence\n"; } }
    public static Message msgActionsubStringEnregistrerSequence
    {
        get
        {
            return new Message("Enregistrer une séquence ", "Vous pouvez enregistrer une nouvelle séquence en cliquant sur le bouton 'enregistrer'.", FPrincipale.CodeClignotage.action_bAjouterS, 500, 10);
        }
    }

    public static string subStringChangerPeriphériqueOrigine { get { return "  - Changer le périphérique d'origine\n"; } }
    public static Message msgActionsubStringChangerPeriphériqueOrigine
    {
        get
        {
            return new Message("Changer le périphérique", "Vous pouvez changer les périphériques utilisés pour enregistrer une séquence.", FPrincipale.CodeClignotage.action_pnlTypeEnregistrement, 500, 10);
        }
    }

    /// <summary>
    /// This fragment and subStringCapturerCoordonnées appear only in the two coordinate-based
    /// notices, msgActionclickAbsolu and msgActionpositionneAbsolu, where they are the first two
    /// lines.
    /// </summary>
    public static string subStringEnregistrerCoordonnées { get { return "  - Enregistrer les coordonnées\n"; } }
    public static Message msgActionsubStringEnregistrerCoordonnées
    {
        get
        {
            return new Message("Enregistrer les coordonnées ", "Vous pouvez enregistrer les coordonnées de la souris à partir d'un clic.", FPrincipale.CodeClignotage.action_btEnregistrementClick, 500, 10);
        }
    }

    public static string subStringCapturerCoordonnées { get { return "  - Capturer les coordonnées depuis une capture d'écran\n"; } }
    public static Message msgActionsubStringCapturerCoordonnées
    {
        get
        {
            return new Message("Tâche- Capturer coordonnées souris", "Vous pouvez capturer les coordonnées à partir d'une capture d'écran", FPrincipale.CodeClignotage.action_btCapture, 500, 10);
        }
    }

    /// <summary>
    /// Used only by msgActionsaisiCompteur and msgActionsaisiTexte, followed by
    /// subStringPeriphériqueUtilisé and subStringActionOuSequence.
    /// </summary>
    public static string subStringClavierOrigineSaisie { get { return "  - Changer l'origine de la saisie\n"; } }
    public static Message msgActionsubStringClavierOrigineSaisie
    {
        get
        {
            return new Message("Tâche - Changer l'origine de la saisie", "Les instructions saisies par le clavier peuvent provenir soit d'un texte à saisir à l'identique, soit d'un compteur.", FPrincipale.CodeClignotage.action_pnlSourceSaisie, 500, 10);
        }
    }


    public static Message msgActionCliquerEnregistrerDebut
    {
        get
        {
            return new Message("Séquence = enregistrer pour répéter", "Cliquez sur 'enregistrer' pour débuter l'enregistrement.", FPrincipale.CodeClignotage.actio_sequenceEnregistrer, 500, 10);

        }
    }
    #endregion



    #region Détail par composant

    /// <summary>
    /// The body is built by concatenation: the fixed opening ends with "Vous pouvez : \n" and is
    /// followed by five fragments, coordinates record, coordinates capture, click mode, whether to
    /// click, single or sequence. The result is five indented lines, each ending in \n.
    /// </summary>
    public static Message msgActionclickAbsolu
    {
        get
        {
            return new Message("Clic sur coordonnées", "Cette tâche clique sur les coordonnées indiquées.\nVous pouvez : \n"+subStringEnregistrerCoordonnées+subStringCapturerCoordonnées+subStringChangerModeClick+subStringSiSourisClick+subStringActionOuSequence, FPrincipale.CodeClignotage.action_lCoordonnee, 500, 10);

        }
    }

    /// <summary>
    /// Carries action_pnlChoix, the same blink code as msgActionsubStringChangerModeClick.
    /// </summary>
    public static Message msgActionSourisChoisie
    {
        get
        {
            return new Message("Tâche - Souris", "Cette tâche utilisera la souris.\nVous avez le choix entre prositionner la souris sur une image ou sur des coordonnées fixes.", FPrincipale.CodeClignotage.action_pnlChoix, 500, 10);

        }
    }

    /// <summary>
    /// Same list as msgActionclickAbsolu except that the two coordinate fragments are replaced by
    /// subStringChangerImage and subStringEditerZoneRecherchée.
    /// </summary>
    public static Message msgActionclickImage
    {
        get
        {
            return new Message("Clic sur une image", "Cette tâche clique sur l'image dès qu'elle sera trouvée à l'écran.\nVous pouvez : \n" + subStringChangerImage + subStringEditerZoneRecherchée + subStringChangerModeClick + subStringSiSourisClick + subStringActionOuSequence, FPrincipale.CodeClignotage.actio_OuvrirFichierOuCapturerImage, 500, 10);
        }
    }

    /// <summary>
    /// The four envoiSuite notices share the title and the same three fragments and differ only in
    /// the first sentence: keyboard and mouse, mouse only, keyboard only, or pre-recorded. Only
    /// msgActionenvoiSuiteToucheEnregistrée carries a blink code other than rien.
    /// </summary>
    public static Message msgActionenvoiSuiteClavierSouris
    {
        get
        {
            return new Message("Séquence clavier+souris", "Cette tâche répête à l'identique, un ensemble de réalisations sur le clavier et la souris.\nVous pouvez :\n" + subStringEnregistrerSequence + subStringChangerPeriphériqueOrigine + subStringActionOuSequence , FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgActionenvoiSuiteSouris
    {
        get
        {
            return new Message("Séquence clavier+souris", "Cette tâche répête à l'identique, un ensemble de réalisations sur la souris.\nVous pouvez :\n" + subStringEnregistrerSequence + subStringChangerPeriphériqueOrigine + subStringActionOuSequence, FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgActionenvoiSuiteTouche
    {
        get
        {
            return new Message("Séquence clavier+souris", "Cette tâche répête à l'identique, un ensemble de réalisations sur le clavier.\nVous pouvez :\n" + subStringEnregistrerSequence + subStringChangerPeriphériqueOrigine + subStringActionOuSequence, FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgActionenvoiSuiteToucheEnregistrée
    {
        get
        {
            return new Message("Séquence clavier+souris", "Cette tâche répête à l'identique une séquence pré-enregsitrée d'instructions clavier et souris .\nVous pouvez :\n" + subStringEnregistrerSequence + subStringChangerPeriphériqueOrigine + subStringActionOuSequence, FPrincipale.CodeClignotage.action_cbListeSéquence, 500, 10);
        }
    }

    /// <summary>
    /// Lists the same five fragments, in the same order, as msgActionclickAbsolu and carries the
    /// same blink code, action_lCoordonnee; only the title and opening sentence differ.
    /// </summary>
    public static Message msgActionpositionneAbsolu
    {
        get
        {
            return new Message("Souris sur coordonnées", "Cette tâche positionne la souris sur les coordonnées indiquées.\nVous pouvez : \n" + subStringEnregistrerCoordonnées + subStringCapturerCoordonnées + subStringChangerModeClick + subStringSiSourisClick + subStringActionOuSequence, FPrincipale.CodeClignotage.action_lCoordonnee, 500, 10);

        }
    }

    /// <summary>
    /// Lists the same fragments as msgActionclickImage but carries rien, whereas
    /// msgActionclickImage carries actio_OuvrirFichierOuCapturerImage.
    /// </summary>
    public static Message msgActionpositionneImage
    {
        get
        {
            return new Message("Souris sur image", "Cette tâche positionne la souris au centre de l'image indiquée dès qu'elle est trouvée à l'écran.\nVous pouvez : \n" + subStringChangerImage + subStringEditerZoneRecherchée + subStringChangerModeClick + subStringSiSourisClick + subStringActionOuSequence, FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    /// <summary>
    /// msgActionsaisiCompteur and msgActionsaisiTexte share three fragments; the counter notice
    /// carries rien and the text notice carries action_tbChoix.
    /// </summary>
    public static Message msgActionsaisiCompteur
    {
        get
        {
            return new Message("Saisie compteur", "Cette tâche saisit les nombres à partir de 1. A chaque appel, le nombre saisi augmente de 1. Cette tâche n'a aucun d'intérêt sans une boucle.\nVous pouvez : \n" + subStringClavierOrigineSaisie + subStringPeriphériqueUtilisé + subStringActionOuSequence, FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgActionsaisiTexte
    {
        get
        {
            return new Message("Saisie texte", "Cette tâche saisit le texte indiqué.\nVous pouvez : \n" + subStringClavierOrigineSaisie + subStringPeriphériqueUtilisé + subStringActionOuSequence, FPrincipale.CodeClignotage.action_tbChoix, 500, 10);
        }
    }

    /// <summary>
    /// msgDebutCapture, msgCapture and msgEdition describe, in that order, preparing the screen,
    /// selecting a zone or point, and excluding pixels; all three carry rien.
    /// </summary>
    public static Message msgDebutCapture
    {
        get
        {
            return new Message("Capture", "Mettez à l'écran l'image contenant la zone à rechercher ou les coordonnées à cliquer, puis cliquez sur 'Capturer' sinon pour ne pas capturer d'image, fermez la fenêtre.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }



    public static Message msgCapture
    {
        get
        {
            return new Message("Capture - Sélection", "Si vous souhaitez :\n -  Capturer des coordonnées : cliquez sur la zone souhaitée.\nCapturer une image :\n -  Dessinez un cadre autour de l'image à rechercher.\n Lorsque vous avez fini, faites un clic droit.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    public static Message msgEdition
    {
        get
        {
            return new Message("Edition image", "En cliquant sur un pixel, vous indiquez qu'il ne doit pas être utilisé lors de la comparaison.\nLorsque vous avez terminé, fermez la fenêtre.", FPrincipale.CodeClignotage.rien, 500, 10);
        }
    }

    /// <summary>
    /// msgClicUnique carries action_pnlTypePériphérique and msgclicSequence carries
    /// action_pnlTypeEnregistrement. These are the same codes as
    /// msgActionsubStringPeriphériqueUtilisé and msgActionsubStringChangerPeriphériqueOrigine
    /// respectively.
    /// </summary>
    public static Message msgClicUnique
    {
        get
        {
            return new Message("Tâche - unique", "Vous avez choisi de simuler une action unique.\nVous devez choisir le périphérique concerné.", FPrincipale.CodeClignotage.action_pnlTypePériphérique, 500, 10);
        }
    }
    public static Message msgclicSequence
    {
        get
        {
            return new Message("Tâche - séquence", "Vous avez choisi de reproduire à l'identique une séquence d'actions.\nMaintenant, vous devez choisir le périphérique concerné.", FPrincipale.CodeClignotage.action_pnlTypeEnregistrement, 500, 10);
        }
    }

    public static Message msgclicSouris
    {
        get
        {
            return new Message("Tâche - souris", "Vous avez choisi de faire une action avec la souris.\nCette tâche :\n  - déclenche un clic ou non,\n  - se trouve sur des coordonnées précises ou une image.", FPrincipale.CodeClignotage.action_OptionSouris, 500, 10);
        }
    }

    public static Message msgalternative_Compteur
    {
        get
        {
            return new Message("Alternative - Compteur", "L'alternative prendra la sortie 'oui', le nombre de fois indiqué.", FPrincipale.CodeClignotage.alternative_Compteur, 500, 10);
        }
    }

    /// <summary>
    /// Reuses actio_OuvrirFichierOuCapturerImage, the code shared with
    /// msgActionsubStringChangerImage and msgActionclickImage; msgalternative_ImageEditer next
    /// reuses actio_EditerImage in the same way.
    /// </summary>
    public static Message msgalternative_Image
    {
        get
        {
            return new Message("Alternative - Image", "Cette alternative prend la sortie 'Oui' si l'image indiquée est présente.\n Pour changer l'image, cliquez sur 'Ouvrir' ou sur 'Capturer'", FPrincipale.CodeClignotage.actio_OuvrirFichierOuCapturerImage, 500, 10);
        }
    }

    public static Message msgalternative_ImageEditer
    {
        get
        {
            return new Message("Alternative - Image", "Vous pouvez aussi choisir les pixels à rechercher sur l'image en cliquant sur 'Editer'", FPrincipale.CodeClignotage.actio_EditerImage, 500, 10);
        }
    }

    /// <summary>
    /// Carries alternative_Horair, spelled as declared in FPrincipale.CodeClignotage.
    /// </summary>
    public static Message msgalternative_Horaire
    {
        get
        {
            return new Message("Alternative - Horaire", "L'alternative autorise la sortie par 'oui', uniquement dans l'horaire indiqué.", FPrincipale.CodeClignotage.alternative_Horair, 500, 10);
        }
    }

    public static Message msgalternative_Timing
    {
        get
        {
            return new Message("Alternative - Timing", "L'alternative prend la sortie 'oui', uniquement après une certaine durée après le lancement du scénario.", FPrincipale.CodeClignotage.alternative_Timing, 500, 10);
        }
    }
    /// <summary>
    /// Shares the title "Alternative - Timing" and the blink code alternative_Timing with
    /// msgalternative_Timing. Only the body tells a delay after start apart from a recurring
    /// interval, so display code cannot distinguish the two by title or code.
    /// </summary>
    public static Message msgalternative_Duree
    {
        get
        {
            return new Message("Alternative - Timing", "L'alternative prend la sortie 'oui', tous les laps de temps indiqué.", FPrincipale.CodeClignotage.alternative_Timing, 500, 10);
        }
    }
    #endregion
}
