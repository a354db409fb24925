/*
 * Base class for the scenario's components: it rebuilds them from an XML scenario, writes the
 * opening and closing of each component's XML record, and holds selection, visibility, mouse-mode
 * and layout state. Loading is in two passes. loadXmlComposant builds triggers, actions,
 * alternatives and terminals and returns null for transitions. loadXmlTransition then links two
 * already-loaded components, looked up by file index in the dictionary it receives, so every
 * component must be loaded before any transition. Both loaders find a record through its indice
 * child, which is the number saveEntete writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using System.IO;
using Action = GardaVel.Action;

public class ComposantMacro : AZoneParam {
	public enum ComportementSouris { Selection, drawLinkabilityDeclencheur, drawLinkabilityReceveur, Moving };

	/// <summary>
	/// File index of the component's XML record, -1 until a loader assigns it; read and written
	/// through indicePositionFichier.
	/// </summary>
	private int indiceFichier = -1;
	public int indicePositionFichier {
		get {
			return indiceFichier;
		}
		set {
			indiceFichier = value;
		}
	}

	protected Scenario scenar;
	/// <summary>
	/// Current mouse mode, changed through comportementSouris so that every change also clears
	/// linkabilityDrawed and redraws.
	/// </summary>
	protected ComportementSouris compSouris;

	protected bool _visible = false;
	protected bool _linkabilityDrawed = false;
	protected bool _selectionne = false;
	/// <summary>
	/// Layout flags: razCalculDescendance and razInscriptionTableau clear them, and
	/// setInscritDansTableau sets inscriptionTableau.
	/// </summary>
	protected bool descendanceCalculée = false;
	protected bool inscriptionTableau = false;
	/// <summary>
	/// Cell coordinates set only by setInscritDansTableau and exposed through X and Y; they stay 0
	/// until then.
	/// </summary>
	private int _x;
	private int _y;

	public ComposantMacro(string _nom, Control.ControlCollection _colParam, FPrincipale _fInvoke, System.Windows.Forms.ToolTip _tp, Scenario _scenar)
		: base(_nom, _colParam, _fInvoke, _tp) {
		this.scenar = _scenar;
	}

	public override void remove(Scenario scenar) {
		base.remove(scenar);
	}

	/// <summary>
	/// Each query builds a path selecting the composantMacro whose indice equals indiceComposant,
	/// then dispatches on its type text. Required fields use int.Parse, bool.Parse or
	/// DateTime.Parse and throw if missing or malformed. Optional fields use TryParse with a
	/// fallback. A Transition record or an unmatched type returns null.
	/// </summary>
	public static ComposantMacro loadXmlComposant(XPathNavigator xmlNav, int indiceComposant, Control.ControlCollection _colParam, ControlContainer _colPb, FPrincipale _fInvoke, System.Windows.Forms.ToolTip _tp, Scenario _scenar) {
		string nom = Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/nom");
		switch (Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/type")) {
			case "Declencheur":
				#region declencheur
				int x = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/coordonneesPB/X"));
				int y = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/coordonneesPB/Y"));
				bool bRepetition = bool.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/bRepetition"));
				DateTime horaireDepart = DateTime.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/horaireDepart"));
				// Optional fields: a missing node or unparsable text leaves 0, e.g. nbRepetition
				// "abc" gives 0 repetitions.
				long nbMillisecondRepetition = 0;
				if (!long.TryParse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/timingRepetition"), out nbMillisecondRepetition)) nbMillisecondRepetition = 0;
				int nbRepetition = 0;
				if (!int.TryParse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/nbRepetition"), out nbRepetition)) nbRepetition = 0;
				int prioriteInitiale = 0;
				if (!int.TryParse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/prioriteInitiale"), out prioriteInitiale)) prioriteInitiale = 0;
				// The mode is stored as an integer and cast to the enum; a number matching none of
				// the three cases below calls no mode setter.
				Declencheur.modeDeclencheur mode_dcl = (Declencheur.modeDeclencheur)int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/mode"));
				Point pt_dcl = new Point(x, y);
				Declencheur dec = new Declencheur(pt_dcl, bRepetition, _colParam, _colPb, _tp, _fInvoke, _scenar, nbRepetition, nbMillisecondRepetition, prioriteInitiale);
				// horaireDepart is parsed before this switch for every mode, so even an immediate
				// trigger needs a parsable date in its record.
				switch(mode_dcl) {
					case Declencheur.modeDeclencheur.dateHeurePrecise:
						dec.setDateHeurePrecise(horaireDepart);
						break;
					case Declencheur.modeDeclencheur.heureFixe:
						dec.setHeureFixe(horaireDepart);
						break;
					case Declencheur.modeDeclencheur.immediat:
						dec.setImmediat();
						break;
				}
				dec.nom = nom;
				dec.indiceFichier = indiceComposant;
				dec.reDraw();
				return dec;
			#endregion
			case "Action":
				#region action
				x = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/coordonneesPB/X"));
				y = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/coordonneesPB/Y"));
				int timeMs = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/timingMs"));
				Point position_act = new Point(x, y);
				// The task itself is read from the same record by loadTache after construction.
				Action act = new Action(position_act, timeMs, _colParam, _colPb, _tp, _fInvoke, _scenar);
				act.loadTache(xmlNav, indiceComposant);
				act.nom = nom;
				return act;
			#endregion
			case "Alternative":
				#region alternative
				x = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/coordonneesPB/X"));
				y = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/coordonneesPB/Y"));
				Alternative.modeAlternative mode_alt = (Alternative.modeAlternative)int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/mode"));
				Point position_alt = new Point(x, y);
				// The constructor takes fixed values for its second and third arguments; the
				// mode-specific setter below configures the alternative from the record.
				Alternative alt = new Alternative(position_alt, 1, null, _colParam, _colPb, _tp, _fInvoke, _scenar);
				switch (mode_alt) {
					#region imagesMultiples
					case Alternative.modeAlternative.imagesMultiples:
						List<Bitmap> listeBmp = new List<Bitmap>();
						bool exact = true;
						// Both flags default to true when the node is missing or unparsable.
						if (!bool.TryParse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/_analyseFormeExact"), out exact)) exact = true;
						bool clickImage = true;
						if (!bool.TryParse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/_clickImage"), out clickImage)) clickImage = true;
						//forme
						int countForme = 0;
						// Images are numbered 0, 1, 2… and the loop stops at the first index for
						// which interrogeXml returns null, so indices 0, 1 and 3 load only two
						// images.
						string form = Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/bmpARechercher[indice=" + countForme + "]/image");
						while (form != null) {
							Bitmap bmp = Static.bitmapFromString(form);
							listeBmp.Add(bmp);
							countForme++;
							form = Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/bmpARechercher[indice=" + countForme + "]/image");
						}
						alt.setListeImages(listeBmp, exact, clickImage);
						break;
					#endregion
					#region compteur
					case Alternative.modeAlternative.compteur:
						int nbMaxRepetition = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/nbMaxRepetition"));
						alt.setCompteur(nbMaxRepetition);
						break;
					#endregion
					#region imagePresente
					// A single image is stored directly in bmpARechercher, with no numbered
					// children.
					case Alternative.modeAlternative.imagePresente:
						//image
						Bitmap bmpARechercher = Static.bitmapFromString(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/bmpARechercher"));
						//exactitude
						bool boolParseOk = true;
						// This reuses the exact variable declared in the imagesMultiples case,
						// since the switch shares one scope; a failed parse falls back to exact =
						// true.
						if (!bool.TryParse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/_analyseFormeExact"), out exact)) boolParseOk = false;
						if (boolParseOk == false) {
							exact = true;
						}
						alt.setImagePresente(bmpARechercher, exact);
						break;
					#endregion
					#region passageDuréeExécution
					case Alternative.modeAlternative.passageDuréeExécution:
						// Both duration modes read the same _dureeMillisecond element.
						long dureeMs_dureeExec = long.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/_dureeMillisecond"));
						alt.setPassageDuréeExécution(dureeMs_dureeExec);
						break;
					#endregion
					#region dureeDernierPassage
					case Alternative.modeAlternative.dureeDernierPassage:
						long dureeMs_dureeDernierPassage = long.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/_dureeMillisecond"));
						alt.setDureeDernierPassage(dureeMs_dureeDernierPassage);
						break;
					#endregion
					#region passageHoraire
					case Alternative.modeAlternative.passageHoraire:
						// Start and end times are both required; either missing throws.
						DateTime horaireDebut = DateTime.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/_horaireDebut"));
						DateTime horaireFin = DateTime.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/_horaireFin"));
						alt.setPassageHoraire(horaireDebut, horaireFin);
						break;
					#endregion
				}
				alt.nom = nom;
				alt.reDraw();
				alt.indiceFichier = indiceComposant;
				return alt;
			#endregion
			case "Terminal":
				#region terminal
				x = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/coordonneesPB/X"));
				y = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/coordonneesPB/Y"));
				Point pt_term = new Point(x, y);
				Terminal term = new Terminal(pt_term, _colParam, _colPb, _tp, _fInvoke, _scenar);
				term.nom = nom;
				term.reDraw();
				term.indiceFichier = indiceComposant;
				return term;
			#endregion
			// Transitions need their endpoints, so they are built later by loadXmlTransition.
			case "Transition":
				#region transition
				return null;
			#endregion
		}
		return null;
	}

	/// <summary>
	/// Handles Transition records only: the other four known types throw and an unknown type
	/// returns null. Input and output indices must be keys of dicoIndiceComposant; otherwise the
	/// indexer throws. Their components must also be ZoneGraphique instances, or the cast throws. A
	/// negative input or output index returns null, so a half-connected transition is dropped.
	/// </summary>
	public static Transition loadXmlTransition(XPathNavigator xmlNav, int indiceComposant, Control.ControlCollection _colParam, ControlContainer _colPb, FPrincipale _fInvoke, System.Windows.Forms.ToolTip _tp, Scenario _scenar, ControlContainer _sc, Dictionary<int,ComposantMacro> dicoIndiceComposant) {
		string nom = Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/nom");
		switch (Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/type")) {
			case "Declencheur":
			case "Action":
			case "Alternative":
			case "Terminal":
				throw new Exception("Appel impossible");
			case "Transition":
				int indiceInput = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/indiceComposantInput"));
				if (indiceInput >= 0) {
					int x = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/clickComposantInput/X"));
					int y = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/clickComposantInput/Y"));
					bool resetTransition;
					// A missing or unparsable _resetTransition means no reset.
					if (!bool.TryParse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/_resetTransition"), out resetTransition)) resetTransition = false;
					Point click1 = new Point(x, y);
					int indiceOutput = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/indiceComposantOutput"));
					if (indiceOutput >= 0) {
						// The transition is built from its source component and the click point on
						// it. The destination and the route are added afterwards.
						Transition trans = new Transition(_colParam, _fInvoke, _tp, _sc, (ZoneGraphique)dicoIndiceComposant[indiceInput], click1, _scenar);
						trans.resetTransition = resetTransition;
						trans.timing = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/timingMs"));

						x = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/clickComposantOutput/X"));
						y = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/clickComposantOutput/Y"));
						// click1 is reused here to hold the click point on the destination
						// component.
						click1 = new Point(x, y);

						trans.nom = nom;
						trans.addDestination((ZoneGraphique)dicoIndiceComposant[indiceOutput], click1);

						// Each intermediate line index from Static.iteratorXml adds one
						// intermediate point, in iteration order. The line is enabled only once
						// all of them are added.
						foreach (int lineNumber in Static.iteratorXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/ligne[indice=ITERATOR]/indice")) {
							x = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/ligne[indice=" + lineNumber + "]/coordonnees/X"));
							y = int.Parse(Static.interrogeXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/ligne[indice=" + lineNumber + "]/coordonnees/Y"));
							Point pt = new Point(x, y);
							trans.addRectangleIntermédiaire(pt);
						}
						trans.EnableLigne(true);
						return trans;
					}
					return null;
				}
				return null;
		}
		return null;
	}

	/// <summary>
	/// Every assignment, even of the same value, clears linkabilityDrawed and calls reDraw.
	/// </summary>
	public virtual ComportementSouris comportementSouris {
		set {
			this.compSouris = value;
			linkabilityDrawed = false;
			reDraw();
		}
		get {
			return compSouris;
		}
	}
	public virtual bool linkabilityDrawed {
		set {
			this._linkabilityDrawed = value;
		}
		get {
			return this._linkabilityDrawed;
		}
	}
	/// <summary>
	/// Every assignment, even one that does not change the value, posts a selection or deselection
	/// Ordre to Static.listeOrdre. The border is redrawn only when the value actually changes.
	/// </summary>
	public virtual bool selectionne {
		set {
			bool avant = this._selectionne;
			this._selectionne = value;
			if (this._selectionne)
				Static.listeOrdre.ajouter(new Ordre(CodeOrdre.selection, this));
			else
				Static.listeOrdre.ajouter(new Ordre(CodeOrdre.deselection, this));
			if (avant != value)
				redrawBordure();
		}
		get {
			return this._selectionne;
		}
	}
	/// <summary>
	/// Empty hook for border redraws triggered by selection changes.
	/// </summary>
	protected virtual void redrawBordure() { }

	/// <summary>
	/// Both default to false, so a component reports no missing incoming or outgoing transition
	/// unless a subclass overrides this.
	/// </summary>
	public virtual bool ManqueTransitionEntrant {
		get {
			return false;
		}
	}
	public virtual bool ManqueTransitionSortant {
		get {
			return false;
		}
	}
	public virtual void bouger(int x, int y) { }
	public virtual void deplacementRelatif(int x, int y) { }
	public virtual bool visible {
		get {
			return this._visible;
		}
		set {
			this._visible = value;
		}
	}

	/// <summary>
	/// The default rectangle at (-1,-1) with zero size stands for no area, and Empiete reports no
	/// overlap.
	/// </summary>
	public virtual Rectangle donneRectangle() { return new Rectangle(-1, -1, 0, 0); }
	public
	virtual bool Empiete(Rectangle zg) {
		return false;
	}

	/// <summary>
	/// The flag is captured before the base call so that a redraw happens only when the error-zone
	/// display actually toggles.
	/// </summary>
	public override void showCheck(bool modeAffichage) {
		bool avant = montreZoneErreur;
		base.showCheck(modeAffichage);
		if (avant != montreZoneErreur) {
			reDraw();
		}
	}
	public virtual void reDraw() { }
	/// <summary>
	/// Overrides can write their own elements between saveEntete and saveBasDePage; the loaders
	/// read those elements by path inside the same record.
	/// </summary>
	public virtual void save(System.IO.StreamWriter sw, int indice) {
		saveEntete(sw, indice);
		saveBasDePage(sw, indice);
	}
	/// <summary>
	/// The indice written here is what the loaders match with [indice=…], and nom is XML-escaped.
	/// The type text comes from independent is checks: an instance of none of the five classes gets
	/// an empty type, which neither loader rebuilds.
	/// </summary>
	public virtual void saveEntete(System.IO.StreamWriter sw, int indice) {
		sw.WriteLine("<composantMacro>");
		sw.WriteLine("  <indice>" + indice + "</indice>");
		sw.WriteLine("  <nom>" + System.Security.SecurityElement.Escape(nom) + "</nom>");
		sw.Write("  <type>");
		if (this is Alternative)
			sw.Write("Alternative");
		if (this is Action)
			sw.Write("Action");
		if (this is Declencheur)
			sw.Write("Declencheur");
		if (this is Terminal)
			sw.Write("Terminal");
		if (this is Transition)
			sw.Write("Transition");
		sw.WriteLine("</type>");
	}
	public virtual void saveBasDePage(System.IO.StreamWriter sw, int indice) {
		sw.WriteLine("</composantMacro>");
	}
	/// <summary>
	/// The base version does nothing and returns null.
	/// </summary>
	public virtual ComposantMacro play(Scenario scenar) {
		return null;
	}

	/// <summary>Réinitialise le composant pour une nouvelle exécution</summary>
	public virtual void reset() { }
	/// <summary>
	/// The start date is ignored here; the call falls back to the parameterless reset unless a
	/// subclass overrides it.
	/// </summary>
	public virtual void reset(DateTime dtDébut) {
		reset();
	}

	/// <summary>
	/// Clears the flag so the next layout pass recomputes this component's descendants.
	/// </summary>
	public void razCalculDescendance() {
		descendanceCalculée = false;
	}
	/// <summary>
	/// Clears the flag so the component can be placed again in the next table layout.
	/// </summary>
	public void razInscriptionTableau() {
		inscriptionTableau = false;
	}
	public bool estInscritTableau {
		get {
			return inscriptionTableau;
		}
	}
	public int X {
		get { return _x; }
	}
	public int Y {
		get { return _y; }
	}
	/// <summary>
	/// Records the component's cell and marks it as placed; X and Y mean something only after this
	/// call.
	/// </summary>
	public void setInscritDansTableau(int x, int y) {
		this._x = x;
		this._y = y;
		this.inscriptionTableau = true;
	}
	public bool estDescendanceCalculée {
		get {
			return descendanceCalculée;
		}
	}
	/// <summary>
	/// The defaults give no width, place nothing and return zero height; subclasses supply real
	/// layout behaviour.
	/// </summary>
	public virtual int largeurDescendance() { return 0; }
	public
	virtual void inscritDescendance(SimuClickGraph.TabStructure ts) { }
	public
	virtual int donneHauteur() { return 0; }
}
