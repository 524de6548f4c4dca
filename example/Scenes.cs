/*
 * Registers a builder for each of the six scenes with the engine, and builds that scene's objects
 * in code each time it is loaded: Common first, then the scene's own method. The builders are made
 * from small helpers: Make creates and parents an object, Picture adds an Image, Button puts a
 * Button on a Picture, LabelledButton adds a Text child, and Thing makes a tagged sprite with a
 * collider. Click and dialogue-submit listeners tie the objects to MenuCanvas, MainMenuCanvas,
 * MapCanvas, EndEvent and the puzzle components. Creation order sets both the hierarchy order and
 * the order of the first Awake calls, so moving calls around changes child order and start-up
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CyveRo.Example
{
    /// <summary>
    /// The game's scenes, built in code as a scene file would hold them: only the objects, names,
    /// order and links that the scripts look up, with blank placeholder sprites and clips.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Every name passed to Host.Load or PlayLevel must be registered here, or the engine
        /// throws InvalidOperationException when it loads that scene; registering a name again
        /// replaces its builder.
        /// </summary>
        public static void Register()
        {
            Register("MainMenu", MainMenu);
            Register("ILE", ILE);
            Register("Map", Map);
            Register("SanVicente", SanVicente);
            Register("Senoritas", Senoritas);
            Register("End", End);
        }

        static void Register(string name, System.Action build)
        {
            // The builder runs inside the frame that loads the scene, after the previous scene's
            // objects are destroyed, so each visit builds a fresh set of objects.
            Engine.RegisterScene(name, () =>
            {
                System.Console.WriteLine("scene " + name);
                // Common runs first, so its roots, TextsManager among them, sit earlier in the
                // hierarchy and get Awake before the scene's own scripts in the same frame.
                Common(name);
                build();
            });
        }

        /// <summary>
        /// What every scene has: camera, event system, texts, ambient music and the MenuCanvas.
        /// </summary>
        static void Common(string scene)
        {
            Make("Main Camera").AddComponent<Camera>();
            Make("EventSystem").AddComponent<EventSystem>();
            // TextsManager reads this asset's text in its Awake with no null check, so a missing
            // Texts resource fails there.
            Make("TextsManager").AddComponent<TextsManager>().file = Resources.Load<TextAsset>("Texts");
            // The music's AudioSource is off until the scene's clip is played.
            Make("AmbientMusic").AddComponent<AmbientMusicManager>().GetComponent<AudioSource>().enabled = false;
            // The clip is named after the scene, for example Map_music; MenuCanvas.Start plays it
            // and fades it in over one second.
            Make("MenuCanvas").AddComponent<MenuCanvas>().AmbientClip = new AudioClip { name = scene + "_music" };
        }

        static void MainMenu()
        {
            DialogueCanvas();
            GameObject cartelas = Make("Cartelas");
            cartelas.AddComponent<SpriteRenderer>();
            InitCanvas init = cartelas.AddComponent<InitCanvas>();
            // The three sprites keep this order; 2 seconds is 120 frames at the engine's fixed
            // step of 1/60 s.
            init.myCartelas = new List<Sprite> { Art("cartela1"), Art("cartela2"), Art("cartela3") };
            init.timeBetweenCartelas = 2f;

            Make("Questions").AddComponent<LoadQuestionsInfo>().file = Resources.Load<TextAsset>("Questions");

            GameObject canvas = Make("MainMenuCanvas");
            MainMenuCanvas menu = canvas.AddComponent<MainMenuCanvas>();
            menu.Background = Picture("Background", canvas, "menu_background").gameObject;
            // Only the empty background starts hidden; the full background and the characters
            // start shown.
            menu.Background_Empty = Hidden(Picture("Background_Empty", canvas, "menu_background_empty").gameObject);
            menu.CharactersObject = Picture("Characters", canvas, "menu_characters").gameObject;

            // Panel1 and Panel2 are parented to the canvas before Panel0 and Panel3, so their
            // hierarchy order, and the order show lists them in, differs from the order of the
            // Panels list.
            GameObject about = Hidden(Make("Panel1", canvas));
            Label("AboutText", about);
            Button("ButtonBack", about, () => menu.ShowPanel(0));
            GameObject credits = Hidden(Make("Panel2", canvas));
            Label("CreditsText", credits);
            Button("ButtonBack", credits, () => menu.ShowPanel(0));
            // The list order gives the indices ShowPanel takes: 0 and 3 are menu panels, and only
            // 3 resets the game; 1 is the about panel and 2 the credits. Both back buttons return
            // to 0.
            menu.Panels = new List<GameObject> { MenuPanel("Panel0", canvas, menu, false), about, credits, MenuPanel("Panel3", canvas, menu, true) };

            // The opening dialogue starts by itself, and submitting it calls InitMenu.
            Dialogue("Dialogue_MainMenu", true, menu.InitMenu);
        }

        /// <summary>
        /// Comenzar, Continuar, Acerca de and Créditos; on panel 3 Comenzar also resets the game.
        /// </summary>
        static GameObject MenuPanel(string name, GameObject canvas, MainMenuCanvas menu, bool reset)
        {
            // Both menu panels start hidden.
            GameObject panel = Hidden(Make(name, canvas));
            // The reset, when asked for, runs before MoveCharacters, and PlayLevel fades the music
            // out before it loads ILE.
            LabelledButton("ButtonStart", panel, () =>
            {
                if (reset) menu.ResetGame();
                menu.MoveCharacters();
                MenuCanvas.Instance.PlayLevel("ILE");
            });
            LabelledButton("ButtonContinue", panel, () => MenuCanvas.Instance.PlayLevel("Map"));
            LabelledButton("ButtonAbout", panel, () => menu.ShowPanel(1));
            LabelledButton("ButtonCredits", panel, () => menu.ShowPanel(2));
            return panel;
        }

        /// <summary>
        /// Cossío's room and the Estudiantes puzzle.
        /// </summary>
        static void ILE()
        {
            // Solving this puzzle passes 1 to SetLevel before the game returns to the map.
            EstudiantesPuzzle puzzle = PuzzleScene<EstudiantesPuzzle>("ILE", "Estudiantes", 1);

            GameObject room = Make("Room");
            CossioEvent cossio = room.AddComponent<CossioEvent>();
            GameObject papers = Thing("papeles-mesa", room, -3, 3).gameObject;
            Thing("nota-ventana", room, 0, 3);
            GameObject window = Thing("ventana", room, 3, 3).gameObject;
            cossio.Papeles_Ampliado = Hidden(Thing("papeles-mesa-ampliado", room, -3, 0).gameObject);
            cossio.Nota_Ampliada = Hidden(Thing("nota-ventana-ampliada", room, 0, 0).gameObject);
            // These two are the objects present before the wind. The three after it start hidden
            // on y 6 at x = 3i - 3, which gives -3, 0 and 3.
            cossio.PreVientoObjects = new[] { window, papers };
            cossio.PostVientoObjects = new[] { "papeles-suelo", "ventana-abierta", "reloj-suelo" }
                .Select((name, i) => Hidden(Thing(name, room, 3 * i - 3, 6).gameObject)).ToArray();
            // The wind sound is a hidden child of its own that carries an AudioSource.
            cossio.WindSound = Hidden(Make("viento", room));
            cossio.WindSound.AddComponent<AudioSource>();

            // estudiante1 and estudiante3 are the targets.
            puzzle.Info.Objects = Enumerable.Range(1, 4).Select(i => Thing("estudiante" + i, room, 3 * i - 6, -3, "TouchObject"))
                .Select((student, i) => new EstudiantesPuzzle.EstudiantesObjectInfo
                {
                    Object = student.gameObject,
                    OffSprite = student.sprite,
                    OnSprite = Art(student.name + "_on"),
                    IsTarget = i % 2 == 0
                }).ToList();
            // aula-abierta starts hidden at (6, 0).
            puzzle.Info.PostObjects = new List<GameObject> { Hidden(Thing("aula-abierta", room, 6, 0).gameObject) };
        }

        static void SanVicente()
        {
            SanVicentePuzzle puzzle = PuzzleScene<SanVicentePuzzle>("SanVicente", "SanVicente", 2);
            GameObject photo = Make("Photo");
            // The kids sit on y -3 at x = 3i - 6, which gives -3, 0 and 3, and are tagged
            // TouchObject. Each uses its own sprite as OffSprite and its name plus _on, for
            // example nino2_on, as OnSprite.
            puzzle.Info.Kids = Enumerable.Range(1, 3).Select(i => Thing("nino" + i, photo, 3 * i - 6, -3, "TouchObject"))
                .Select(kid => new SanVicentePuzzle.SanVicenteObject { Object = kid.gameObject, OffSprite = kid.sprite, OnSprite = Art(kid.name + "_on") })
                .ToList();
            puzzle.Info.Correction = Enumerable.Range(1, 3).Select(i => Thing("hueco" + i, photo, 3 * i - 6, 3, "TouchObject")).ToList();
            // Clearing the sprites makes the three hueco slots start empty; Possibilities holds
            // the same three slot objects in the same order.
            puzzle.Info.Correction.ForEach(slot => slot.sprite = null);
            puzzle.Info.Possibilities = puzzle.Info.Correction.Select(slot => slot.gameObject).ToList();
            puzzle.Info.Solution = new List<string> { "nino1", "nino3", "nino2" };
        }

        static void Senoritas()
        {
            SenoritasPuzzle puzzle = PuzzleScene<SenoritasPuzzle>("Senoritas", "Senoritas", 3);
            GameObject kitchen = Make("Kitchen");
            string[] ingredients = { "harina", "huevo", "azucar", "leche", "sal", "aceite", "canela" };
            // The seven ingredients spread along y -3 at x = 2i - 6, from -6 to 6.
            puzzle.Info.Ingredients = ingredients.Select((name, i) => Thing(name, kitchen, 2 * i - 6, -3, "TouchObject").gameObject).ToList();
            // Index 7 is the empty slot.
            puzzle.Info.PossibilitiesSprites = ingredients.Select(name => Art("sel_" + name)).Append(Art("none")).ToList();
            puzzle.Info.Possibilities = Enumerable.Range(1, 3).Select(i => Thing("cuenco" + i, kitchen, 3 * i - 6, 3, "TouchObject").gameObject).ToList();
            // Each bowl starts on the sprite appended after the seven ingredient sprites.
            puzzle.Info.Possibilities.ForEach(slot => slot.GetComponent<SpriteRenderer>().sprite = puzzle.Info.PossibilitiesSprites[7]);
            // The marks keep the default Untagged tag, unlike the touchable objects, and the next
            // line clears their sprites so they start blank.
            puzzle.Info.Correction = Enumerable.Range(1, 3).Select(i => Thing("marca" + i, kitchen, 3 * i - 6, 5)).ToList();
            puzzle.Info.Correction.ForEach(mark => mark.sprite = null);
            // CorrectionSprites are indexed 0 verde, 1 rojo and 2 amarillo.
            puzzle.Info.CorrectionSprites = new List<Sprite> { Art("verde"), Art("rojo"), Art("amarillo") };
            // The solution lists sprite names with the sel_ prefix of PossibilitiesSprites, not
            // the names of the ingredient objects.
            puzzle.Info.Solution = new List<string> { "sel_harina", "sel_huevo", "sel_azucar" };
        }

        /// <summary>
        /// The puzzle object with its panel and buttons, the opening dialogue and the six
        /// dialogues of the puzzle, the dialogue canvas and the clue canvas.
        /// </summary>
        static T PuzzleScene<T>(string scene, string namePuzzle, int nextLevel) where T : Puzzle
        {
            DialogueCanvas();
            ClueCanvas();
            GameObject go = Make("Puzzle");
            T puzzle = go.AddComponent<T>();
            puzzle.NamePuzzle = namePuzzle;
            // The puzzle panel starts hidden, and so do the description and the buttons inside it.
            GameObject panel = Hidden(Picture("PuzzlePanel", go, "puzzle_panel").gameObject);
            Label("PuzzleDescription", panel);
            Button("ButtonCheck", panel);
            Button("ButtonClosePuzzle", panel);
            // ButtonShowPuzzle is a child of the puzzle object, not of the hidden panel, so it
            // stays visible and opens the panel.
            Button("ButtonShowPuzzle", go, () => puzzle.ShowPuzzle(true));

            // Only the opening dialogue starts by itself; the six below wait to be started.
            Dialogue("Dialogue_" + scene, true);
            // The prefix uses the puzzle name, not the scene name, so the ILE scene gets keys such
            // as Dialogue_Estudiantes_Correct.
            string prefix = "Dialogue_" + namePuzzle;
            Dialogue(prefix + "_Correct", false, () =>
            {
                // The level is set before the scene change begins.
                puzzle.SetLevel(nextLevel);
                MenuCanvas.Instance.PlayLevel("Map");
            });
            // These three have no submit action, so finishing them leaves the scene where it is.
            Dialogue(prefix + "_Incorrect_Clue", false);
            Dialogue(prefix + "_Incorrect_NotClue", false);
            Dialogue(prefix + "_Clue", false);
            Dialogue(prefix + "_Exit_Clue", false, () => MenuCanvas.Instance.PlayLevel("Map"));
            Dialogue(prefix + "_Exit_NotClue", false, () => MenuCanvas.Instance.PlayLevel("Map"));
            return puzzle;
        }

        /// <summary>
        /// Nine Flujo places and ILE, each calling ShowInfoPlace and MovePlace, and the place panels.
        /// </summary>
        static void Map()
        {
            GameObject canvas = Make("MapCanvas");
            MapCanvas map = canvas.AddComponent<MapCanvas>();
            Picture("MapBackground", canvas, "map");
            map.PlaceOnSprite = Art("place_on");
            map.TimeAnimation = 0.5f;
            map.DistanceAnimation = 2f;
            // Places Lugar0 to Lugar8 get indices 0 to 8, and ILE gets 9.
            map.Flujo = Enumerable.Range(0, 9).Select(i => Place("Lugar" + i, i, canvas, map)).ToArray();
            map.ILE = Place("ILE", 9, canvas, map);
            // Buildings keeps the same order, so Buildings[i] is the place wired with
            // MovePlace(i).
            map.Buildings = map.Flujo.Append(map.ILE).Select(place => place.transform).ToArray();

            map.PlaceMinPanel = Hidden(Picture("PlaceMinPanel", canvas, "place_min_panel").gameObject);
            // The max panel is a sibling of the min panel, not its child, so hiding the min panel
            // does not hide it; that is why the close button hides both.
            map.PlaceMaxPanel = Hidden(Picture("PlaceMaxPanel", canvas, "place_max_panel").gameObject);
            Label("PlaceName", map.PlaceMinPanel);
            Button("ButtonPlaceMore", map.PlaceMinPanel, () => map.PlaceMaxPanel.SetActive(true));
            Button("ButtonPlaceClose", map.PlaceMinPanel, () =>
            {
                map.PlaceMinPanel.SetActive(false);
                map.PlaceMaxPanel.SetActive(false);
                map.ResetPlaces();
            });
            // EnterButton sits in the min panel and starts hidden; no listener is added here.
            map.EnterButton = Hidden(Button("EnterButton", map.PlaceMinPanel).gameObject);
            Label("PlaceMaxName", map.PlaceMaxPanel);
            Label("PlaceAddress", map.PlaceMaxPanel);
            Label("PlaceDescription", map.PlaceMaxPanel);
        }

        static GameObject Place(string key, int index, GameObject canvas, MapCanvas map)
        {
            // The key is both the object's name and the argument to ShowInfoPlace. The two
            // listeners run in the order given: the info first, then the move.
            Button place = Button(key, canvas, () => map.ShowInfoPlace(key), () => map.MovePlace(index));
            // x = 2 * index - 9 puts Lugar0 at -9 and ILE at 9, two units apart on y 2.
            place.transform.localPosition = new Vector3(2 * index - 9, 2, 0);
            // This replaces the sprite that Picture named after the key.
            place.GetComponent<Image>().sprite = Art("place_off");
            return place.gameObject;
        }

        /// <summary>
        /// The chorus of kids, the fader, the exit button and the credits; the opening dialogue
        /// starts the chorus.
        /// </summary>
        static void End()
        {
            DialogueCanvas();
            GameObject go = Make("EndEvent");
            EndEvent end = go.AddComponent<EndEvent>();
            go.AddComponent<AudioSource>().clip = new AudioClip { name = "chorus" };
            // kid1 to kid3 stand at x -3, 0 and 3, each with two sprites.
            end.Kids = Enumerable.Range(1, 3).Select(i => new EndEvent.Kid
            {
                Renderer = Thing("kid" + i, go, 3 * i - 6, 0),
                Sprites = new[] { Art("kid" + i + "_sing1"), Art("kid" + i + "_sing2") }
            }).ToArray();
            end.FaderImage = Picture("Fader", go, "fader");
            // Alpha 0 makes the black fader fully transparent at the start.
            end.FaderImage.color = new Color(0, 0, 0, 0);
            end.ExitButton = Button("ButtonExitGame", go, () => MenuCanvas.Instance.PlayLevel("MainMenu"));
            // While it is not interactable, Host.Click neither selects it nor runs its onClick; it
            // also starts fully transparent.
            end.ExitButton.interactable = false;
            end.ExitButton.image.color = new Color(1, 1, 1, 0);
            end.CreditsText = Label("CreditsText", go);
            end.CreditsText.color = new Color(1, 1, 1, 0);

            // Submitting the opening dialogue runs Chorus.
            Dialogue("Dialogue_End", true, end.Chorus);
        }

        /// <summary>
        /// DialoguePanel: images 1 to 4 are the portraits and 6 the name plate; text 0 is the line
        /// and text 1 the name; button 0 goes back and button 1 forward. The panel starts shown, as
        /// Awake looks up its children and each of these scenes opens with a dialogue.
        /// </summary>
        static void DialogueCanvas()
        {
            GameObject canvas = Make("DialogueCanvas");
            canvas.AddComponent<DialogueCanvas>();
            GameObject panel = Picture("DialoguePanel", canvas, "dialogue_panel").gameObject;
            // The portraits go at x = 4i - 10, which gives -6, -2, 2 and 6, and have no sprite.
            for (int i = 1; i <= 4; i++) Picture("Character" + i, panel, null).transform.localPosition = new Vector3(4 * i - 10, 0, 0);
            // The line's text is created before the name's, and ButtonPrevious before ButtonNext;
            // creating another Text, Image or Button earlier in this method would change their
            // positions among the panel's children.
            Label("DialogueText", Picture("TextBox", panel, "text_box").gameObject);
            Label("NameText", Picture("NamePlate", panel, "name_plate").gameObject);
            Button("ButtonPrevious", panel);
            Button("ButtonNext", panel);
        }

        /// <summary>
        /// CluePanel with ClueMinPanel (four buttons that ClueCanvas labels) and ClueMaxPanel
        /// (image, title and description).
        /// </summary>
        static void ClueCanvas()
        {
            GameObject canvas = Make("ClueCanvas");
            canvas.AddComponent<ClueCanvas>();
            // Only the outer panel starts hidden; the min panel inside it shows once that panel is
            // activated, while the max panel stays hidden.
            GameObject panel = Hidden(Make("CluePanel", canvas));
            GameObject min = Make("ClueMinPanel", panel);
            // Each of the four buttons gets a Label child and no listener here.
            foreach (string name in new[] { "ButtonClue", "ButtonMoreInfo", "ButtonExit", "ButtonBack" })
                LabelledButton(name, min);
            GameObject max = Hidden(Picture("ClueMaxPanel", panel, "clue_panel").gameObject);
            Picture("ClueImage", max, null);
            Label("ClueTitle", max);
            Label("ClueDescription", max);
        }

        /// <summary>
        /// A DialogueEvent named after its dialogue key, with what the scene runs at its end.
        /// </summary>
        static void Dialogue(string key, bool onStart, UnityAction onSubmit = null)
        {
            GameObject go = Make(key);
            go.AddComponent<DialogueEvent>().OnStart = onStart;
            // An EventTrigger is added only when there is an action, so a dialogue without one has
            // no trigger.
            if (onSubmit != null) go.AddComponent<EventTrigger>().submit.AddListener(onSubmit);
        }

        static GameObject Make(string name, GameObject parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform);
            return go;
        }

        static GameObject Hidden(GameObject go)
        {
            // Hiding an object before its first frame keeps the engine from calling its Awake and
            // Start until it is activated.
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// A blank placeholder sprite.
        /// </summary>
        static Sprite Art(string name) => new Sprite { name = name };

        static Image Picture(string name, GameObject parent, string sprite)
        {
            Image image = Make(name, parent).AddComponent<Image>();
            // A null name leaves the Image without a sprite, as for the portraits and ClueImage.
            image.sprite = sprite == null ? null : Art(sprite);
            return image;
        }

        static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

        static Button Button(string name, GameObject parent, params UnityAction[] onClick)
        {
            // The button's image sprite is named after the button itself.
            Button button = Picture(name, parent, name).gameObject.AddComponent<Button>();
            foreach (UnityAction call in onClick) button.onClick.AddListener(call);
            return button;
        }

        static Button LabelledButton(string name, GameObject parent, params UnityAction[] onClick)
        {
            Button button = Button(name, parent, onClick);
            // The text sits on a child named Label.
            Label("Label", button.gameObject);
            return button;
        }

        /// <summary>
        /// A clickable sprite in the world with a collider, named after its sprite.
        /// </summary>
        static SpriteRenderer Thing(string name, GameObject parent, float x, float y, string tag = "Untagged")
        {
            GameObject go = Make(name, parent);
            // Touchable things pass TouchObject; everything else keeps the default, Untagged.
            go.tag = tag;
            go.transform.localPosition = new Vector3(x, y, 0);
            // Every thing gets a BoxCollider2D, whether it is touchable or not.
            go.AddComponent<BoxCollider2D>();
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            // The sprite takes the object's name, and the puzzles reuse it as OffSprite.
            renderer.sprite = Art(name);
            return renderer;
        }
    }
}
