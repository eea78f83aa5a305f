/*
 * Builds the scrolling credits column for a CreditScreen. BuildObject first calls LoadAtlas, which
 * fills a texture atlas from a semicolon-separated resource list, and then calls BuildScreen.
 * BuildScreen moves a single running offset, yPos, down the page and creates one UI Text for each
 * title, head or name line, adding each returned height so the next line lands below it.
 * CreateTitle, CreateHead and CreateName differ only in font, size, colour and spacing, and all
 * three pass through CreateTF. They share the wasName flag. BuildScreen does not place the
 * animation clips: it reserves their heights as gaps and hands the clip references to CreditScreen
 * at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.LocationScreen;
using RaltaVan.Screen;
using RaltaVan.Starling;

public class CreditScreenBuilder : ObjectBuilder
{
#pragma warning disable 0649
	/// <summary>
	/// specialFont is used for heads, titleFont for titles and nameFont for names and message
	/// lines.
	/// </summary>
	[SerializeField] private Font specialFont;
	[SerializeField] private Font titleFont;
	[SerializeField] private Font nameFont;

	/// <summary>
	/// headYVal is the blank gap added before most heads. titleYVal is the larger gap added before
	/// titles and before some heads that start a new group.
	/// </summary>
	[SerializeField] private int headYVal;
	[SerializeField] private int titleYVal;
	[SerializeField] private int yStart;

    // anims
    [SerializeField] private MovieClip anim0;
    [SerializeField] private MovieClip anim1;
    [SerializeField] private MovieClip anim2;
    [SerializeField] private MovieClip anim3;

    /// <summary>
    /// These are vertical space reserved for the clips in the text flow. BuildScreen adds
    /// anim0Height - 60 before the first block, anim1Height - 60 before the second and anim3Height
    /// - 20 before the closing title.
    /// </summary>
    [SerializeField] private int anim0Height;
    [SerializeField] private int anim1Height;
    [SerializeField] private int anim2Height;
    [SerializeField] private int anim3Height;

    /// <summary>
    /// This is set by BuildScreen. CreateAnim adds children to it, so BuildScreen must have run
    /// before CreateAnim is used.
    /// </summary>
    private CreditScreen creditScreen;

	/// <summary>
	/// The prefab must carry a Text component, because CreateTF reads it with
	/// GetComponent&lt;Text&gt;. Every created line becomes a child of panel.
	/// </summary>
	[SerializeField] private GameObject tfPrefab;
	[SerializeField] private GameObject panel;
    /// <summary>
    /// The logo image is not created here. BuildScreen only moves it into the flow and skips the
    /// cursor past its height.
    /// </summary>
    [SerializeField] private Image logos;

    /// <summary>
    /// This scales only the extra spacing: the 62-unit title gap and the 10-unit overlap between
    /// consecutive names. Font sizes stay fixed at 56, 30 and 24.
    /// </summary>
    [SerializeField] private float mobileUIFactor;
#pragma warning restore 0649

    /// <summary>
    /// Reads the contents TextAsset from Resources and loads one StarlingImageSO per listed name
    /// from the same folder. It then builds animAtlas from them in list order, so CreateMC can look
    /// up frames by name afterwards.
    /// </summary>
    public void LoadAtlas()
    {
        List<StarlingImageSO> textures = new List<StarlingImageSO>();
        TextAsset txtContents = Resources.Load<TextAsset>("Texture/Imported/LoadingAtlas_2_HD/contents");

        // Names are separated by ';'. For example, "a;b" gives two entries, and each becomes a
        // resource path under the same folder.
        string[] imageNames = txtContents.text.Split(';');

        foreach (var name in imageNames)
        {
            StarlingImageSO so = Resources.Load<StarlingImageSO>("Texture/Imported/LoadingAtlas_2_HD/" + name);
            textures.Add(so);
        }

        Debug.Log("textures:" + textures.Count);

        // This replaces any previous atlas, so calling LoadAtlas again rebuilds the atlas from
        // scratch.
        animAtlas = new TextureAtlas(textures);
    }

    private TextureAtlas animAtlas;

	/// <summary>
	/// Tears down what a build leaves on this object: the inherited animHandlerGO and the
	/// LSAtlasManager component. It uses DestroyImmediate, so they are gone before the next build
	/// runs in the same frame or in the editor.
	/// </summary>
	public override void ResetObject()
	{
        DestroyImmediate (animHandlerGO);
		DestroyImmediate (GetComponent<LSAtlasManager> ());
	}

    /// <summary>
    /// LoadAtlas must come first, because CreateMC reads animAtlas.
    /// </summary>
    public override void BuildObject()
    {
        LoadAtlas();
        BuildScreen();
    }

	/// <summary>
	/// This is true only while the previous line was a name. CreateName reads it to pull
	/// back-to-back names closer, and CreateTitle and CreateHead clear it.
	/// </summary>
	private bool wasName = false;

    /// <summary>
    /// Lays out every credit line top to bottom. yPos is a positive distance down the page, and
    /// CreateTF turns it into a negative y position. Each Create call returns the height it used,
    /// and the caller adds that to yPos. The raw additions (headYVal, titleYVal, fixed 50 or 55
    /// steps, clip heights) only insert empty space. Moving or removing any line therefore shifts
    /// everything after it.
    /// </summary>
    public void BuildScreen()
	{
		// This is reset so that the first name of a rebuild is not pulled up because of the last
		// name of a previous build.
		wasName = false;

        creditScreen = GetComponent<CreditScreen>();
        // Without a CreditScreen on the same object, nothing is built and the clip fields are left
        // unassigned.
        if (creditScreen != null)
        {
            // The cursor starts 55 units above zero. The +55 steps after each block mirror this
            // margin.
            float yPos = 0f;
            yPos -= 55f;

            //beware, here begins the most difficult to maintain code base in the history of code!

            yPos += anim0Height - 60;

            //selrania
            yPos += titleYVal;
			yPos += headYVal;
			// This is the first text line. From here on, every line is placed at the current yPos
			// and then pushes yPos down by its own height.
			yPos += CreateTitle ("selrania Games GmbH & Co. KG", yPos);
			yPos += headYVal;
			yPos += CreateHead ("managing  director", yPos);
			yPos += CreateName ("Bruno  Feldkamp", yPos);
			yPos += headYVal;
			yPos += CreateHead ("executive  producer", yPos);
			yPos += CreateName ("Konrad  Lindqvist", yPos);
			yPos += headYVal;
			yPos += CreateHead ("pr  manager", yPos);
			yPos += CreateName ("Harald   Wendel", yPos);
			yPos += headYVal;
			yPos += CreateHead ("sales  &  distribution", yPos);
			yPos += CreateName ("Benny  Roth", yPos);
			yPos += headYVal;
			yPos += CreateHead ("development", yPos);
			yPos += CreateName ("Kurt  Lindqvist", yPos);
			// A second consecutive name gets the wasName overlap, so names under one head sit
			// tighter than head-to-name spacing.
			yPos += CreateName ("Lukas  Brenner", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Office  Administration", yPos);
			yPos += CreateName ("Yasmin  Karadag", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Special  thanks  to", yPos);
			yPos += CreateName ("René  Falkner  (Indie Advisor)", yPos);

            // Closes the first block and then reserves anim1Height - 60 for the second clip before
            // the next title.
            yPos += 55f;

            yPos += anim1Height  - 60;

            // aldevel
            yPos += titleYVal;
			yPos += CreateTitle ("STuDIO  AldeVel GmbH", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Game  Director", yPos);
			yPos += CreateName ("Stefan  Abendroth", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Author", yPos);
			yPos += CreateName ("Emma  Lavalle", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Art  Director", yPos);
			yPos += CreateName ("Jan  Haberland", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Technical  Director", yPos);
			yPos += CreateName ("Niklas  Trommler", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Producer", yPos);
			yPos += CreateName ("Malte  Kühnert", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Assistant Producer", yPos);
			yPos += CreateName ("Ole  Brandis", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Game  Designer", yPos);
			yPos += CreateName ("Valentin  Rosendahl", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Gameplay  Scripters", yPos);
			yPos += CreateName ("Clara  Blitzberg", yPos);
			yPos += CreateName ("Timo  Kesselring", yPos);
			yPos += titleYVal;
			yPos += CreateHead ("Art  Consultant", yPos);
			yPos += CreateName ("Frieda  Grünwald", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Concept  Artist", yPos);
			yPos += CreateName ("Linus  Hagedorn", yPos);
			yPos += CreateName ("pixelHAUS", yPos);
			yPos += titleYVal;
			yPos += CreateHead ("Game  Artist", yPos);
			yPos += CreateName ("Greta  Lindemann", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Lead  Animator", yPos);
			yPos += CreateName ("Leopold  Wachtel", yPos);
			yPos += CreateName ("Motionwerk", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Animators", yPos);
			yPos += CreateName ("Ilse  Kornfeld", yPos);
			yPos += CreateName ("Helga  “Pixie”  Marquardt", yPos);
			yPos += CreateName ("Mia  Tannert", yPos);
			yPos += CreateName ("Nora  Fichtner", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Additional  Game  Artists  and  Animators", yPos);
			yPos += CreateName ("Rosalie  Dufresne", yPos);
			yPos += CreateName ("Ida  Sperling", yPos);
			yPos += titleYVal;
			yPos += CreateHead ("Lead  Programmer", yPos);
			yPos += CreateName ("Uwe  Stallmann", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Programmers", yPos);
			yPos += CreateName ("Silke  Ahrens", yPos);
			yPos += CreateName ("Igor  Wolanski", yPos);
			yPos += CreateName ("Enzo  Bellavista", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Additional  Programmers", yPos);
			yPos += CreateName ("Hanne  Kessler", yPos);
			yPos += titleYVal;
			yPos += CreateHead ("Music  Supervisor", yPos);
			yPos += CreateName ("Dirk  Seemann", yPos);
			yPos += CreateName ("www.composer-site.example", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Music  Composer", yPos);
			yPos += CreateName ("Rainer  Klingbeil", yPos);
			yPos += CreateName ("www.music-studio.example", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Sound  Designer", yPos);
			yPos += CreateName ("Gavin  Brookes", yPos);
			yPos += titleYVal;
			yPos += CreateHead ("Voice  Recordings  Engineer", yPos);
			yPos += CreateName ("Felix  Gerlach", yPos);
			yPos += CreateName ("Gerlach-Audio", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Voice  Recordings  Director", yPos);
			yPos += CreateName ("Dennis  Holler", yPos);
			yPos += titleYVal;
			yPos += CreateHead ("Voice  Actors  German", yPos);
			yPos += CreateName ("Sven  Albers  -  Robert", yPos);
			yPos += CreateName ("Leyla  Arslan  -  Laura", yPos);
			yPos += CreateName ("Marco  Santangelo  -  Emil,  Emil’s  Brother", yPos);
			yPos += CreateName ("Gisela  Reuter  -  Mama  Dola", yPos);
			yPos += CreateName ("Horst  Lemke  -  Hempernickel,  Asposian", yPos);
			yPos += CreateName ("Paula  Dressler  -  Libretta", yPos);
			yPos += CreateName ("Corinna  Vogt  -  Mrs  Schmitz  (Conroyalist  Leader)", yPos);
			yPos += CreateName ("Bernd  Schlüter  -  Querolatius  (Cable  Car  Driver)", yPos);
			yPos += CreateName ("Heike  Brinkmann  -  Molly,  Mysteriosa", yPos);
			yPos += CreateName ("Karl-Heinz  Ostermann  -  Uncle  Oboe,  Sleeping  Asposian", yPos);
			yPos += CreateName ("Volker  Hansen  -  Foggo,  Serophius,  Asposian", yPos);
			yPos += CreateName ("Jürgen  Pohl  -  Kuschel,  Konfusius", yPos);
			yPos += CreateName ("Sascha  Mertens  -  Herrklein", yPos);
			yPos += CreateName ("Patrick  Engel  -  Ticket-O-Mat,  Stift  (Salesman)", yPos);
			yPos += CreateName ("Kai  “Grumbo”  Lessing  -  Bingo-Announcer,  Viehfo,  Viehfah,  Viehnix", yPos);
			yPos += CreateName ("Ralf  Dietz  -  Reminepo", yPos);
			yPos += CreateName ("Frank  Bodo  Lorenz  -  Guards,  Hat-Figure,  Conroy’s  Voice", yPos);
			yPos += CreateName ("Jens  Kaminski  -  Bingo-Pony,  Flutenose-Asposian", yPos);
			yPos += CreateName ("Rüdiger  Franke  -  Flutenose-Asposian,  Asposian", yPos);
			yPos += CreateName ("Bastian  Voss  -  Gorf", yPos);
			yPos += CreateName ("Finn  Haller  -  Gorfkids", yPos);
			yPos += titleYVal;
			yPos += CreateHead ("Voice  Actors  English", yPos);
			yPos += CreateName ("Gordon  McKinley  -  Robert", yPos);
			yPos += CreateName ("Ingrid  Falk  -  Laura", yPos);
			yPos += CreateName ("Ray Wexford  -  Emil,  Emil’s  Brother,  Herrklein,  Asposian,  Conroy’s  Voice", yPos);
			yPos += CreateName ("Brenda  Hale  -  Mama  Dola", yPos);
			yPos += CreateName ("Colin  Ashby  -  Hempernickel,  Reminepo,  Flutenose-Asposian,  Asposian", yPos);
			yPos += CreateName ("Hazel  Quinn  -  Libretta", yPos);
			yPos += CreateName ("Miriam  Goldberg  -  Mrs  Schmitz  (Conroyalist  Leader),  Mysteriosa", yPos);
			yPos += CreateName ("Neil  Barrow  -  Querolatius  (Cable  Car  Driver),  Ticket-O-Mat,  Stift  (Salesman),  Flutenose-Asposian", yPos);
			yPos += CreateName ("Fiona  Carver  -  Molly", yPos);
			yPos += CreateName ("Owen  Pritchard  -  Uncle  Oboe,  Konfusius,  Viehfo,  Viehfah,  Viehnix,  Serophius", yPos);
			yPos += CreateName ("Ezra  Donnelly  -  Foggo,  Bingo-Announcer", yPos);
			yPos += CreateName ("Gary  Whitmore  -  Kuschel,  Bingo-Pony,  Gorf", yPos);
			yPos += CreateName ("Sam  Whitmore  -  Gorfkids", yPos);
			yPos += CreateName ("Dean  Forsythe  -  Guards,  Hat-Figure", yPos);
			yPos += CreateName ("Karl-Heinz  Ostermann  -  Sleeping  Asposian", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Proofreading  German", yPos);
			yPos += CreateName ("Altagram  GmbH  Video  Game  Localization  &  Audio  Production  Specialist", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Localization  &  Proofreading  English", yPos);
			yPos += CreateName ("Vera  Wachtel", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Testers", yPos);
			yPos += CreateName ("Sabine  Kranz", yPos);
			yPos += CreateName ("Lars  Becker", yPos);
			yPos += CreateName ("Torben  Weiss", yPos);
			yPos += CreateName ("Axel  Baumann", yPos);
			yPos += CreateName ("Frieda  Grünwald", yPos);
			yPos += CreateName ("Svenja  Carstens", yPos);
			yPos += CreateName ("Gernot  Eichler", yPos);
			yPos += CreateName ("Samir  Haddad", yPos);
			yPos += CreateName ("Norbert  Kluge", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Additional  QA  Testers", yPos);
			yPos += CreateName ("Jessica  Schwarz", yPos);
			yPos += CreateName ("Marvin  Ebeling", yPos);
			yPos += CreateName ("Pascal  Herbst", yPos);

            // Five 50-unit steps add 250 units of empty space before the logo image.
            yPos += 50f;
            yPos += 50f;
            yPos += 50f;
            yPos += 50f;
            yPos += 50f;

            // The logo is placed in world space at the same x as centred text, 100 units below the
            // current cursor. The cursor then moves by the logo's rect height only.
            logos.transform.position = new Vector3(960f, -(yPos + 100f), 0f);
            yPos += logos.rectTransform.sizeDelta.y;

            yPos += 55f;

            // specials
            yPos += CreateTitle ("Special Thanks", yPos);
			yPos += CreateName ("Ohne  den  Rückhalt  unserer  eigenen  Erzeuger,", yPos);
			yPos += CreateName ("den  Grünwalds,  den  Kühnerts,  den  Trommlers  und  den  Abendroths", yPos);
			yPos += CreateName ("wäre  dieses  zweite,  noch  größere  digitale  Baby  nicht  möglich  gewesen.", yPos);
			yPos += titleYVal;
			yPos += titleYVal;
			yPos += CreateHead ("From the team", yPos);
			// The true argument makes these message lines left-aligned at x 460 instead of
			// centred, so long lines run to the right from a fixed margin.
			yPos += CreateName ("Steffo  -  Und  ich  würd´s  wieder  tun!  Danke  für  so  viel  Leidenschaft,  Liebe,  Unterstützung  und  Verständnis.", yPos, true);
			yPos += CreateName ("Nikki  -  Danke  Papa  fürs  Adventures  mit  mir  spielen.  Danke  Familie  für  den  Rückhalt,  Danke  Luchs  für  die  Unterstützung  &  <3,  Danke  Team  fürs  AWESOME  sein!", yPos, true);
			yPos += CreateName ("Lino  -  Thank  you,  crew.", yPos, true);
			yPos += CreateName ("Malli  -  Danke  an  meine  wundervolle  Mara!  Danke  an  Mama,  Papa,  Bruder,  Opa  und  ganz  besonders  Oma!  Und  möge  das  Imperium  nie  untergehen!", yPos, true);
			yPos += CreateName ("Vali  -  Robert,  warum  hast  du  immer  noch  nichts  gelernt?", yPos, true);
			yPos += CreateName ("Jan  -  Danke  an  meine  beiden  Füchse  im  Zauberwald.  <3  Danke  an  die  Kollegen,  dass  ich  den  ganzen  Tag  drinnen  sitzen  und  zeichnen  darf.", yPos, true);
			yPos += CreateName ("Silke  -  Konstantin,  danke,  dass  du  mir  immer  das  Gefühl  gibst,  alles  erreichen  zu  können.", yPos, true);
			yPos += CreateName ("Uwe  -  Sollte  problemlos  gehen  ...", yPos, true);
			yPos += CreateName ("Greta  -  Viva  la  Paloma!", yPos, true);
			yPos += CreateName ("Clara  -  Mobile  Pflanzen.  Kosmos.  Kreativität  (Käse).  Melosine.  Bodensatz.  FPS.  Frettaura.  Liebe.", yPos, true);
			yPos += CreateName ("Timo2  -  Ik  hou  zoveel  van  jou,  Kees.  Ich  danke  dir,  meinen  Eltern  und  Lennart  für  eure  grandiose  Unterstützung,  und  allen  Fizbins  für  die  geile  Zeit!", yPos, true);
			yPos += CreateName ("Ole  -  Thanks  to  Krümel,  family  and  TEAM!  May  the  force  be  with  us!", yPos, true);
			yPos += CreateName ("Ida  -  Ein  großes  Dankeschön  an  jeden,  der  mal  dachte  \"Ui,  die  Animation  sieht  aber  3-dimensional  aus!\"", yPos, true);
			yPos += CreateName ("Hanni  -  Schönes  Wochenende  und  bis  Morgen!", yPos, true);
			yPos += CreateName ("Kiki  -  Thanks  to  all  my  fellow  Fizbins  for  this  amazing  experience  and  the  warm  welcome,  and  thanks  to  my  family  and  Flocke  for  supporting  me  during  the  time  in  Germany!", yPos, true);
			yPos += CreateName ("Igor  -  Ich  bin  nur  ein  großer  Träumer.  Doch  ich  weiß  es  kommt  der  Tag.  Und  irgendwann  werden  dann.  Meine  Träume  wahr.", yPos, true);
			yPos += CreateName ("Emma  -  Danke  an  alle!  Ob  sie's  verdient  haben  oder  nicht.", yPos, true);
			yPos += CreateName ("Linus  -  It's  a  hard  pugs  life!", yPos, true);
			yPos += CreateName ("Poldi  -  Danke  an  das  grandiose  Animations-Team!  Es  war  eine  Ehre  mit  euch  Spine  zu  zähmen  und  Leben  zu  schaffen.  Vielen  Dank  auch  an  Frau,  Familie,  Aldevel  und  FACTS!", yPos, true);
			yPos += CreateName ("Helga  -  Wenn  ein  Baum  in  einem  Wald  umfällt,  und  niemand  da  ist,  der  es  hören  kann,  welche  Farbe  hat  dann  der  Baum?  (MI2)", yPos, true);
			yPos += CreateName ("Ilse  -  Schroft!", yPos, true);
			yPos += CreateName ("Mia  -  Das  müssen  mehr  Ameisen  sein.  -  Ne,  noch  meeehr  Ameisen.  -  Hm.  Wahrscheinlich  müssen  wir  die  Ameisen  reduzieren.", yPos, true);
			yPos += CreateName ("Nora  -  Danke  für  die  Aufnahme  des  Gamealiens  (moi)  ins  Team  und  ich  nannte  sie  immer  Berta  <3", yPos, true);
			yPos += CreateName ("Gavin  -  Rrrrr!", yPos, true);
			yPos += CreateName ("Dennis  -  Danke  an  meine  Frau  Marit  und  Sohnemann  Jannik  für  die  viele  Geduld!  Hab  Euch  lieb!", yPos, true);
			yPos += CreateName ("Rainer  -  El  Barto  dankt  generell  Allen  für jeglichen  Support.", yPos, true);
			yPos += CreateName ("Vera  -  Danke  an  meine  Schwiegereltern  für  eure  unendliche  Unterstützung.  Und  Danke  an  die  FACTS  für  eure  Freundschaft  und  Liebe.  ...Peck  rules!  Seldevex  drools!", yPos, true);
			yPos += titleYVal;
			yPos += CreateHead ("production baby", yPos);
			yPos += CreateName ("Nele", yPos);

            // Three 55-unit steps leave 165 units of empty space before the funding block.
            yPos += 55f;
            yPos += 55f;
            yPos += 55f;

            yPos += titleYVal;
			yPos += CreateTitle ("funded with the hElP of", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Digital  Content  Funding  (DCF)  of  the  Medien- und  Filmgesellschaft  Baden-Württemberg", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Geschäftsführung", yPos);
			yPos += CreateName ("Prof.  Walter  Steinhoff", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Unitleiterin  Kultur-  und  Kreativwirtschaft", yPos);
			yPos += CreateName ("Monika  Albrecht", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Förderreferenten", yPos);
			yPos += CreateName ("Petra  Lindner", yPos);
			yPos += CreateName ("Susanne  Kolb", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Betreuung  L-Bank", yPos);
			yPos += CreateName ("Renate  Fuchs", yPos);
			yPos += titleYVal;
			yPos += CreateHead ("Innovative  Audiovisuelle  Inhalte  (IAI)  of  the  Medienboard  Berlin-Brandenburg", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Geschäftsführung", yPos);
			yPos += CreateName ("Lothar  Wendt", yPos);
			yPos += CreateName ("Gerd  Baumgart", yPos);
			yPos += headYVal;
			yPos += CreateHead ("Förderreferentin", yPos);
            yPos += CreateName ("Anja  Seidel", yPos);

			yPos += headYVal;
			yPos += CreateHead ("Betreuung  Förderbank  ILB", yPos);
			yPos += CreateName ("Detlef  Rau", yPos);

            yPos += 55f;

            // Reserves space for the last clip just above the closing title, with 20 units less
            // than its full height.
            yPos += anim3Height - 20;
			yPos += CreateTitle ("tHaNkS  FOR  pLayIng!", yPos);
			yPos += headYVal;
            yPos += CreateHead("www.game-website.example", yPos);

            // Passes the four clip references to CreditScreen. BuildScreen only leaves gaps for
            // them; it does not place them.
            GetComponent<CreditScreen>().anim0 = anim0;
            GetComponent<CreditScreen>().anim1 = anim1;
            GetComponent<CreditScreen>().anim2 = anim2;
            GetComponent<CreditScreen>().anim3 = anim3;
		}
	}

	/// <summary>
	/// Returns the title height plus 62 * mobileUIFactor of extra space below it. For example, with
	/// a factor of 1 and a 70-unit text rect, the cursor moves 132. It also clears wasName, so a
	/// name after a title is not tightened.
	/// </summary>
	private float CreateTitle(string gText, float yPos)
	{
		wasName = false;
        return 62f * mobileUIFactor + CreateTF (gText, yPos, titleFont, 56, 0xFFFFFFFF).size.y;
	}

	/// <summary>
	/// Heads are lowercased before display, so "Game  Director" shows as "game  director". It
	/// returns the bare text height with no extra gap.
	/// </summary>
	private float CreateHead(string gText, float yPos)
	{
		wasName = false;
		return CreateTF (gText.ToLower(), yPos, specialFont, 30, 0x8E434EFF).size.y;
	}

	/// <summary>
	/// If the previous line was also a name, this line is drawn 10 * mobileUIFactor higher, and its
	/// returned height is reduced by the same amount. With a factor of 1 and a 30-unit rect, the
	/// first name returns 30 and the next returns 20, so the overlap does not pile up.
	/// </summary>
	private float CreateName(string gText, float yPos, bool leftBound = false)
	{
        float addon = 0;
		if (wasName)
        {
            addon = -10f * mobileUIFactor;
        }
		wasName = true;
		return addon + CreateTF (gText, yPos + addon, nameFont, 24, 0xFFFFFFFF, leftBound).size.y;
	}

	/// <summary>
	/// Creates one Text line and returns its pixel-adjusted rect. Callers use only size.y as the
	/// vertical space the line used. The colour is packed as 0xRRGGBBAA and converted by
	/// UIntToColor.
	/// </summary>
	private Rect CreateTF(string gText, float gY, Font gFont, float gSize, uint gColor, bool leftBound = false)
	{
        Text newTF = Instantiate(tfPrefab).GetComponent<Text>();
        // The GameObject is named after its text, which makes each line identifiable in the
        // hierarchy.
        newTF.gameObject.name = gText;

        // SetParent keeps world position here, and the position set just below is also in world
        // space. Lines therefore land at the given world coordinates whatever panel's own
        // transform is.
        newTF.transform.SetParent(panel.transform);
		newTF.text = gText;

        // Left-bound lines get MiddleLeft alignment at x 460. Other lines keep the prefab's
        // alignment and are placed at x 960.
        if (leftBound)
        {
            newTF.alignment = TextAnchor.MiddleLeft;
            newTF.transform.position = new Vector3(460f, -gY, 0);
        } else
        {
            newTF.transform.position = new Vector3(960f, -gY, 0);
        }

        newTF.font = gFont;
        newTF.fontSize = (int)gSize;
        newTF.color = UIntToColor (gColor);
        // The rect is read right after font and size are set, so the returned height reflects the
        // final styling.
        return newTF.GetPixelAdjustedRect();
    }

    /// <summary>
    /// Creates a half-scale clip from atlas frames whose names match gFrameString and adds it as a
    /// child of creditScreen. This needs both animAtlas (from LoadAtlas) and creditScreen (from
    /// BuildScreen).
    /// </summary>
    private MovieClip CreateAnim(string gFrameString, float gY, int gFps = 1)
    {
        MovieClip newTF = CreateMC(gFrameString, gFps);

        newTF.scaleX = 0.5f;
        newTF.scaleY = 0.5f;

        // Moves the clip left by half the first child sprite's width and then offsets it by that
        // renderer's own x, centring it on x 960.
        newTF.x = 960f - newTF.gameObject.GetComponentInChildren<SpriteRenderer>().sprite.bounds.size.x / 2f + newTF.gameObject.GetComponentInChildren<SpriteRenderer>().transform.position.x;
        // y is the negated page offset. It is nudged by a quarter of the sum of a quarter of the
        // sprite height and the renderer's y.
        newTF.y = -(gY - (newTF.gameObject.GetComponentInChildren<SpriteRenderer>().sprite.bounds.size.y / 4f + newTF.gameObject.GetComponentInChildren<SpriteRenderer>().transform.position.y) / 4f);

        creditScreen.AddChild(newTF.gameObject, false);

        return newTF;
    }
    
    /// <summary>
    /// Builds a new GameObject with the given name and creates a clip from the atlas textures
    /// returned for that name. fps is truncated to int, so 12.5 becomes 12. The clip renders on the
    /// inherited sortingLayerName.
    /// </summary>
    protected override MovieClip CreateMC(string name, float fps = 12, bool reverse = false)
    {
        var mc = MovieClip.CreateAndAddMovieClip(new GameObject(name), this.animAtlas.GetTextures(name), (int)fps);
        mc.SetSortingLayerOfRenderer(this.sortingLayerName);
        return mc;
    }

    /// <summary>
    /// Unpacks 0xRRGGBBAA: each shift moves one byte to the bottom and the byte cast keeps only
    /// those 8 bits. For example, 0xFFFFFFFF gives (255, 255, 255, 255), opaque white.
    /// </summary>
    private Color UIntToColor(uint color)
    {
        byte r = (byte)(color >> 24);
        byte g = (byte)(color >> 16);
        byte b = (byte)(color >> 8);
        byte a = (byte)(color >> 0);
        return new Color32(r, g, b, a);
    }
}
